/*
 * Builds the list-cell template for cart items on the Addtocart page, entirely in code.
 * CreateCartItemTemplate returns a DataTemplate whose factory runs once for each cell the list
 * creates. Each run builds a fresh grid of controls bound to one cart item's properties. It
 * attaches the page's click handlers to the quantity, cart, delete and extras buttons. It also
 * gives each cell its own name scope, so the page's handlers can find that cell's controls by
 * name. Shared state is limited to the two static colors and the PlatformFont lookup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using DLToolkit.Forms.Controls;

namespace RalneLio
{
    public partial class Addtocart : ContentPage
    {
        /// <summary>
        /// Orange accent, used for the customization text, the cart button's background and nothing
        /// else in this file.
        /// </summary>
        private static readonly Color AccentColor = Color.FromHex("#EE562F");
        private static readonly Color DeleteButtonColor = Color.FromHex("#D3D3D3");

        /// <summary>
        /// Maps a bundled font name to the form each platform expects. On Android, "Cairo-Bold"
        /// becomes "Cairo-Bold.ttf#Cairo-Bold" (font file, then family name). On iOS the plain name
        /// is used. Any other platform gets null, so labels there fall back to the default font.
        /// </summary>
        private static string PlatformFont(string fontName)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return fontName + ".ttf#" + fontName;
                case Device.iOS:
                    return fontName;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The returned template is meant for a list of cart items; every binding path below is
        /// resolved against the item bound to the cell.
        /// </summary>
        private DataTemplate CreateCartItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Column widths are 3* (takes what is left for the image), 200 for the text block,
                // 1 for the divider line, and 70 for the quantity controls. The three explicit
                // rows are 130, 35 and 15 units high.
                var grid = new Grid { Margin = new Thickness(0, 0, 0, 0) };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(130) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });

                var itemImage = new Image { Margin = new Thickness(10, 0, 0, 0) };
                itemImage.SetBinding(Image.SourceProperty, "imageUrl");
                Grid.SetRow(itemImage, 0);
                Grid.SetColumn(itemImage, 0);
                grid.Children.Add(itemImage);

                var itemNameLabel = new Label
                {
                    TextColor = Color.Black,
                    Margin = new Thickness(0, 7, 0, 0)
                };
                itemNameLabel.SetBinding(Label.TextProperty, "itemName");
                Grid.SetRow(itemNameLabel, 0);
                Grid.SetColumn(itemNameLabel, 1);
                // FormattedText replaces the label's plain Text when displayed. This shows
                // "itemName VarianceName CustomizeName", with single spaces between them and the
                // customization in the accent color.
                var itemNameText = new FormattedString();
                var itemNameSpan = new Span();
                itemNameSpan.SetBinding(Span.TextProperty, "itemName");
                itemNameText.Spans.Add(itemNameSpan);
                itemNameText.Spans.Add(new Span { Text = " " });
                var varianceSpan = new Span();
                varianceSpan.SetBinding(Span.TextProperty, "VarianceName");
                itemNameText.Spans.Add(varianceSpan);
                itemNameText.Spans.Add(new Span { Text = " " });
                var customizeSpan = new Span { TextColor = AccentColor };
                customizeSpan.SetBinding(Span.TextProperty, "CustomizeName");
                itemNameText.Spans.Add(customizeSpan);
                itemNameLabel.FormattedText = itemNameText;
                itemNameLabel.FontFamily = PlatformFont("Cairo-Bold");
                grid.Children.Add(itemNameLabel);

                // Row 0, column 1 is shared by the name, description and price labels. Their top
                // margins (7, 25 and 90) stack them vertically within the 130-unit row. With no
                // row set, this one defaults to row 0.
                var descriptionLabel = new Label
                {
                    LineHeight = 0.75,
                    FontSize = 12,
                    TextColor = Color.Black,
                    MaxLines = 4,
                    Margin = new Thickness(0, 25, 0, 0),
                    FontFamily = PlatformFont("Cairo-Regular")
                };
                descriptionLabel.SetBinding(Label.TextProperty, "description");
                Grid.SetColumn(descriptionLabel, 1);
                grid.Children.Add(descriptionLabel);

                // Invisible holder for the numeric price. With no row or column set it sits in
                // cell 0,0. It is registered below so handlers can read the value by name.
                var priceAmountLabel = new Label { IsVisible = false };
                priceAmountLabel.SetBinding(Label.TextProperty, "Priceamt");
                grid.Children.Add(priceAmountLabel);

                var priceLabel = new Label
                {
                    FontSize = 18,
                    TextColor = Color.Black,
                    Margin = new Thickness(0, 90, 0, 0)
                };
                Grid.SetRow(priceLabel, 0);
                Grid.SetColumn(priceLabel, 1);
                var priceText = new FormattedString();
                // Literal "$ " prefix followed by the bound price. A price of 12.5 shows as "$
                // 12.5".
                priceText.Spans.Add(new Span { Text = "$ " });
                var priceSpan = new Span();
                priceSpan.SetBinding(Span.TextProperty, "price");
                priceText.Spans.Add(priceSpan);
                priceLabel.FormattedText = priceText;
                priceLabel.FontFamily = PlatformFont("Cairo-Bold");
                grid.Children.Add(priceLabel);

                // The 1-unit column holds a 115-high light-gray line that divides the item details
                // from the quantity controls.
                var separatorLayout = new StackLayout();
                Grid.SetColumn(separatorLayout, 2);
                separatorLayout.Children.Add(new BoxView
                {
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 115,
                    WidthRequest = 1
                });
                grid.Children.Add(separatorLayout);

                var guestTableLabel = new Label
                {
                    FontSize = 12,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(guestTableLabel, 3);
                // Renders as "<guestUID> Tab : <Tableno>" at the top of the quantity column.
                var guestTableText = new FormattedString();
                var guestSpan = new Span();
                guestSpan.SetBinding(Span.TextProperty, "guestUID");
                guestTableText.Spans.Add(guestSpan);
                guestTableText.Spans.Add(new Span { Text = " Tab : " });
                var tableSpan = new Span();
                tableSpan.SetBinding(Span.TextProperty, "Tableno");
                guestTableText.Spans.Add(tableSpan);
                guestTableLabel.FormattedText = guestTableText;
                guestTableLabel.FontFamily = PlatformFont("Cairo-SemiBold");
                grid.Children.Add(guestTableLabel);

                // The plus button, entry and minus button share column 3. Their vertical options
                // (Start, Center, End) and top margins place them one above another. Handlers
                // receive the button as sender, which is how they tell which cell was tapped.
                var plusButton = new ImageButton
                {
                    Source = "plus.png",
                    ClassId = "QntyInc",
                    AutomationId = "QntyInc",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(0, 40, 0, 0)
                };
                plusButton.Clicked += OnplusqtyClicked;
                Grid.SetColumn(plusButton, 3);
                grid.Children.Add(plusButton);

                var quantityEntry = new Entry
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    ClassId = "QntyEnt",
                    AutomationId = "QntyEnt",
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 17,
                    Margin = new Thickness(0, 26, 0, 0)
                };
                // Entry.Text binds two-way by default, so typing a quantity writes back to the
                // item's Qty as well as the buttons' handlers seeing it.
                quantityEntry.SetBinding(Entry.TextProperty, "Qty");
                Grid.SetColumn(quantityEntry, 3);
                grid.Children.Add(quantityEntry);

                var minusButton = new ImageButton
                {
                    Source = "minus.png",
                    BackgroundColor = Color.Transparent,
                    ClassId = "QntyDec",
                    AutomationId = "QntyDec",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 20, 0, 0)
                };
                minusButton.Clicked += OnminusqtyClicked;
                Grid.SetColumn(minusButton, 3);
                grid.Children.Add(minusButton);

                var pencilImage = new Image
                {
                    Source = "Pencil30.png",
                    HorizontalOptions = LayoutOptions.Start,
                    HeightRequest = 20,
                    WidthRequest = 20
                };
                Grid.SetRow(pencilImage, 1);
                Grid.SetColumn(pencilImage, 1);
                grid.Children.Add(pencilImage);

                // Free-text special instructions for the item. Edits flow back to SplCmnts through
                // the default two-way binding.
                var commentsEntry = new Entry
                {
                    TextColor = Color.SlateGray,
                    Placeholder = "Add More Mushrooms",
                    PlaceholderColor = Color.SlateGray,
                    Margin = new Thickness(20, 0, 0, 0),
                    FontSize = 14
                };
                commentsEntry.SetBinding(Entry.TextProperty, "SplCmnts");
                Grid.SetRow(commentsEntry, 1);
                Grid.SetColumn(commentsEntry, 1);
                grid.Children.Add(commentsEntry);

                var cartButton = new Button
                {
                    Text = "cart",
                    BackgroundColor = AccentColor,
                    ClassId = "btnCart",
                    AutomationId = "btnCart",
                    TextColor = Color.White,
                    ImageSource = "Checkout.png",
                    ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Right, 1),
                    HeightRequest = 35,
                    HorizontalOptions = LayoutOptions.Start
                };
                // The button has no Command. CommandParameter only carries the item's menuItemId,
                // so btnUpdate_click can read it from the sender.
                cartButton.Clicked += btnUpdate_click;
                cartButton.SetBinding(Button.CommandParameterProperty, "menuItemId");
                // Cart and delete share row 3, column 1, aligned Start and End so they sit at
                // opposite edges. Row 3 and row 4 are beyond the three rows defined above.
                Grid.SetRow(cartButton, 3);
                Grid.SetColumn(cartButton, 1);
                grid.Children.Add(cartButton);

                var deleteButton = new Button
                {
                    Text = "Delete",
                    BackgroundColor = DeleteButtonColor,
                    ClassId = "btndel",
                    AutomationId = "btndel",
                    TextColor = Color.Black,
                    HeightRequest = 35,
                    ImageSource = "IconsTrash20.png",
                    HorizontalOptions = LayoutOptions.End
                };
                // Removeitemselect identifies the item to remove through the bound menuItemId on
                // the sender, in the same way as the cart button.
                deleteButton.Clicked += Removeitemselect;
                deleteButton.SetBinding(Button.CommandParameterProperty, "menuItemId");
                Grid.SetRow(deleteButton, 3);
                Grid.SetColumn(deleteButton, 1);
                grid.Children.Add(deleteButton);

                var extrasLabel = new Label
                {
                    Text = "Extras",
                    FontSize = 18,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 5, 0, 0),
                    FontFamily = PlatformFont("Cairo-SemiBold")
                };
                // Shown only when the item's isExtras is true. The dropdown button below uses the
                // same binding, so both appear or disappear together.
                extrasLabel.SetBinding(VisualElement.IsVisibleProperty, "isExtras");
                Grid.SetRow(extrasLabel, 4);
                Grid.SetColumn(extrasLabel, 1);
                grid.Children.Add(extrasLabel);

                var addVarianceButton = new ImageButton
                {
                    Source = "dropdown2.png",
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 5, 0, 0)
                };
                addVarianceButton.Clicked += imgAddvariance_Clicked;
                addVarianceButton.SetBinding(VisualElement.IsVisibleProperty, "isExtras");
                addVarianceButton.SetBinding(ImageButton.CommandParameterProperty, "menuItemId");
                Grid.SetRow(addVarianceButton, 4);
                Grid.SetColumn(addVarianceButton, 1);
                grid.Children.Add(addVarianceButton);

                // Hidden copies of guestUID and menuItemId that keep those values attached to the
                // cell. They are not registered in the name scope below.
                var guestIdLabel = new Label { IsVisible = false };
                guestIdLabel.SetBinding(Label.TextProperty, "guestUID");
                Grid.SetRow(guestIdLabel, 4);
                Grid.SetColumn(guestIdLabel, 1);
                grid.Children.Add(guestIdLabel);

                var menuItemIdLabel = new Label { IsVisible = false };
                menuItemIdLabel.SetBinding(Label.TextProperty, "menuItemId");
                Grid.SetRow(menuItemIdLabel, 4);
                Grid.SetColumn(menuItemIdLabel, 1);
                grid.Children.Add(menuItemIdLabel);

                var contentLayout = new StackLayout();
                contentLayout.Children.Add(grid);

                // The frame's 10-unit bottom margin spaces consecutive cart items apart.
                var frame = new Frame
                {
                    Margin = new Thickness(0, 0, 0, 10),
                    Content = contentLayout
                };

                var cell = new ViewCell { View = frame };

                // A new scope is made per cell, so every cell can register the same names without
                // clashing. A lookup from inside a cell then resolves to that cell's own controls.
                // The registered name "TableID" differs from the "Tableno" binding path, and
                // lookups must use the registered name.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                RegisterCellName(nameScope, "Priceamt", priceAmountLabel);
                RegisterCellName(nameScope, "price", priceLabel);
                RegisterCellName(nameScope, "guestUID", guestSpan);
                RegisterCellName(nameScope, "TableID", tableSpan);
                RegisterCellName(nameScope, "Qty", quantityEntry);
                RegisterCellName(nameScope, "SplCmnts", commentsEntry);
                RegisterCellName(nameScope, "imgAddvariance", addVarianceButton);

                return cell;
            });
        }

        /// <summary>
        /// Registers the element under name in the cell's scope so it can be found by that name. It
        /// also sets StyleId to name, but only if no StyleId was set, so an existing StyleId is
        /// kept. Registering the same name twice in one scope is rejected by NameScope, so each
        /// name may be used once per cell.
        /// </summary>
        private static void RegisterCellName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }
    }
}
