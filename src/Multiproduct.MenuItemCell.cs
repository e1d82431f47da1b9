/*
 * Builds in code the list cell for one menu item on the Multiproduct page: a framed card whose
 * views are bound to the item's properties, such as its image, price, name, hours and ids.
 * CreateMenuItemCell lays the card out on an eight-row grid and wires the quantity buttons, the
 * Extras tap and the Add To Cart button to the page's handlers. It then registers selected views
 * in a name scope that belongs to that one cell. PlatformFont and RegisterCellName are the two
 * helpers it calls along the way.
 */
using System;
using Plugin.InputKit.Shared.Controls;
using Rg.Plugins.Popup.Pages;
using System.Net.Http;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using System.Linq.Expressions;

namespace RalneLio
{
    public partial class Multiproduct : ItemsPage
    {
        /// <summary>
        /// Accent colour shared by the customisation span in the name line and the Add To Cart
        /// button text.
        /// </summary>
        static readonly Color AccentColor = Color.FromRgb(0xEE, 0x56, 0x2F);

        public Multiproduct()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Picks the font string for the running platform. Android gets the file-and-family form
        /// ("file.ttf#Family"), while iOS gets the bare family name. Every other platform gets
        /// null, so the caller's FontFamily is set to null rather than to either font.
        /// </summary>
        static string PlatformFont(string androidFont, string iosFont)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return androidFont;
                case Device.iOS:
                    return iosFont;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Registers a view under a name in the cell's scope, so it can later be found by that
        /// name. A StyleId that is already set is kept; only a null StyleId is filled with the
        /// name. Each name should be registered only once per scope.
        /// </summary>
        static void RegisterCellName(INameScope scope, string name, Element element)
        {
            scope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Returns a new cell on each call. Each cell gets its own NameScope, so every cell can
        /// register the same names (for example "customId") without clashing with the names in
        /// other cells.
        /// </summary>
        private ViewCell CreateMenuItemCell()
        {
            var cell = new ViewCell();
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            // Outer card grid with one star column and eight rows. Row heights are 180, 1, 5*, 1,
            // 50, 1, 40 and 40. In order, the rows hold the header, a hidden separator, the spice
            // choice, a divider, the comments entry, the arrow strip, the quantity and cart
            // controls, and the Extras row. The star row takes whatever height is left after the
            // fixed rows.
            var cardGrid = new Grid();
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(180) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

            // Product header: picture with price tag, name, description and opening hours
            var headerGrid = new Grid();
            // Header grid: a 100-unit column for the picture and a star column for the text, in a
            // single 180-unit row.
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(180) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var productImage = new Image();
            productImage.SetBinding(Image.SourceProperty, "ImageUrl");

            var priceLabel = new Label
            {
                TextColor = Color.White,
                BackgroundColor = Color.Green,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
                Padding = new Thickness(0),
                HeightRequest = 30,
                WidthRequest = 30,
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Start,
                Rotation = 0
            };
            // With layout flags None, the bounds are absolute device units rather than
            // proportions. The x of -30 starts the 116 by 28 price tag left of the layout's
            // origin, and the y of 62 places it over the middle of the picture.
            AbsoluteLayout.SetLayoutFlags(priceLabel, AbsoluteLayoutFlags.None);
            AbsoluteLayout.SetLayoutBounds(priceLabel, new Rectangle(-30, 62, 116, 28));
            // The price text is a literal "$" span followed by the bound Price. For example, a
            // Price of "9.50" shows as "$9.50".
            var priceText = new FormattedString();
            priceText.Spans.Add(new Span { Text = "$" });
            var priceSpan = new Span();
            priceSpan.SetBinding(Span.TextProperty, "Price");
            priceText.Spans.Add(priceSpan);
            priceLabel.FormattedText = priceText;

            // Children of an AbsoluteLayout overlap, and the one added later is drawn on top.
            // Adding the image first keeps the price tag visible above it.
            var imageLayout = new AbsoluteLayout();
            imageLayout.Children.Add(productImage);
            imageLayout.Children.Add(priceLabel);

            var imageStack = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
            Grid.SetRow(imageStack, 0);
            Grid.SetColumn(imageStack, 0);
            imageStack.Children.Add(imageLayout);
            headerGrid.Children.Add(imageStack);

            // The text column is fixed at 160 high inside the 180 header row. Its children stack
            // from top to bottom: name, description, divider, hours and the online-order note.
            var detailsStack = new StackLayout { HeightRequest = 160 };
            Grid.SetRow(detailsStack, 0);
            Grid.SetColumn(detailsStack, 1);

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, "Itemname");
            nameLabel.TextColor = Color.Black;
            nameLabel.LineHeight = 0.6;
            nameLabel.FontSize = 14;
            nameLabel.Margin = new Thickness(0, 5, 0, 0);
            nameLabel.HeightRequest = 25;
            // The name line joins three bound spans with single spaces: Itemname, Menuvarincename,
            // then Customisation in the accent colour. Bound values "A", "B" and "C" render as "A
            // B C", with C in the accent colour. This FormattedText is assigned after the Text
            // binding above.
            var nameText = new FormattedString();
            var itemNameSpan = new Span();
            itemNameSpan.SetBinding(Span.TextProperty, "Itemname");
            nameText.Spans.Add(itemNameSpan);
            nameText.Spans.Add(new Span { Text = " " });
            var varianceSpan = new Span();
            varianceSpan.SetBinding(Span.TextProperty, "Menuvarincename");
            nameText.Spans.Add(varianceSpan);
            nameText.Spans.Add(new Span { Text = " " });
            var customisationSpan = new Span { TextColor = AccentColor };
            customisationSpan.SetBinding(Span.TextProperty, "Customisation");
            nameText.Spans.Add(customisationSpan);
            nameLabel.FormattedText = nameText;
            nameLabel.FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold");
            detailsStack.Children.Add(nameLabel);

            var descriptionLabel = new Label();
            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            descriptionLabel.TextColor = Color.Black;
            descriptionLabel.FontSize = 11;
            descriptionLabel.Margin = new Thickness(0, 0, 0, 10);
            // The description wraps by word inside a fixed 60-unit height. Text beyond that height
            // is not given extra room.
            descriptionLabel.LineBreakMode = LineBreakMode.WordWrap;
            descriptionLabel.HeightRequest = 60;
            descriptionLabel.WidthRequest = 40;
            detailsStack.Children.Add(descriptionLabel);

            detailsStack.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 });

