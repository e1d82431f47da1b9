/*
 * Builds the layout for one product row in a list: a framed card with a product image and price
 * badge, name, description, opening hours, hidden spice and divider sections, a comments box,
 * quantity buttons, an add-to-cart button and an extras line. The template's factory creates a
 * fresh ViewCell each time it is called and gives that cell its own name scope. Several elements
 * are registered in that scope by name, so code holding the cell can look up this row's controls
 * rather than another row's. Text and some visibility come from bindings to property names on the
 * row's BindingContext. Clicks and taps go to handlers on the Home page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;


namespace RalneLio
{
    public partial class Home : ItemsPage
    {
        /// <summary>
        /// Returns a template and builds no views itself; the lambda passed to DataTemplate runs
        /// each time a cell is needed, so every row gets separate controls, bindings and handler
        /// subscriptions.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {

            DataTemplate template = new DataTemplate(() =>
            {
                ViewCell cell = new ViewCell();
                // Each cell gets its own scope, so names such as "addcomments" can repeat across
                // rows without clashing; a single shared scope would reject the second
                // registration of a name.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                // Local helper that registers an element under a name in this cell's scope and,
                // only if StyleId is still null, copies the name into StyleId; an existing StyleId
                // is left unchanged.
                void RegisterName(string name, Element element)
                {
                    nameScope.RegisterName(name, element);
                    if (element.StyleId == null)
                        element.StyleId = name;
                }

                StackLayout rootlayout = new StackLayout();
                // The bottom margin of 30 separates consecutive cards, and HasShadow with a gray
                // border draws the card outline.
                Frame frame = new Frame
                {
                    HasShadow = true,
                    BorderColor = Color.Gray,
                    Margin = new Thickness(10, 0, 5, 30),

                };
                StackLayout stacklayout = new StackLayout();
                // Eight rows stacked top to bottom: 180 for the product header, 1, a star row, 1,
                // 50 for comments, 1, 40 for quantity and cart, 40 for extras. The fixed rows add
                // up to 313 units; the star row is the only one, so it gets any height left beyond
                // that. With one column, 4* simply means the full width.
                Grid grid = new Grid
                {
                    RowDefinitions =
                 {
                    new RowDefinition { Height=new GridLength(180)},
                    new RowDefinition { Height=new GridLength(1)},
                    new RowDefinition { Height=new GridLength(5,GridUnitType.Star)},
                    new RowDefinition { Height=new GridLength(1)},
                    new RowDefinition { Height=new GridLength(50)},
                    new RowDefinition { Height=new GridLength(1)},
                    new RowDefinition { Height=new GridLength(40)},
                    new RowDefinition { Height=new GridLength(40)},
                 },
                    ColumnDefinitions =
                 {
                       new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star)}
                 }
                };
                // Holds the product header; it lands in row 0, column 0 of the outer grid.
                StackLayout stacklayout1 = new StackLayout();
                Grid.SetRow(stacklayout1, 0);
                Grid.SetColumn(stacklayout1, 0);

                // Inner header grid: a 100-unit column for the image and price badge and a star
                // column taking the remaining width for the text.
                Grid grid1 = new Grid
                {
                    RowDefinitions =
                 {
                   new RowDefinition { Height=new GridLength(180)}
                 },

                    ColumnDefinitions =
                 {
                       new ColumnDefinition { Width=new GridLength(100)},
                       new ColumnDefinition { Width=new GridLength(2,GridUnitType.Star)}
                 }
                };

                // The 10-unit top margin pushes the image and badge down inside the left column.
                StackLayout stacklayout2 = new StackLayout
                {
                    Margin =new Thickness(0,10,0,0)

                };
                Grid.SetRow(stacklayout2, 0);
                Grid.SetColumn(stacklayout2, 0);

                // An AbsoluteLayout lets the price badge sit over the image at fixed coordinates
                // instead of stacking below it.
                AbsoluteLayout absolutelayout = new AbsoluteLayout();

                Image image = new Image();
                // The image source comes from the row's ImageUrl value.
                image.SetBinding(Image.SourceProperty, new Binding("ImageUrl"));
                absolutelayout.Children.Add(image);


                // Price badge: white text on a green background. Its position and size are set by
                // the layout bounds below rather than by the 30x30 requests.
                Label lbl = new Label
                {

                    TextColor = Color.White,
                    BackgroundColor = Color.Green,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
                    FontSize = 14,
                    Padding = new Thickness(0),
                    HeightRequest=30,
                    WidthRequest=30,
                    VerticalTextAlignment = TextAlignment.Start,
                    Rotation = 0
                };
                // With no proportional flags, all four bounds values are device-independent units,
                // not fractions of the layout.
                AbsoluteLayout.SetLayoutFlags(lbl, AbsoluteLayoutFlags.None);
                // x = -30 starts the badge 30 units left of the layout's origin, y = 62 puts it 62
                // units down, and it is 116 wide by 28 high.
                AbsoluteLayout.SetLayoutBounds(lbl, new Rectangle(-30, 62, 116, 28));

                // The badge text is a literal "$" span followed by a span bound to Price; for a
                // Price of 12.50 it reads "$12.50".
                FormattedString priceText = new FormattedString();
                priceText.Spans.Add(new Span { Text = "$" });
                Span span;
                priceText.Spans.Add(span = new Span());
                span.SetBinding(Span.TextProperty, new Binding("Price"));
                lbl.FormattedText = priceText;

                absolutelayout.Children.Add(lbl);
                stacklayout2.Children.Add(absolutelayout);
                grid1.Children.Add(stacklayout2);

                // Product name line; font names differ by platform, so Android uses the file name
                // with a # suffix and iOS uses the family name.
                Label itemLabel = new Label
                {
                    FontFamily = new OnPlatform<string>
                    {
                        Android = "Cairo-Bold.ttf#Cairo-Bold",
                        iOS = "Cairo-Bold",
                    },
                    TextColor= Color.Black,
                    LineHeight=0.6,
                    FontSize=14,
                    Margin=new Thickness(0,5,0,0),
                    HeightRequest=25
                };
                itemLabel.SetBinding(Label.TextProperty, new Binding("Itemname"));
                // The displayed text is built from spans: Itemname, a space, Menuvarincename, a
                // space, then Customisation in the orange-red color also used by the cart button.
                // With Itemname "Pizza", Menuvarincename "Large" and Customisation "Extra cheese"
                // it reads "Pizza Large Extra cheese".
                FormattedString itemText = new FormattedString();
                Span itemNameSpan = new Span();
                itemNameSpan.SetBinding(Span.TextProperty, new Binding("Itemname"));
                itemText.Spans.Add(itemNameSpan);
                itemText.Spans.Add(new Span { Text = " " });
                Span varianceSpan = new Span();
                varianceSpan.SetBinding(Span.TextProperty, new Binding("Menuvarincename"));
                itemText.Spans.Add(varianceSpan);
                itemText.Spans.Add(new Span { Text = " " });
                // Only the customisation span is colored; the other spans keep the label's black
                // text.
                Span customisationSpan = new Span { TextColor = Color.FromHex("#EE5630") };
                customisationSpan.SetBinding(Span.TextProperty, new Binding("Customisation"));
                itemText.Spans.Add(customisationSpan);
                itemLabel.FormattedText = itemText;

                // Description wraps at word boundaries within a 60-unit height request, so a long
                // description may not fit in that space.
                Label descriptionLabel = new Label
                {
                    TextColor= Color.Black,
                    FontSize=11,
                    Margin=new Thickness(0,0,0,10),
                    LineBreakMode=LineBreakMode.WordWrap,
                    HeightRequest=60,
                    WidthRequest=40
                };
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));

                // Opening hours line; it sits in a horizontal stack beside a clock icon, not
                // directly in a grid.
                Label hoursLabel = new Label
                {
                    FontFamily = new OnPlatform<string>
                    {
                        Android = "Cairo-Bold.ttf#Cairo-Bold",
                        iOS = "Cairo-Bold",
                    },
                    TextColor= Color.Black,
                    LineHeight=0.5,
                    FontSize=13
                };
                Grid.SetRow(hoursLabel, 0);
                Grid.SetColumn(hoursLabel, 0);
                // Reads "Hours " then StartTime, " - ", then EndTme; with StartTime "10:00" and
                // EndTme "22:00" it shows "Hours 10:00 - 22:00".
                FormattedString hoursText = new FormattedString();
                hoursText.Spans.Add(new Span { Text = "Hours " });
                Span startTimeSpan = new Span();
                startTimeSpan.SetBinding(Span.TextProperty, new Binding("StartTime"));
                hoursText.Spans.Add(startTimeSpan);
                hoursText.Spans.Add(new Span { Text = " - " });
                Span endTimeSpan = new Span();
                endTimeSpan.SetBinding(Span.TextProperty, new Binding("EndTme"));
                hoursText.Spans.Add(endTimeSpan);
                hoursLabel.FormattedText = hoursText;
                // The two time spans are registered by the same names as their binding paths, so
                // this cell's start and end times can be found through its name scope.
                RegisterName("StartTime", startTimeSpan);
                RegisterName("EndTme", endTimeSpan);

                // Right header column, top to bottom: name, description, a 1-unit gray divider,
                // the hours row and a fixed note about the ordering cutoff. Its 160 height request
                // stays within the 180-unit header row.
                StackLayout stacklayout3 = new StackLayout
                {
                    HeightRequest=160,
                    Children =
                 {
                      itemLabel,
                      descriptionLabel,
                      new BoxView
                      {
                            BackgroundColor=Color.LightGray,
                            HeightRequest =1,
                            WidthRequest=300,
                      },
                     new StackLayout
                     {
                                     Orientation=StackOrientation.Horizontal,
                                     Children=
                                     {
                                       new Image
                                       {
                                           HorizontalOptions=LayoutOptions.Start,
                                           Source="Timeicon.jpg"
                                       },
                                       hoursLabel
                                     }
                     },
                     new Label
                     {
                         Text="(Online order till 30 min before closing time)",
                         FontFamily = new OnPlatform<string>
                         {
                             Android = "Cairo-SemiBold.ttf#Cairo-SemiBold",
                             iOS = "Cairo-SemiBold",
                         },
                         TextColor= Color.Black,
                         LineHeight=0.5,
                         FontSize=9,
                         Margin=new Thickness(25,0,0,0)
                     }
                 },
                };
                // Column 1 of the inner grid is the star column beside the image.
                Grid.SetRow(stacklayout3, 0);
                Grid.SetColumn(stacklayout3, 1);
                grid1.Children.Add(stacklayout3);
                // The inner grid goes into stacklayout1, which the outer grid places in row 0.
                stacklayout1.Children.Add(grid1);

                // Divider in row 1, created hidden; it takes no space until something sets
                // IsVisible to true.
                StackLayout stacklayout4 = new StackLayout
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                 {
                       new BoxView
                       {
                           BackgroundColor = Color.LightGray,
                           HeightRequest=1,
                           WidthRequest=300
                       }
                 }
                };
                // No column is set here, so it uses column 0, the grid's only column.
                Grid.SetRow(stacklayout4, 1);
                // Spice level picker in the star row, created hidden; a "Spicy" caption followed
                // by three gray High, Medium and Low labels, with the 65-unit left margin
                // indenting the group.
                StackLayout stacklayout5 = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    IsVisible = false,
                    Margin = new Thickness(65, 0, 10, 0),
                    Children =
                 {
                       new Label
                       {
                           Text = "Spicy",
                           TextColor = Color.Black,
                           Margin=new Thickness(0,10,0,10),
                            FontFamily = new OnPlatform<string>
                           {
                                          Android = "Cairo-SemiBold.ttf#Cairo-SemiBold",

                                          iOS = "Cairo-SemiBold",


                            },

                       },
                       new Label
                       {
                            Text="High",
                            BackgroundColor=Color.LightGray,
                            HeightRequest=10,
                            WidthRequest=60,
                            HorizontalTextAlignment=TextAlignment.Center,
                            VerticalTextAlignment=TextAlignment.Center,
                            FontSize=14,
                            TextColor=Color.Black,


                       },
                       new Label
                       {
                            Text="Medium",
                            BackgroundColor=Color.LightGray,
                            HeightRequest=10,
                            WidthRequest=60,
                            FontSize=14,
                            HorizontalTextAlignment=TextAlignment.Center,
                            VerticalTextAlignment=TextAlignment.Center,
                            TextColor=Color.Black

                       },
                       new Label
                       {
                            Text="Low",
                            BackgroundColor=Color.LightGray,
                            HeightRequest=10,
                            WidthRequest=60,
                            FontSize=14,
                            HorizontalTextAlignment=TextAlignment.Center,
                            VerticalTextAlignment=TextAlignment.Center,
                            TextColor=Color.Black

                       }
                  }
                };
                Grid.SetRow(stacklayout5, 2);
                // Registered as "addon" so this row's spice section can be found through the
                // cell's name scope, for example to make it visible.
                RegisterName("addon", stacklayout5);
                StackLayout stacklayout6 = new StackLayout
                {
                    Children =
                 {
                       new BoxView
                       {
                           BackgroundColor=Color.LightGray,
                           HeightRequest=1,
                           WidthRequest=300
                       },
                 }
                };
                // A 1-unit divider in row 3, registered as "Boxview1" in the cell's scope.
                Grid.SetRow(stacklayout6, 3);
                Grid.SetColumn(stacklayout6, 0);
                RegisterName("Boxview1", stacklayout6);

                // Free-text comments box in row 4; it starts with empty text and the placeholder
                // prompt, indented 80 units from the left.
                Entry commentsEntry = new Entry
                {
                    Text="",
                    FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
                    Placeholder="ADD OWN COMMENTS",
                    PlaceholderColor=Color.Gray,
                    Margin=new Thickness(80,0,0,0),
                    TextColor=Color.Black
                };
                Grid.SetRow(commentsEntry, 4);
                Grid.SetColumn(commentsEntry, 0);
                // Registered as "addcomments" so this row's comment text can be read through the
                // cell's scope.
                RegisterName("addcomments", commentsEntry);

                // Arrow image button shown with a transparent background; it is positioned by the
                // absolute bounds below rather than by its own size requests.
                ImageButton upArrowButton = new ImageButton
                {
                    Source="UpArro.png",
                    BackgroundColor=Color.Transparent,
                    HorizontalOptions=LayoutOptions.Center,
                    Padding=new Thickness(0),
                    WidthRequest=70,
                    HeightRequest=60,
                    VerticalOptions=LayoutOptions.Start,
                    Rotation=0
                };
                AbsoluteLayout.SetLayoutFlags(upArrowButton, AbsoluteLayoutFlags.None);
                // x = 99, y = -12, 153 wide and 28 high; the negative y lifts the arrow 12 units
                // above the top of its row so it overlaps the divider line.
                AbsoluteLayout.SetLayoutBounds(upArrowButton, new Rectangle(99, -12, 153, 28));

                // Row 5 holds a 600-unit-wide gray line with the arrow layered on top of it, since
                // the arrow is added after the line.
                AbsoluteLayout absolutelayout1 = new AbsoluteLayout
                {
                    Children =
                 {
                       new BoxView
                       {
                           BackgroundColor=Color.LightGray,
                           HeightRequest=1,
                           WidthRequest=600
                       },
                       upArrowButton
                 }
                };
                Grid.SetRow(absolutelayout1, 5);

                // Minus button at the left edge of row 6 with a 10-unit margin; its clicks go to
                // OnminusqtyClicked.
                ImageButton minusButton = new ImageButton
                {
                    Source="minus.png",
                    HorizontalOptions=LayoutOptions.Start,
                    VerticalOptions=LayoutOptions.Center,
                    BackgroundColor=Color.Transparent,
                    Margin=new Thickness(10,0,0,0)
                };
                minusButton.Clicked += OnminusqtyClicked;
                Grid.SetRow(minusButton, 6);

                // Quantity box showing "01" at first, with a numeric keyboard; the 40-unit left
                // margin places it between the minus and plus buttons, which share row 6.
                Entry quantityEntry = new Entry
                {
                    Text="01",
                    Keyboard=Keyboard.Numeric,
                    FontFamily = new OnPlatform<string>
                    {
                                     Android = "Cairo-SemiBold.ttf#Cairo-SemiBold",

                                     iOS = "Cairo-SemiBold",


                    },
                    FontSize=14,
                    TextColor=Color.Black,
                    HorizontalTextAlignment=TextAlignment.Center,
                    HorizontalOptions=LayoutOptions.Start,
                    VerticalOptions=LayoutOptions.Center,
                    Margin=new Thickness(40,0,0,0)
                };
                Grid.SetRow(quantityEntry, 6);

                // Plus button offset 90 units from the left of row 6 so it sits right of the
                // quantity box; its clicks go to OnplusqtyClicked.
                ImageButton plusButton = new ImageButton
                {
                    Source="plus.png",
                    BackgroundColor=Color.Transparent,
                    HorizontalOptions=LayoutOptions.Start,
                    VerticalOptions=LayoutOptions.Center,
                    Margin=new Thickness(90,0,0,0)
                };
                plusButton.Clicked += OnplusqtyClicked;
                Grid.SetRow(plusButton, 6);

                // A 1-unit-wide gray vertical line centered in row 6, inside a FlexLayout that
                // spaces its children evenly.
                StackLayout stacklayout7 = new StackLayout
                {
                    HorizontalOptions=LayoutOptions.CenterAndExpand,
                    VerticalOptions=LayoutOptions.Center,
                    Children=
                    {
                        new FlexLayout
                        {
                            JustifyContent= FlexJustify.SpaceEvenly,
                            Children=
                            {
                                new BoxView
                                {
                                   HorizontalOptions=LayoutOptions.FillAndExpand,
                                   WidthRequest=1,
                                   Color=Color.Gray,
                                   VerticalOptions=LayoutOptions.Center
                                }
                            }
                        }
                    }
                };
                Grid.SetRow(stacklayout7, 6);

                // Three invisible labels only carry bound values (MenuVariance, customId,
                // subcategoryId) and are registered under those names so this row's values can be
                // read through the cell's scope. They take the default row 0 and, being hidden,
                // take no space.
                Label menuVarianceLabel = new Label { IsVisible = false };
                menuVarianceLabel.SetBinding(Label.TextProperty, new Binding("MenuVariance"));
                RegisterName("MenuVariance", menuVarianceLabel);

                Label customIdLabel = new Label { IsVisible = false };
                customIdLabel.SetBinding(Label.TextProperty, new Binding("customId"));
                RegisterName("customId", customIdLabel);

                Label subcategoryIdLabel = new Label { IsVisible = false };
                subcategoryIdLabel.SetBinding(Label.TextProperty, new Binding("subcategoryId"));
                RegisterName("subcategoryId", subcategoryIdLabel);

                // "Extras " caption in row 7, shown only when the row's imgaddedproduct value is
                // true.
                Label extrasLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize=17,
                    Text="Extras ",
                    TextColor=Color.Black,
                    Margin=new Thickness(10,7,0,0),
                    HorizontalOptions=LayoutOptions.Start
                };
                extrasLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("imgaddedproduct"));
                Grid.SetRow(extrasLabel, 7);
                Grid.SetColumn(extrasLabel, 0);
                // Tapping the caption raises imgAddvariance_Clicked; the recognizer's
                // CommandParameter carries the row's ProductId, so the handler can read it from
                // the sender.
                TapGestureRecognizer extrasTap = new TapGestureRecognizer();
                extrasTap.Tapped += imgAddvariance_Clicked;
                extrasTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ProductId"));
                extrasLabel.GestureRecognizers.Add(extrasTap);

                // Drop-down image button placed 60 units in from the left of row 7, on the same
                // line as the caption.
                ImageButton addVarianceButton = new ImageButton
                {
                    Source="dropdown2.png",
                    Margin=new Thickness(60,0,0,0),
                    HorizontalOptions=LayoutOptions.Start
                };
                // Shares the caption's visibility binding and the same handler, so the caption and
                // this button show and hide together; it is also registered as "imgAddvariance" in
                // the cell's scope.
                addVarianceButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("imgaddedproduct"));
                addVarianceButton.Clicked += imgAddvariance_Clicked;
                Grid.SetColumn(addVarianceButton, 0);
                Grid.SetRow(addVarianceButton, 7);
                RegisterName("imgAddvariance", addVarianceButton);

                // Add-to-cart button aligned to the right end of row 6, with the same orange-red
                // text color used for customisations.
                Button addToCartButton = new Button
                {
                    Text="Add To Cart",
                    TextColor=Color.FromHex("#EE5630"),
                    BackgroundColor=Color.Transparent,
                    ImageSource="Addtocart3.png",
                    VerticalOptions=LayoutOptions.Center,
                    HorizontalOptions=LayoutOptions.End,
                    FontFamily = new OnPlatform<string>
                    {
                        Android = "Cairo-Bold.ttf#Cairo-Bold",

                        iOS = "Cairo-Bold",


                    }
                };
                addToCartButton.Clicked += AddtoCart_Clicked;
                // No Command is set; the CommandParameter binding only puts the row's MenuitemId
                // on the button, where AddtoCart_Clicked can read it from the sender.
                addToCartButton.SetBinding(Button.CommandParameterProperty, new Binding("MenuitemId"));
                Grid.SetRow(addToCartButton, 6);

                // Extras description text bound to Extrasdesc, also placed in row 7 with a 10-unit
                // left margin.
                Label extrasDescLabel = new Label();
                extrasDescLabel.SetBinding(Label.TextProperty, new Binding("Extrasdesc"));
                StackLayout stacklayout8 = new StackLayout
                {
                    HorizontalOptions=LayoutOptions.Start,
                    Margin=new Thickness(10,0,0,0),
                    Children=
                    {
                        extrasDescLabel
                    }
                };
                Grid.SetRow(stacklayout8, 7);

                // Children that share a grid cell draw in the order they are added, so later ones
                // appear on top: in row 6 the cart button covers the quantity controls, and in row
                // 7 the description stack covers the caption and drop-down.
                grid.Children.Add(stacklayout1);
                grid.Children.Add(stacklayout4);
                grid.Children.Add(stacklayout5);
                grid.Children.Add(stacklayout6);
                grid.Children.Add(commentsEntry);
                grid.Children.Add(absolutelayout1);
                grid.Children.Add(minusButton);
                grid.Children.Add(quantityEntry);
                grid.Children.Add(plusButton);
                grid.Children.Add(stacklayout7);
                grid.Children.Add(menuVarianceLabel);
                grid.Children.Add(customIdLabel);
                grid.Children.Add(subcategoryIdLabel);
                grid.Children.Add(extrasLabel);
                grid.Children.Add(addVarianceButton);
                grid.Children.Add(addToCartButton);
                grid.Children.Add(stacklayout8);

                // Nesting from outside in: rootlayout, frame, stacklayout, outer grid; the cell's
                // View is the outermost layout.
                stacklayout.Children.Add(grid);
                frame.Content = stacklayout;
                rootlayout.Children.Add(frame);
                cell.View = rootlayout;

                // A new cell is returned for each call, with its own name scope and controls, so
                // no state is shared between rows.
                return cell;
            });

            // Building happens later, when the template is used; only the factory is stored in the
            // template here.
            return template;

        }
    }
}
