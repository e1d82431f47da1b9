/*
 * Builds, in code, the view of one menu-item cell: a framed card whose seven-row grid holds a
 * picture with a price tag, the name and description, the opening hours, a hidden spice selector,
 * a comment entry, and a bottom row of quantity and add-to-cart controls. The nested template
 * reaches its page through the root field, whose click handlers it attaches, so root has to be
 * assigned before LoadDataTemplate runs. Shown data comes from bindings to property names on the
 * cell's BindingContext, not from arguments. Before returning, the method gives the cell its own
 * name scope and registers several elements in it. PlatformFont supplies the per-platform font
 * family strings.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RalneLio
{
    public partial class Multiproduct : ItemsPage
    {
        private sealed partial class MenuItemTemplate
        {
            /// <summary>
            /// Page whose handlers the buttons subscribe to; a null value makes the subscriptions
            /// in LoadDataTemplate throw NullReferenceException.
            /// </summary>
            internal Multiproduct root;

            /// <summary>
            /// Each call builds and returns a new, independent ViewCell tree, so no controls are
            /// shared between rows; all item data arrives later through the bindings set here.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                var outerStack = new StackLayout();
                var frame = new Frame
                {
                    HasShadow = true,
                    BorderColor = Color.Gray,
                    Margin = new Thickness(10, 0, 5, 30)
                };
                var frameStack = new StackLayout();

                // Rows from top: card header (160), separator line (1), spice choices (the only
                // star row, so it gets whatever height is left after the fixed 160+1+1+50+1+40 =
                // 253), separator (1), comments (50), arrow line (1), quantity and cart (40). The
                // single column fills the full width.
                var mainGrid = new Grid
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
                    }
                };

                // Row 0: picture, price and item details
                var headerStack = new StackLayout();
                Grid.SetRow(headerStack, 0);
                Grid.SetColumn(headerStack, 0);

                // Inner grid for the header: a fixed 100-wide picture column and a star column
                // that takes the rest of the width for the text.
                var headerGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(100) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                    }
                };

                var imageStack = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
                Grid.SetRow(imageStack, 0);
                Grid.SetColumn(imageStack, 0);

                // AbsoluteLayout lets the price tag sit on top of the picture instead of stacking
                // below it.
                var imageLayout = new AbsoluteLayout();
                var itemImage = new Image();
                itemImage.SetBinding(Image.SourceProperty, "ImageUrl");
                imageLayout.Children.Add(itemImage);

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
                // With flags None the bounds are absolute units, so the tag is placed at x -30, y
                // 87 and sized 116 by 28; these bounds, not the 30 by 30 size requests, decide its
                // layout size.
                AbsoluteLayout.SetLayoutFlags(priceLabel, AbsoluteLayoutFlags.None);
                AbsoluteLayout.SetLayoutBounds(priceLabel, new Rectangle(-30, 87, 116, 28));
                // Renders as "$" followed by the bound Price text, for example "$12.50" when Price
                // is 12.50.
                var currencySpan = new Span { Text = "$" };
                var priceSpan = new Span();
                priceSpan.SetBinding(Span.TextProperty, "Price");
                priceLabel.FormattedText = new FormattedString { Spans = { currencySpan, priceSpan } };
                imageLayout.Children.Add(priceLabel);

                imageStack.Children.Add(imageLayout);
                headerGrid.Children.Add(imageStack);

                // Fixed height matches the 160-high header row so the text column lines up with
                // it.
                var detailStack = new StackLayout { HeightRequest = 160 };
                Grid.SetRow(detailStack, 0);
                Grid.SetColumn(detailStack, 1);

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "Itemname");
                nameLabel.FontFamily = "Cairo-Bold.ttf#Cairo-Bold";
                nameLabel.TextColor = Color.Black;
                nameLabel.LineHeight = 0.6;
                nameLabel.FontSize = 14;
                nameLabel.Margin = new Thickness(0, 5, 0, 0);
                nameLabel.HeightRequest = 25;
                // The name line is composed of Itemname, Menuvarincename and Customisation,
                // separated by single spaces; the customisation part is drawn in AccentColor.
                var nameSpan = new Span();
                nameSpan.SetBinding(Span.TextProperty, "Itemname");
                var varianceSpan = new Span();
                varianceSpan.SetBinding(Span.TextProperty, "Menuvarincename");
                var customisationSpan = new Span();
                customisationSpan.SetBinding(Span.TextProperty, "Customisation");
                customisationSpan.TextColor = AccentColor;
                nameLabel.FormattedText = new FormattedString
                {
                    Spans = { nameSpan, new Span { Text = " " }, varianceSpan, new Span { Text = " " }, customisationSpan }
                };
                // This platform-chosen family is the one that takes effect, since it is assigned
                // after the family set above.
                nameLabel.FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold");
                detailStack.Children.Add(nameLabel);

                // Word wrap within a 60-high area means longer descriptions are cut off by the
                // fixed height.
                var descriptionLabel = new Label();
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                descriptionLabel.TextColor = Color.Black;
                descriptionLabel.FontSize = 11;
                descriptionLabel.Margin = new Thickness(0, 0, 0, 10);
                descriptionLabel.LineBreakMode = LineBreakMode.WordWrap;
                descriptionLabel.HeightRequest = 60;
                descriptionLabel.WidthRequest = 40;
                detailStack.Children.Add(descriptionLabel);

                detailStack.Children.Add(new BoxView
                {
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 1,
                    WidthRequest = 300
                });

                // Clock icon and hours label side by side.
                var timeStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                timeStack.Children.Add(new Image
                {
                    Source = ImageSource.FromFile("Timeicon.jpg"),
                    HorizontalOptions = LayoutOptions.Start
                });

                var timeLabel = new Label
                {
                    TextColor = Color.Black,
                    LineHeight = 0.5,
                    FontSize = 13
                };
                // These attached grid values have no effect, because the label's parent is a
                // StackLayout and not a Grid.
                Grid.SetRow(timeLabel, 0);
                Grid.SetColumn(timeLabel, 0);
                var startTime = new Span();
                startTime.SetBinding(Span.TextProperty, "StartTime");
                var endTime = new Span();
                endTime.SetBinding(Span.TextProperty, "EndTme");
                // Shows "Hours " + StartTime + " - " + EndTme, for example "Hours 10:00 - 22:00".
                timeLabel.FormattedText = new FormattedString
                {
                    Spans = { new Span { Text = "Hours " }, startTime, new Span { Text = " - " }, endTime }
                };
                timeLabel.FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold");
                timeStack.Children.Add(timeLabel);
                detailStack.Children.Add(timeStack);

                // Fixed note, indented 25 to sit under the hours text rather than under the icon.
                var noteLabel = new Label
                {
                    Text = "(Online order till 30 min before closing time)",
                    LineHeight = 0.5,
                    TextColor = Color.Black,
                    FontSize = 9,
                    Margin = new Thickness(25, 0, 0, 0),
                    FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
                };
                detailStack.Children.Add(noteLabel);

                headerGrid.Children.Add(detailStack);
                headerStack.Children.Add(headerGrid);
                mainGrid.Children.Add(headerStack);

                // Row 1: hidden separator
                var separatorStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsVisible = false
                };
                // Row 1 separator, created hidden; it occupies the one-unit row either way.
                Grid.SetRow(separatorStack, 1);
                separatorStack.Children.Add(new BoxView
                {
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 1,
                    WidthRequest = 300
                });
                mainGrid.Children.Add(separatorStack);

                // Row 2: spice level choices
                var addon = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    IsVisible = false,
                    Margin = new Thickness(65, 0, 10, 0)
                };
                // Spice choices start hidden; they are registered below under the name "addon", so
                // they can be found later by that name on this cell.
                Grid.SetRow(addon, 2);
                addon.Children.Add(new Label
                {
                    Text = "Spicy",
                    TextColor = Color.Black,
                    Margin = new Thickness(0, 10, 0, 10),
                    FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
                });
                // The three level labels are plain text with no tap handling attached here.
                addon.Children.Add(new Label
                {
                    Text = "High",
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 10,
                    WidthRequest = 60,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    TextColor = Color.Black
                });
                addon.Children.Add(new Label
                {
                    Text = "Medium",
                    BackgroundColor = Color.LightGray,
                    FontSize = 14,
                    HeightRequest = 10,
                    WidthRequest = 60,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black
                });
                addon.Children.Add(new Label
                {
                    Text = "Low",
                    BackgroundColor = Color.LightGray,
                    FontSize = 14,
                    HeightRequest = 10,
                    WidthRequest = 60,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black
                });
                mainGrid.Children.Add(addon);

                // Row 3: separator
                var boxview1 = new StackLayout();
                // Row 3 separator; registered below as "Boxview1".
                Grid.SetRow(boxview1, 3);
                Grid.SetColumn(boxview1, 0);
                boxview1.Children.Add(new BoxView
                {
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 1,
                    WidthRequest = 300
                });
                mainGrid.Children.Add(boxview1);

                // Row 4: comments
                var addcomments = new Entry
                {
                    Text = "",
                    Placeholder = "ADD OWN COMMENTS",
                    FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
                    Margin = new Thickness(80, 0, 0, 0),
                    PlaceholderColor = Color.Gray,
                    TextColor = Color.Black
                };
                // Comment text is not bound, so it lives only in this cell's Entry; it is
                // registered as "addcomments" so it can be looked up by name.
                Grid.SetRow(addcomments, 4);
                Grid.SetColumn(addcomments, 0);
                mainGrid.Children.Add(addcomments);

                // Row 5: separator with arrow
                var arrowLayout = new AbsoluteLayout();
                // Row 5 holds a wide divider with the arrow image drawn over it.
                Grid.SetRow(arrowLayout, 5);
                arrowLayout.Children.Add(new BoxView
                {
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 1,
                    WidthRequest = 600
                });
                var arrowButton = new ImageButton
                {
                    Source = ImageSource.FromFile("UpArro.png"),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0),
                    WidthRequest = 70,
                    HeightRequest = 60,
                    VerticalOptions = LayoutOptions.Start,
                    Rotation = 0
                };
                AbsoluteLayout.SetLayoutFlags(arrowButton, AbsoluteLayoutFlags.None);
                // Absolute bounds with a negative y of -12 lift the arrow above the one-unit row
                // so it overlaps the divider line.
                AbsoluteLayout.SetLayoutBounds(arrowButton, new Rectangle(99, -12, 153, 28));
                arrowLayout.Children.Add(arrowButton);
                mainGrid.Children.Add(arrowLayout);

                // Row 6: quantity and add to cart
                var minusButton = new ImageButton
                {
                    Source = ImageSource.FromFile("minus.png"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                // The handler lives on the page, so the sender (this button) is the only per-cell
                // context it receives.
                minusButton.Clicked += root.OnminusqtyClicked;
                Grid.SetRow(minusButton, 6);
                mainGrid.Children.Add(minusButton);

                // Starts at "01" on every new cell, since the text is not bound to the item.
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
                mainGrid.Children.Add(quantityEntry);

                var plusButton = new ImageButton
                {
                    Source = ImageSource.FromFile("plus.png"),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(90, 0, 0, 0)
                };
                plusButton.Clicked += root.OnplusqtyClicked;
                Grid.SetRow(plusButton, 6);
                mainGrid.Children.Add(plusButton);

                // A one-unit gray vertical bar centered in row 6, between the quantity controls on
                // the left and the cart button on the right.
                var dividerStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(dividerStack, 6);
                var dividerFlex = new FlexLayout { JustifyContent = FlexJustify.SpaceEvenly };
                dividerFlex.Children.Add(new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 1,
                    Color = Color.Gray,
                    VerticalOptions = LayoutOptions.Center
                });
                dividerStack.Children.Add(dividerFlex);
                mainGrid.Children.Add(dividerStack);

                // Hidden label with no row set, so it defaults to row 0, column 0; it holds the
                // item's MenuVariance so it can be read through the name scope.
                var menuVariance = new Label();
                menuVariance.SetBinding(Label.TextProperty, "MenuVariance");
                menuVariance.IsVisible = false;
                mainGrid.Children.Add(menuVariance);

                // Hidden in the same way, carrying the bound customId value.
                var customId = new Label();
                customId.SetBinding(Label.TextProperty, "customId");
                customId.IsVisible = false;
                mainGrid.Children.Add(customId);

                var addToCartButton = new Button
                {
                    Text = "Add To Cart",
                    TextColor = AccentColor,
                    BackgroundColor = Color.Transparent,
                    ImageSource = ImageSource.FromFile("Addtocart3.png")
                };
                // No Command is set; the bound MenuitemId in CommandParameter can still be read
                // from the sending button by whatever handles Clicked.
                addToCartButton.Clicked += root.AddtoCart_Clicked;
                Grid.SetRow(addToCartButton, 6);
                addToCartButton.SetBinding(Button.CommandParameterProperty, "MenuitemId");
                addToCartButton.VerticalOptions = LayoutOptions.Center;
                addToCartButton.HorizontalOptions = LayoutOptions.End;
                addToCartButton.FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold");
                mainGrid.Children.Add(addToCartButton);

                // Nesting order: cell, then outer stack, then frame, then frame stack, then main
                // grid.
                frameStack.Children.Add(mainGrid);
                frame.Content = frameStack;
                outerStack.Children.Add(frame);
                cell.View = outerStack;

                // The scope is set on the cell itself, so every cell created by this method gets
                // its own scope and the same names repeat across rows without clashing; name
                // lookups from within this cell resolve to its own controls.
                INameScope scope = new NameScope();
                NameScope.SetNameScope(cell, scope);
                // Each registered element also gets a matching StyleId, so its name stays readable
                // on the element itself.
                scope.RegisterName("StartTime", startTime);
                startTime.StyleId = "StartTime";
                scope.RegisterName("EndTme", endTime);
                endTime.StyleId = "EndTme";
                scope.RegisterName("addon", addon);
                addon.StyleId = "addon";
                scope.RegisterName("Boxview1", boxview1);
                boxview1.StyleId = "Boxview1";
                scope.RegisterName("addcomments", addcomments);
                addcomments.StyleId = "addcomments";
                scope.RegisterName("MenuVariance", menuVariance);
                menuVariance.StyleId = "MenuVariance";
                scope.RegisterName("customId", customId);
                customId.StyleId = "customId";

                return cell;
            }

            /// <summary>
            /// Only Android and iOS entries are given; on any other platform no entry matches, so
            /// the conversion falls back to the unset default value.
            /// </summary>
            private static string PlatformFont(string android, string ios)
            {
                // The implicit conversion from OnPlatform<string> to string picks the entry for
                // the current Device.RuntimePlatform, so the caller receives a plain font family
                // string.
                return new OnPlatform<string>
                {
                    Platforms =
                    {
                        new On { Platform = new List<string> { Device.Android }, Value = android },
                        new On { Platform = new List<string> { Device.iOS }, Value = ios }
                    }
                };
            }
        }
    }
}