            var hoursStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            hoursStack.Children.Add(new Image { Source = "Timeicon.jpg", HorizontalOptions = LayoutOptions.Start });

            var hoursLabel = new Label
            {
                TextColor = Color.Black,
                LineHeight = 0.5,
                FontSize = 13
            };
            Grid.SetRow(hoursLabel, 0);
            Grid.SetColumn(hoursLabel, 0);
            // The hours line reads "Hours " + StartTime + " - " + EndTme. For example, "10:00" and
            // "22:00" give "Hours 10:00 - 22:00". The two bound spans are registered by name at
            // the end of the method.
            var hoursText = new FormattedString();
            hoursText.Spans.Add(new Span { Text = "Hours " });
            var startTimeSpan = new Span();
            startTimeSpan.SetBinding(Span.TextProperty, "StartTime");
            hoursText.Spans.Add(startTimeSpan);
            hoursText.Spans.Add(new Span { Text = " - " });
            var endTimeSpan = new Span();
            endTimeSpan.SetBinding(Span.TextProperty, "EndTme");
            hoursText.Spans.Add(endTimeSpan);
            hoursLabel.FormattedText = hoursText;
            hoursLabel.FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold");
            hoursStack.Children.Add(hoursLabel);
            detailsStack.Children.Add(hoursStack);

            // Fixed note under the hours. Its left margin of 25 lines it up past the clock icon
            // that starts the hours row.
            var onlineOrderLabel = new Label
            {
                Text = "(Online order till 30 min before closing time)",
                LineHeight = 0.5,
                TextColor = Color.Black,
                FontSize = 9,
                Margin = new Thickness(25, 0, 0, 0),
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            };
            detailsStack.Children.Add(onlineOrderLabel);
            headerGrid.Children.Add(detailsStack);

            // The header grid sits in a stack placed in row 0, column 0 of the card grid.
            var headerStack = new StackLayout();
            Grid.SetRow(headerStack, 0);
            Grid.SetColumn(headerStack, 0);
            headerStack.Children.Add(headerGrid);
            cardGrid.Children.Add(headerStack);

