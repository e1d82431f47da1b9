/*
 * Builds in code the template cell for one search result: a framed card with a picture and price
 * badge, the item's name and description, its opening hours, hidden spice options, a comment box,
 * quantity buttons, an extras toggle and an add-to-cart button. Text and visibility come from
 * bindings, so each card shows whatever item becomes its binding context. Clicks and the extras
 * tap are wired to handlers on the page. A name scope on each cell registers selected controls and
 * hidden value labels so they can be found by name within that one cell. Two helpers pick a font
 * string per platform and build the spice-level chips.
 */
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    public partial class SearchPage : ItemsPage
    {
        /// <summary>
        /// Orange-red accent made from RGB 238, 86, 47, shared by the customisation text and the
        /// add-to-cart caption; it is static, so every cell uses the same value.
        /// </summary>
        private static readonly Color AccentColor = Color.FromRgb(238, 86, 47);

        /// <summary>
        /// Every call builds a new control tree, so each row owns its controls and bindings.
        /// Nothing receives data here; the bindings resolve only once the list assigns an item as
        /// the cell's BindingContext.
        /// </summary>
        private ViewCell CreateSearchItemCell()
        {
            // Picture with price badge
            var itemImage = new Image();
            // The image source comes from the item's ImageUrl property.
            itemImage.SetBinding(Image.SourceProperty, "ImageUrl");

            var priceSpan = new Span();
            // Only the amount is bound; the literal "$" span placed before it supplies the
            // currency sign, so a Price of 4.5 shows as "$4.5".
            priceSpan.SetBinding(Span.TextProperty, "Price");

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
                Rotation = 0,
                FormattedText = new FormattedString
                {
                    Spans = { new Span { Text = "$" }, priceSpan }
                }
            };
            // With AbsoluteLayoutFlags.None, the bounds below are read as absolute units rather
            // than proportions of the container.
            AbsoluteLayout.SetLayoutFlags(priceLabel, AbsoluteLayoutFlags.None);
            // The badge sits at x = -30 and y = 62 with a size of 116 by 28. The negative x moves
            // it left of the container's origin, so it overlays the lower-left edge of the
            // picture.
            AbsoluteLayout.SetLayoutBounds(priceLabel, new Rectangle(-30, 62, 116, 28));

            var imageContainer = new AbsoluteLayout();
            // Order matters: the image is added before the badge, so the badge is drawn on top of
            // it.
            imageContainer.Children.Add(itemImage);
            imageContainer.Children.Add(priceLabel);

            var imageStack = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
            // Goes in the 100-unit first column of the info grid built below.
            Grid.SetRow(imageStack, 0);
            Grid.SetColumn(imageStack, 0);
            imageStack.Children.Add(imageContainer);

            // Name, description and hours
            var nameSpan = new Span();
            // Name, variance and customisation are joined by literal single-space spans. If one
            // bound value is empty, its neighbouring spaces still appear.
            nameSpan.SetBinding(Span.TextProperty, "Itemname");
            var varianceSpan = new Span();
            // The binding path must match the item's property name exactly as spelled, because
            // paths are resolved by name at runtime. An unmatched path leaves the span blank
            // instead of failing.
            varianceSpan.SetBinding(Span.TextProperty, "Menuvarincename");
            var customisationSpan = new Span { TextColor = AccentColor };
            customisationSpan.SetBinding(Span.TextProperty, "Customisation");

            var nameLabel = new Label
            {
                TextColor = Color.Black,
                LineHeight = 0.6,
                FontSize = 14,
                Margin = new Thickness(0, 5, 0, 0),
                HeightRequest = 25,
                FormattedText = new FormattedString
                {
                    Spans = { nameSpan, new Span { Text = " " }, varianceSpan, new Span { Text = " " }, customisationSpan }
                },
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };

            var descriptionLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = 11,
                Margin = new Thickness(0, 0, 0, 10),
                LineBreakMode = LineBreakMode.WordWrap,
                HeightRequest = 60,
                WidthRequest = 40
            };
            // The fixed 60-unit height caps how much wrapped description is shown.
            descriptionLabel.SetBinding(Label.TextProperty, "Description");

            var descriptionSeparator = new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 };

            var clockImage = new Image { Source = "Timeicon.jpg", HorizontalOptions = LayoutOptions.Start };

            var startTimeSpan = new Span();
            startTimeSpan.SetBinding(Span.TextProperty, "StartTime");
            var endTimeSpan = new Span();
            // As with the other spans, "EndTme" must match the bound property's name character for
            // character, or the end time shows nothing.
            endTimeSpan.SetBinding(Span.TextProperty, "EndTme");

            var hoursLabel = new Label
            {
                TextColor = Color.Black,
                LineHeight = 0.5,
                FontSize = 13,
                FormattedText = new FormattedString
                {
                    Spans = { new Span { Text = "Hours " }, startTimeSpan, new Span { Text = " - " }, endTimeSpan }
                },
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            Grid.SetRow(hoursLabel, 0);
            Grid.SetColumn(hoursLabel, 0);

            // Clock icon and hours text are laid out side by side.
            var hoursStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            hoursStack.Children.Add(clockImage);
            hoursStack.Children.Add(hoursLabel);

            var orderNoteLabel = new Label
            {
                Text = "(Online order till 30 min before closing time)",
                LineHeight = 0.5,
                TextColor = Color.Black,
                FontSize = 9,
                Margin = new Thickness(25, 0, 0, 0),
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            };

            // Placed in the star-sized second column, so the details take all width left after the
            // 100-unit picture column.
            var detailsStack = new StackLayout { HeightRequest = 160 };
            Grid.SetRow(detailsStack, 0);
            Grid.SetColumn(detailsStack, 1);
            detailsStack.Children.Add(nameLabel);
            detailsStack.Children.Add(descriptionLabel);
            detailsStack.Children.Add(descriptionSeparator);
            detailsStack.Children.Add(hoursStack);
            detailsStack.Children.Add(orderNoteLabel);

            // One 180-unit row and two columns: 100 units for the picture, and the rest of the
            // width for the details.
            var infoGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = new GridLength(180) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(100) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };
            infoGrid.Children.Add(imageStack);
            infoGrid.Children.Add(detailsStack);

            var infoStack = new StackLayout();
            Grid.SetRow(infoStack, 0);
            Grid.SetColumn(infoStack, 0);
            infoStack.Children.Add(infoGrid);

            // Hidden divider
            var dividerStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, IsVisible = false };
            Grid.SetRow(dividerStack, 1);
            dividerStack.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 });

            // Spice level options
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
            // The three chips are added in High, Medium, Low order and are identical except for
            // their text.
            addonStack.Children.Add(CreateSpiceLevelLabel("High"));
            addonStack.Children.Add(CreateSpiceLevelLabel("Medium"));
            addonStack.Children.Add(CreateSpiceLevelLabel("Low"));

            var separatorStack = new StackLayout();
            // Thin grey rule in the 1-unit row 3, registered below as "Boxview1".
            Grid.SetRow(separatorStack, 3);
            Grid.SetColumn(separatorStack, 0);
            separatorStack.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 });

            // Own comments
            var commentsEntry = new Entry
            {
                Text = "",
                Placeholder = "ADD OWN COMMENTS",
                FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
                Margin = new Thickness(80, 0, 0, 0),
                PlaceholderColor = Color.Gray,
                TextColor = Color.Black
            };
            // Fills the 50-unit row 4. It is registered as "addcomments" so the typed text can be
            // looked up within this cell.
            Grid.SetRow(commentsEntry, 4);
            Grid.SetColumn(commentsEntry, 0);

            // Arrow row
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
            // At x = 99 and y = -12, the button rises above the top of its 1-unit row, so it
            // overlaps the grey line it is stacked with.
            AbsoluteLayout.SetLayoutBounds(upArrowButton, new Rectangle(99, -12, 153, 28));

            var arrowLayout = new AbsoluteLayout();
            Grid.SetRow(arrowLayout, 5);
            // The 600-unit grey line is added first, so the arrow button is drawn over it.
            arrowLayout.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 600 });
            arrowLayout.Children.Add(upArrowButton);

            // Quantity
            var minusButton = new ImageButton
            {
                Source = "minus.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 0, 0, 0)
            };
            // The page handler receives this ImageButton as its sender.
            minusButton.Clicked += OnminusqtyClicked;
            Grid.SetRow(minusButton, 6);

            // The quantity starts as the text "01". Unlike the comment box, this entry is not
            // registered in the cell's name scope.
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
            // Minus, quantity and plus all share row 6 and its single column, and all are aligned
            // Start. Only their left margins of 10, 40 and 90 keep them from overlapping.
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

            var verticalDivider = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1,
                Color = Color.Gray,
                VerticalOptions = LayoutOptions.Center
            };
            // With SpaceEvenly and a single child, the flex layout centres the one-unit divider.
            var dividerFlex = new FlexLayout { JustifyContent = FlexJustify.SpaceEvenly };
            dividerFlex.Children.Add(verticalDivider);

            var dividerCenterStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // Also in row 6, between the quantity controls on the left and the add-to-cart button
            // on the right.
            Grid.SetRow(dividerCenterStack, 6);
            dividerCenterStack.Children.Add(dividerFlex);

            // Hidden item data
            var menuVarianceLabel = new Label { IsVisible = false };
            menuVarianceLabel.SetBinding(Label.TextProperty, "MenuVariance");
            var customIdLabel = new Label { IsVisible = false };
            customIdLabel.SetBinding(Label.TextProperty, "customId");
            var subcategoryIdLabel = new Label { IsVisible = false };
            subcategoryIdLabel.SetBinding(Label.TextProperty, "subcategoryId");

            // Extras
            var extrasTap = new TapGestureRecognizer();
            // Tapping the label and clicking the dropdown button below run the same handler. The
            // handler therefore sees either the Label or the ImageButton as sender, and only the
            // tap carries a parameter.
            extrasTap.Tapped += imgAddvariance_Clicked;
            // The bound ProductId reaches the handler as the Parameter of the tap's event args.
            extrasTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ProductId");

            var extrasLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 17,
                Text = "Extras ",
                TextColor = Color.Black,
                Margin = new Thickness(10, 12, 0, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            // Visibility follows the item's imgaddedproduct value, so the label and the dropdown
            // button appear and disappear together.
            extrasLabel.SetBinding(VisualElement.IsVisibleProperty, "imgaddedproduct");
            Grid.SetRow(extrasLabel, 7);
            Grid.SetColumn(extrasLabel, 0);
            extrasLabel.GestureRecognizers.Add(extrasTap);

            var addVarianceButton = new ImageButton
            {
                Source = "dropdown2.png",
                Margin = new Thickness(60, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            addVarianceButton.SetBinding(VisualElement.IsVisibleProperty, "imgaddedproduct");
            // Registered as "imgAddvariance", so it can also be found by name within the cell.
            addVarianceButton.Clicked += imgAddvariance_Clicked;
            Grid.SetColumn(addVarianceButton, 0);
            Grid.SetRow(addVarianceButton, 7);

            // Add to cart
            var addToCartButton = new Button
            {
                Text = "Add To Cart",
                TextColor = AccentColor,
                BackgroundColor = Color.Transparent,
                ImageSource = "Addtocart3.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            addToCartButton.Clicked += AddtoCart_Clicked;
            // The button has no Command, so the bound MenuitemId is only data. AddtoCart_Clicked
            // can read it from the sender's CommandParameter.
            addToCartButton.SetBinding(Button.CommandParameterProperty, "MenuitemId");
            // Shares row 6 with the quantity controls, and End alignment pushes it to the right
            // edge.
            Grid.SetRow(addToCartButton, 6);

            // Rows from top: 0 info (180), 1 hidden divider (1), 2 spice options (star), 3 rule
            // (1), 4 comments (50), 5 arrow line (1), 6 quantity and cart (40), 7 extras (40). The
            // single star column spans the full width.
            var itemGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(180) },
                    new RowDefinition { Height = new GridLength(1) },
                    new RowDefinition { Height = new GridLength(5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1) },
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = new GridLength(1) },
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(40) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                }
            };
            itemGrid.Children.Add(infoStack);
            itemGrid.Children.Add(dividerStack);
            itemGrid.Children.Add(addonStack);
            itemGrid.Children.Add(separatorStack);
            itemGrid.Children.Add(commentsEntry);
            itemGrid.Children.Add(arrowLayout);
            itemGrid.Children.Add(minusButton);
            itemGrid.Children.Add(quantityEntry);
            itemGrid.Children.Add(plusButton);
            itemGrid.Children.Add(dividerCenterStack);
            itemGrid.Children.Add(menuVarianceLabel);
            itemGrid.Children.Add(customIdLabel);
            itemGrid.Children.Add(subcategoryIdLabel);
            itemGrid.Children.Add(extrasLabel);
            itemGrid.Children.Add(addVarianceButton);
            itemGrid.Children.Add(addToCartButton);

            var gridStack = new StackLayout();
            gridStack.Children.Add(itemGrid);

            // The 30-unit bottom margin spaces each card from the next one in the list.
            var frame = new Frame
            {
                HasShadow = true,
                BorderColor = Color.Gray,
                Margin = new Thickness(10, 0, 5, 30),
                Content = gridStack
            };

            var cellStack = new StackLayout();
            cellStack.Children.Add(frame);

            var cell = new ViewCell { View = cellStack };

            // The scope is attached to this cell alone, so every row can reuse the same names
            // without clashing. A fresh scope per call also means each name is registered only
            // once in it.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            RegisterName(nameScope, "StartTime", startTimeSpan);
            RegisterName(nameScope, "EndTme", endTimeSpan);
            RegisterName(nameScope, "addon", addonStack);
            RegisterName(nameScope, "Boxview1", separatorStack);
            RegisterName(nameScope, "addcomments", commentsEntry);
            RegisterName(nameScope, "MenuVariance", menuVarianceLabel);
            RegisterName(nameScope, "customId", customIdLabel);
            RegisterName(nameScope, "subcategoryId", subcategoryIdLabel);
            RegisterName(nameScope, "imgAddvariance", addVarianceButton);

            return cell;
        }

        /// <summary>
        /// Builds one grey spice-level chip with centred black text, 60 units wide.
        /// </summary>
        private static Label CreateSpiceLevelLabel(string text)
        {
            return new Label
            {
                Text = text,
                BackgroundColor = Color.LightGray,
                FontSize = 14,
                HeightRequest = 10,
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            };
        }

        /// <summary>
        /// Android takes the "file#face" form, while iOS takes the bare face name. Any other
        /// platform gets null, which leaves the control on its default font.
        /// </summary>
        private static string PlatformFont(string android, string ios)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return ios;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Registers the element under the name. It then copies the name into StyleId only when
        /// StyleId is still null, so a StyleId set earlier is kept.
        /// </summary>
        private static void RegisterName(INameScope scope, string name, Element element)
        {
            scope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }
    }
}
