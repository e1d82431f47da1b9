/*
 * Builds the card that shows one menu item in the Home page's list, as a DataTemplate whose
 * factory creates a fresh ViewCell of nested layouts whenever a cell is needed. Item data reaches
 * the card only through bindings against the cell's binding context: image URL, price, name parts,
 * description, hours and identifiers. The item objects must therefore expose properties with
 * exactly these names. The quantity buttons and Add To Cart feed their clicks to the page's own
 * handlers. A per-cell name scope lets code starting from any view in a cell look up that cell's
 * hidden add-on row, comment entry and identifier labels by name.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Services;

namespace RalneLio
{
    public partial class Home : ItemsPage
    {
        /// <summary>
        /// Returns the font name for the running platform. The OnPlatform&lt;string&gt; built below
        /// is implicitly converted to string on return, and that conversion picks the entry whose
        /// platform matches the current device. Android gets the "file#family" form and iOS the
        /// bare family name. On any other platform no entry matches, and the unset Default, which
        /// is null for string, comes back.
        /// </summary>
        private static string PlatformFont(string androidFont, string iosFont)
        {
            return new OnPlatform<string>
            {
                Platforms =
                {
                    new On
                    {
                        Platform = new[] { Device.Android },
                        Value = androidFont
                    },
                    new On
                    {
                        Platform = new[] { Device.iOS },
                        Value = iosFont
                    }
                }
            };
        }

        /// <summary>
        /// Returns the template without building any views. The lambda runs once per cell the list
        /// creates, so every cell gets its own view tree, name scope and event subscriptions, and
        /// nothing built inside is shared between rows.
        /// </summary>
        private DataTemplate CreateItemTemplate()
        {
            var template = new DataTemplate(() =>
            {
                var itemImage = new Image();
                // The image has no bounds set in the absolute layout, so it keeps the default
                // position at the top-left corner and its natural size.
                itemImage.SetBinding(Image.SourceProperty, "ImageUrl");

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
                // With flags None every bounds value is in device-independent units rather than
                // proportions. The price tag is placed at x -30, y 87 and sized 116 by 28, which
                // overrides the 30 by 30 size requests. The negative x pushes it past the left
                // edge of the image.
                AbsoluteLayout.SetLayoutFlags(priceLabel, AbsoluteLayoutFlags.None);
                AbsoluteLayout.SetLayoutBounds(priceLabel, new Rectangle(-30, 87, 116, 28));
                var priceSpan = new Span();
                priceSpan.SetBinding(Span.TextProperty, "Price");
                // The literal dollar span comes before the bound price, so a Price of 12.50
                // renders as "$12.50". The currency sign is never part of the bound value.
                priceLabel.FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = "$" },
                        priceSpan
                    }
                };

                var imageStack = new StackLayout
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    Children =
                    {
                        new AbsoluteLayout
                        {
                            Children = { itemImage, priceLabel }
                        }
                    }
                };
                // Places the image and price tag in the left column of the header grid built
                // further down, which is fixed at 100 units.
                Grid.SetRow(imageStack, 0);
                Grid.SetColumn(imageStack, 0);

                var nameLabel = new Label
                {
                    FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
                    TextColor = Color.Black,
                    LineHeight = 0.6,
                    FontSize = 14,
                    Margin = new Thickness(0, 5, 0, 0),
                    HeightRequest = 25
                };
                nameLabel.SetBinding(Label.TextProperty, "Itemname");
                var itemNameSpan = new Span();
                // If the item has no property of a bound name, the binding fails without an
                // exception and the span simply stays empty.
                itemNameSpan.SetBinding(Span.TextProperty, "Itemname");
                var varianceNameSpan = new Span();
                varianceNameSpan.SetBinding(Span.TextProperty, "Menuvarincename");
                var customisationSpan = new Span { TextColor = Color.FromRgb(238, 86, 47) };
                customisationSpan.SetBinding(Span.TextProperty, "Customisation");
                // Joins item name, variance name and customisation with single-space spans, e.g.
                // "Burger Large Extra cheese", with the customisation drawn in the same orange as
                // the Add To Cart text. An empty variance leaves two adjacent spaces.
                nameLabel.FormattedText = new FormattedString
                {
                    Spans =
                    {
                        itemNameSpan,
                        new Span { Text = " " },
                        varianceNameSpan,
                        new Span { Text = " " },
                        customisationSpan
                    }
                };
                // Replaces the FontFamily set in the initializer with the per-platform name from
                // PlatformFont, so on Android and iOS the initializer value no longer applies.
                nameLabel.FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold");

                var descriptionLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 11,
                    Margin = new Thickness(0, 0, 0, 10),
                    LineBreakMode = LineBreakMode.WordWrap,
                    HeightRequest = 60,
                    WidthRequest = 40
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");

                var hoursLabel = new Label
                {
                    TextColor = Color.Black,
                    LineHeight = 0.5,
                    FontSize = 13
                };
                Grid.SetRow(hoursLabel, 0);
                Grid.SetColumn(hoursLabel, 0);
                // The StyleId matches the name registered for this span in the cell's name scope
                // at the end of the template. Only the RegisterName call makes it findable by
                // name; the StyleId alone does not.
                var startTimeSpan = new Span { StyleId = "StartTime" };
                startTimeSpan.SetBinding(Span.TextProperty, "StartTime");
                var endTimeSpan = new Span { StyleId = "EndTme" };
                endTimeSpan.SetBinding(Span.TextProperty, "EndTme");
                // Renders as "Hours " + start + " - " + end. For example, StartTime "10:00" and
                // EndTme "22:00" give "Hours 10:00 - 22:00".
                hoursLabel.FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = "Hours " },
                        startTimeSpan,
                        new Span { Text = " - " },
                        endTimeSpan
                    }
                };
                hoursLabel.FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold");

                // Right-hand part of the header: name, description, a one-unit grey rule, the
                // clock icon with hours, and a fixed note about the online order cutoff. Its 160
                // height request matches the first main-grid row.
                var detailsStack = new StackLayout
                {
                    HeightRequest = 160,
                    Children =
                    {
                        nameLabel,
                        descriptionLabel,
                        new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                new Image { Source = "Timeicon.jpg", HorizontalOptions = LayoutOptions.Start },
                                hoursLabel
                            }
                        },
                        new Label
                        {
                            Text = "(Online order till 30 min before closing time)",
                            LineHeight = 0.5,
                            TextColor = Color.Black,
                            FontSize = 9,
                            Margin = new Thickness(25, 0, 0, 0),
                            FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
                        }
                    }
                };
                // Column 1 is the star column of the header grid, so the details take all the
                // width left after the 100-unit image column.
                Grid.SetRow(detailsStack, 0);
                Grid.SetColumn(detailsStack, 1);

                var headerStack = new StackLayout
                {
                    Children =
                    {
                        new Grid
                        {
                            // The 3* row and the 2* column are the only star entries of their
                            // kind, so the row takes the full height and the column all the
                            // remaining width.
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(3, GridUnitType.Star) }
                            },
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(100) },
                                new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                            },
                            Children = { imageStack, detailsStack }
                        }
                    }
                };
                // Row 0 of the main grid is fixed at 160 units, the same height the details stack
                // requests.
                Grid.SetRow(headerStack, 0);
                Grid.SetColumn(headerStack, 0);

                // Hidden divider in row 1. That row is fixed at one unit, so it still reserves
                // that unit while its child is invisible.
                var dividerStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsVisible = false,
                    Children =
                    {
                        new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 }
                    }
                };
                Grid.SetRow(dividerStack, 1);

                // Spicy-level row with a label and High, Medium and Low chips, hidden at first. It
                // is registered as "addon", so code holding another view of the same cell can find
                // it by name and change its visibility.
                var addonStack = new StackLayout
                {
                    StyleId = "addon",
                    Orientation = StackOrientation.Horizontal,
                    IsVisible = false,
                    Margin = new Thickness(65, 0, 10, 0),
                    Children =
                    {
                        new Label
                        {
                            Text = "Spicy",
                            TextColor = Color.Black,
                            Margin = new Thickness(0, 10, 0, 10),
                            FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
                        },
                        new Label
                        {
                            Text = "High",
                            BackgroundColor = Color.LightGray,
                            HeightRequest = 10,
                            WidthRequest = 60,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.Center,
                            FontSize = 14,
                            TextColor = Color.Black
                        },
                        new Label
                        {
                            Text = "Medium",
                            BackgroundColor = Color.LightGray,
                            FontSize = 14,
                            HeightRequest = 10,
                            WidthRequest = 60,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.Center,
                            TextColor = Color.Black
                        },
                        new Label
                        {
                            Text = "Low",
                            BackgroundColor = Color.LightGray,
                            FontSize = 14,
                            HeightRequest = 10,
                            WidthRequest = 60,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.Center,
                            TextColor = Color.Black
                        }
                    }
                };
                // Row 2 is the 5* row, the only star row of the main grid, so it receives whatever
                // height the fixed rows leave.
                Grid.SetRow(addonStack, 2);

                var boxviewStack = new StackLayout
                {
                    StyleId = "Boxview1",
                    Children =
                    {
                        new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 }
                    }
                };
                // One-unit grey rule in row 3, registered under the name "Boxview1".
                Grid.SetRow(boxviewStack, 3);
                Grid.SetColumn(boxviewStack, 0);

                // Comment box in the 50-unit row 4, starting empty and indented 80 units. It is
                // registered as "addcomments" so it can be looked up by name within this cell.
                var commentsEntry = new Entry
                {
                    StyleId = "addcomments",
                    Text = "",
                    Placeholder = "ADD OWN COMMENTS",
                    FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
                    Margin = new Thickness(80, 0, 0, 0),
                    PlaceholderColor = Color.Gray,
                    TextColor = Color.Black
                };
                Grid.SetRow(commentsEntry, 4);
                Grid.SetColumn(commentsEntry, 0);

                var upArrowButton = new ImageButton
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
                AbsoluteLayout.SetLayoutFlags(upArrowButton, AbsoluteLayoutFlags.None);
                // Flags None make these absolute units. The arrow is placed 99 units from the left
                // and 12 above the top of its row, sized 153 by 28 in place of its 70 by 60
                // requests, so it extends over the row above.
                AbsoluteLayout.SetLayoutBounds(upArrowButton, new Rectangle(99, -12, 153, 28));

                var arrowLayout = new AbsoluteLayout
                {
                    Children =
                    {
                        new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 600 },
                        upArrowButton
                    }
                };
                // Row 5 is one unit tall. The 600-wide grey line marks it and the arrow button
                // sits across it.
                Grid.SetRow(arrowLayout, 5);

                var minusButton = new ImageButton
                {
                    Source = "minus.png",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                // Every cell subscribes the same page-level handler, so the sender argument, this
                // button, is what tells the handler which cell was tapped.
                minusButton.Clicked += OnminusqtyClicked;
                // Minus, quantity, plus, the flex divider and Add To Cart all share row 6, column
                // 0, and overlap. Their left margins of 10, 40 and 90 and the button's End
                // alignment spread them along the 40-unit row.
                Grid.SetRow(minusButton, 6);

                // The quantity starts as the text "01". The numeric keyboard setting only chooses
                // the on-screen keyboard, and the value stays a string in Text.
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

                var plusButton = new ImageButton
                {
                    Source = "plus.png",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(90, 0, 0, 0)
                };
                plusButton.Clicked += OnplusqtyClicked;
                Grid.SetRow(plusButton, 6);

                var flexStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new FlexLayout
                        {
                            // Holds a single one-unit gray box centred in row 6, so SpaceEvenly
                            // spreads equal space on both sides of it.
                            JustifyContent = FlexJustify.SpaceEvenly,
                            Children =
                            {
                                new BoxView
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    WidthRequest = 1,
                                    Color = Color.Gray,
                                    VerticalOptions = LayoutOptions.Center
                                }
                            }
                        }
                    }
                };
                Grid.SetRow(flexStack, 6);

                // This hidden label holds the item's MenuVariance, and the next one holds
                // customId. With no row set they default to row 0, column 0, unseen. They are
                // registered by name so these values can be read back from the cell.
                var menuVarianceLabel = new Label { StyleId = "MenuVariance" };
                menuVarianceLabel.SetBinding(Label.TextProperty, "MenuVariance");
                menuVarianceLabel.IsVisible = false;

                var customIdLabel = new Label { StyleId = "customId" };
                customIdLabel.SetBinding(Label.TextProperty, "customId");
                customIdLabel.IsVisible = false;

                var addToCartButton = new Button
                {
                    Text = "Add To Cart",
                    TextColor = Color.FromRgb(238, 86, 47),
                    BackgroundColor = Color.Transparent,
                    ImageSource = "Addtocart3.png",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
                };
                addToCartButton.Clicked += AddtoCart_Clicked;
                // No Command is set, so CommandParameter only carries the item's MenuitemId on the
                // button. The Clicked handler receives the button as sender and can read the id
                // from it.
                addToCartButton.SetBinding(Button.CommandParameterProperty, "MenuitemId");
                Grid.SetRow(addToCartButton, 6);

                // Row heights are 160, 1, 5*, 1, 50, 1 and 40: six fixed rows plus one star row.
                // Children are placed by the row and column values attached above, not by their
                // order in this list. Later children still draw on top of earlier ones sharing the
                // same cell, so Add To Cart is drawn over the other row-6 controls.
                var MainGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(160) },
                        new RowDefinition { Height = new GridLength(1) },
                        new RowDefinition { Height = new GridLength(5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1) },
                        new RowDefinition { Height = new GridLength(50) },
                        new RowDefinition { Height = new GridLength(1) },
                        new RowDefinition { Height = new GridLength(40) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                    },
                    Children =
                    {
                        headerStack,
                        dividerStack,
                        addonStack,
                        boxviewStack,
                        commentsEntry,
                        arrowLayout,
                        minusButton,
                        quantityEntry,
                        plusButton,
                        flexStack,
                        menuVarianceLabel,
                        customIdLabel,
                        addToCartButton
                    }
                };

                // Card frame with a shadow and grey border. Its 30-unit bottom margin spaces
                // successive cards in the list.
                var root = new Frame
                {
                    HasShadow = true,
                    BorderColor = Color.Gray,
                    Margin = new Thickness(10, 0, 5, 30),
                    Content = new StackLayout
                    {
                        Children = { MainGrid }
                    }
                };

                // Wrapping the card in a ViewCell makes the template fit lists that expect cells
                // rather than bare views.
                var cell = new ViewCell
                {
                    View = new StackLayout
                    {
                        Children = { root }
                    }
                };

                // Each cell gets its own NameScope, so the same seven names can be registered in
                // every cell without clashing. FindByName called on any view inside a cell
                // resolves against that cell's scope. Registering one name twice in a scope
                // throws, so each name must stay unique within the template.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("StartTime", startTimeSpan);
                ((INameScope)nameScope).RegisterName("EndTme", endTimeSpan);
                ((INameScope)nameScope).RegisterName("addon", addonStack);
                ((INameScope)nameScope).RegisterName("Boxview1", boxviewStack);
                ((INameScope)nameScope).RegisterName("addcomments", commentsEntry);
                ((INameScope)nameScope).RegisterName("MenuVariance", menuVarianceLabel);
                ((INameScope)nameScope).RegisterName("customId", customIdLabel);

                // The list sets this cell's binding context to the row's item, and that context
                // drives every binding above.
                return cell;
            });

            return template;
        }
    }
}