            // Separator for row 1. It starts hidden, and it is not registered by name, so it
            // cannot be looked up through the cell's scope.
            var separatorStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            Grid.SetRow(separatorStack, 1);
            separatorStack.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 });
            cardGrid.Children.Add(separatorStack);

            // Spice level choice
            var addonStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                Margin = new Thickness(65, 0, 10, 0)
            };
            Grid.SetRow(addonStack, 2);
            addonStack.Children.Add(new Label
            {
                Text = "Spicy",
                TextColor = Color.Black,
                Margin = new Thickness(0, 10, 0, 10),
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            });
            // Adds one grey label per level after the "Spicy" caption, in the fixed order High,
            // Medium, Low.
            foreach (var level in new[] { "High", "Medium", "Low" })
            {
                addonStack.Children.Add(new Label
                {
                    Text = level,
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 10,
                    WidthRequest = 60,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    TextColor = Color.Black
                });
            }
            cardGrid.Children.Add(addonStack);

            // One-unit divider in row 3, registered as "Boxview1".
            var boxview1 = new StackLayout();
            Grid.SetRow(boxview1, 3);
            Grid.SetColumn(boxview1, 0);
            boxview1.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 });
            cardGrid.Children.Add(boxview1);

            // Free-text comment entry in row 4. It starts empty and is registered as
            // "addcomments".
            var addcomments = new Entry
            {
                Text = "",
                Placeholder = "ADD OWN COMMENTS",
                FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
                Margin = new Thickness(80, 0, 0, 0),
                PlaceholderColor = Color.Gray,
                TextColor = Color.Black
            };
            Grid.SetRow(addcomments, 4);
            Grid.SetColumn(addcomments, 0);
            cardGrid.Children.Add(addcomments);

            // Row 5 overlays a wide grey line and the up-arrow button in an absolute layout. The
            // arrow's bounds use absolute units, and the y of -12 lifts it partly above the row's
            // top edge.
            var arrowLayout = new AbsoluteLayout();
            Grid.SetRow(arrowLayout, 5);
            arrowLayout.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 600 });
            var upArrow = new ImageButton
            {
                Source = "UpArro.png",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0),
                WidthRequest = 70,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.Start,
                Rotation = 0
            };
            AbsoluteLayout.SetLayoutFlags(upArrow, AbsoluteLayoutFlags.None);
            AbsoluteLayout.SetLayoutBounds(upArrow, new Rectangle(99, -12, 153, 28));
            arrowLayout.Children.Add(upArrow);
            cardGrid.Children.Add(arrowLayout);

            // Quantity and cart row
            var minusButton = new ImageButton { Source = "minus.png" };
            minusButton.Clicked += OnminusqtyClicked;
            minusButton.HorizontalOptions = LayoutOptions.Start;
            minusButton.VerticalOptions = LayoutOptions.Center;
            minusButton.BackgroundColor = Color.Transparent;
            Grid.SetRow(minusButton, 6);
            minusButton.Margin = new Thickness(10, 0, 0, 0);
            cardGrid.Children.Add(minusButton);

            // Quantity starts at the text "01" and uses a numeric keyboard. The minus and plus
            // click handlers receive the tapped button as sender, not this entry.
            var quantityEntry = new Entry
            {
                Text = "01",
                Keyboard = Keyboard.Numeric,
                FontSize = 14,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(40, 0, 0, 0),
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            };
            Grid.SetRow(quantityEntry, 6);
            cardGrid.Children.Add(quantityEntry);

            var plusButton = new ImageButton { Source = "plus.png" };
            plusButton.Clicked += OnplusqtyClicked;
            plusButton.BackgroundColor = Color.Transparent;
            plusButton.HorizontalOptions = LayoutOptions.Start;
            plusButton.VerticalOptions = LayoutOptions.Center;
            plusButton.Margin = new Thickness(90, 0, 0, 0);
            Grid.SetRow(plusButton, 6);
            cardGrid.Children.Add(plusButton);

            var dividerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(dividerStack, 6);
            // The flex layout centres a one-unit-wide grey bar as a vertical divider between the
            // quantity controls and the cart button.
            var dividerFlex = new FlexLayout { JustifyContent = FlexJustify.SpaceEvenly };
            dividerFlex.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1,
                Color = Color.Gray,
                VerticalOptions = LayoutOptions.Center
            });
            dividerStack.Children.Add(dividerFlex);
            cardGrid.Children.Add(dividerStack);

            // The three hidden labels below carry bound values (MenuVariance, customId and
            // subcategoryId) without showing them. They have no row set, so they fall in row 0,
            // and they are registered by name at the end.
            var menuVariance = new Label();
            menuVariance.SetBinding(Label.TextProperty, "MenuVariance");
            menuVariance.IsVisible = false;
            cardGrid.Children.Add(menuVariance);

            var customId = new Label();
            customId.SetBinding(Label.TextProperty, "customId");
            customId.IsVisible = false;
            cardGrid.Children.Add(customId);

            var subcategoryId = new Label();
            subcategoryId.SetBinding(Label.TextProperty, "subcategoryId");
            subcategoryId.IsVisible = false;
            cardGrid.Children.Add(subcategoryId);

            // Extras
            var extrasLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 17,
                Text = "Extras ",
                TextColor = Color.Black
            };
            // Whether "Extras" shows follows the item's bound imgaddedproduct value. The dropdown
            // button below uses the same binding, so the two show and hide together.
            extrasLabel.SetBinding(VisualElement.IsVisibleProperty, "imgaddedproduct");
            extrasLabel.Margin = new Thickness(10, 12, 0, 0);
            extrasLabel.HorizontalOptions = LayoutOptions.Start;
            Grid.SetRow(extrasLabel, 7);
            Grid.SetColumn(extrasLabel, 0);
            // The tap handler gets ProductId through the recognizer's bound CommandParameter. This
            // reaches the handler as the tap event's parameter, so it knows which item was tapped.
            var extrasTap = new TapGestureRecognizer();
            extrasTap.Tapped += imgAddvariance_Clicked;
            extrasTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ProductId");
            extrasLabel.GestureRecognizers.Add(extrasTap);
            cardGrid.Children.Add(extrasLabel);

            // Dropdown image that sits beside "Extras" in row 7. A 60-unit left margin places it
            // after the label. No click handler is attached here, and it is registered as
            // "imgAddvariance".
            var imgAddvariance = new ImageButton();
            imgAddvariance.SetBinding(VisualElement.IsVisibleProperty, "imgaddedproduct");
            imgAddvariance.Source = "dropdown2.png";
            imgAddvariance.Margin = new Thickness(60, 10, 0, 0);
            Grid.SetColumn(imgAddvariance, 0);
            Grid.SetRow(imgAddvariance, 7);
            imgAddvariance.HorizontalOptions = LayoutOptions.Start;
            cardGrid.Children.Add(imgAddvariance);

            // Add To Cart sits at the end of row 6. MenuitemId is bound to CommandParameter, but
            // no Command is set. The Clicked handler receives the button as sender and can read
            // the item id from its CommandParameter.
            var addToCartButton = new Button { Text = "Add To Cart" };
            addToCartButton.Clicked += AddtoCart_Clicked;
            addToCartButton.TextColor = AccentColor;
            addToCartButton.BackgroundColor = Color.Transparent;
            Grid.SetRow(addToCartButton, 6);
            addToCartButton.ImageSource = "Addtocart3.png";
            addToCartButton.SetBinding(Button.CommandParameterProperty, "MenuitemId");
            addToCartButton.VerticalOptions = LayoutOptions.Center;
            addToCartButton.HorizontalOptions = LayoutOptions.End;
            addToCartButton.FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold");
            cardGrid.Children.Add(addToCartButton);

            var cardStack = new StackLayout();
            cardStack.Children.Add(cardGrid);

            // The shadowed frame's bottom margin of 30 puts space between consecutive cards in the
            // list.
            var frame = new Frame
            {
                HasShadow = true,
                BorderColor = Color.Gray,
                Margin = new Thickness(10, 0, 5, 30),
                Content = cardStack
            };

            // The cell's view is the outer stack that wraps the frame; everything built above ends
            // up under it.
            var rootStack = new StackLayout();
            rootStack.Children.Add(frame);
            cell.View = rootStack;

            // These names are registered in this cell's own scope, so each cell resolves them to
            // its own views. StartTime and EndTme name the bound spans, not labels.
            // RegisterCellName also copies each name into StyleId when none is set.
            RegisterCellName(nameScope, "StartTime", startTimeSpan);
            RegisterCellName(nameScope, "EndTme", endTimeSpan);
            RegisterCellName(nameScope, "addon", addonStack);
            RegisterCellName(nameScope, "Boxview1", boxview1);
            RegisterCellName(nameScope, "addcomments", addcomments);
            RegisterCellName(nameScope, "MenuVariance", menuVariance);
            RegisterCellName(nameScope, "customId", customId);
            RegisterCellName(nameScope, "subcategoryId", subcategoryId);
            RegisterCellName(nameScope, "imgAddvariance", imgAddvariance);

            // The cell returned here is fully built, with its bindings declared and its handlers
            // attached; its binding context supplies all the bound values.
            return cell;
        }
    }
}
