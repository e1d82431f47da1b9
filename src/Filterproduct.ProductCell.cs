/*
 * Builds, in code, the template cell for a product list, whose controls show and hold the values
 * of the item bound to each cell through string binding paths. CreateProductCell lays everything
 * out in an eight-row outer grid. The rows hold a header with the image and details, a hidden
 * separator, a hidden spice-level row, a comment entry, an arrow button, a quantity and Add To
 * Cart row, and an Extras row. Each cell gets its own NameScope, and selected controls are
 * registered into it by name. Button clicks and taps go to page handlers. The static helpers at
 * the end build the repeated pieces: bound spans, gray dividers, spice labels and invisible bound
 * labels.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RalneLio
{
    public partial class Filterproduct : ItemsPage
    {
        /// <summary>
        /// Every call returns a new cell, so each bound control reads from whatever item becomes
        /// that cell's BindingContext.
        /// </summary>
        ViewCell CreateProductCell()
        {
            var cell = new ViewCell();
            // A new scope per cell keeps the names registered at the end local to that cell, so
            // names such as "addcomments" exist once in every row without clashing.
            INameScope names = new NameScope();
            NameScope.SetNameScope(cell, names);

            // Rows from top to bottom are a 180 header, a 1 separator, a proportional spice row, a
            // 1 divider, a 50 comment entry, a 1 arrow row, a 40 quantity and cart row and a 40
            // extras row. The only column is star-sized.
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(180) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

            // Product image with price tag
            var image = new Image();
            // The image gets no layout bounds, so the AbsoluteLayout places it at its origin at
            // its own size, under the price tag added after it.
            image.SetBinding(Image.SourceProperty, "ImageUrl");

            // The tag is a literal "$" followed by the bound Price, so a Price that converts to
            // "9.99" shows as "$9.99".
            var priceText = new FormattedString();
            priceText.Spans.Add(new Span { Text = "$" });
            priceText.Spans.Add(BoundSpan("Price"));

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
                FormattedText = priceText
            };
            // With AbsoluteLayoutFlags.None all bound values are absolute units. The tag starts 30
            // units left of the layout's origin and 62 down, and is 116 wide by 28 tall, so these
            // bounds set its size rather than the 30 by 30 requests.
            AbsoluteLayout.SetLayoutFlags(priceLabel, AbsoluteLayoutFlags.None);
            AbsoluteLayout.SetLayoutBounds(priceLabel, new Rectangle(-30, 62, 116, 28));

            var imageLayout = new AbsoluteLayout();
            imageLayout.Children.Add(image);
            imageLayout.Children.Add(priceLabel);

            // The 10-unit top margin lowers the image block inside the 180-high header row.
            var imageStack = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
            Grid.SetRow(imageStack, 0);
            Grid.SetColumn(imageStack, 0);
            imageStack.Children.Add(imageLayout);

            // Name, description and hours
            var nameText = new FormattedString();
            // The name line joins Itemname, Menuvarincename and Customisation with single spaces,
            // e.g. "Burger Large Extra cheese". Only the customisation part is drawn in
            // AccentColor.
            nameText.Spans.Add(BoundSpan("Itemname"));
            nameText.Spans.Add(new Span { Text = " " });
            nameText.Spans.Add(BoundSpan("Menuvarincename"));
            nameText.Spans.Add(new Span { Text = " " });
            var customisationSpan = BoundSpan("Customisation");
            customisationSpan.TextColor = AccentColor;
            nameText.Spans.Add(customisationSpan);

            // A LineHeight below 1 tightens the line spacing. The font comes from PlatformFont,
            // given a file-qualified name and a plain family name.
            var nameLabel = new Label
            {
                TextColor = Color.Black,
                LineHeight = 0.6,
                FontSize = 14,
                Margin = new Thickness(0, 5, 0, 0),
                HeightRequest = 25,
                FormattedText = nameText,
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
            // The description wraps at word boundaries within a fixed 60 height.
            descriptionLabel.SetBinding(Label.TextProperty, "Description");

            // These two spans are kept in variables because they are also registered by name
            // below. The line reads "Hours " + StartTime + " - " + EndTme, for example "Hours
            // 10:00 - 22:00".
            var startTime = BoundSpan("StartTime");
            var endTime = BoundSpan("EndTme");
            var hoursText = new FormattedString();
            hoursText.Spans.Add(new Span { Text = "Hours " });
            hoursText.Spans.Add(startTime);
            hoursText.Spans.Add(new Span { Text = " - " });
            hoursText.Spans.Add(endTime);

            var hoursLabel = new Label
            {
                TextColor = Color.Black,
                LineHeight = 0.5,
                FontSize = 13,
                FormattedText = hoursText,
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            Grid.SetRow(hoursLabel, 0);
            Grid.SetColumn(hoursLabel, 0);

            var hoursStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            // The clock icon and the hours text sit side by side, with the icon at the start.
            hoursStack.Children.Add(new Image { Source = "Timeicon.jpg", HorizontalOptions = LayoutOptions.Start });
            hoursStack.Children.Add(hoursLabel);

            // This note is fixed text, not bound, indented 25 units from the left.
            var orderNoteLabel = new Label
            {
                Text = "(Online order till 30 min before closing time)",
                LineHeight = 0.5,
                TextColor = Color.Black,
                FontSize = 9,
                Margin = new Thickness(25, 0, 0, 0),
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            };

            // This is the right-hand column of the header. It stacks the name, description, a
            // 300-wide divider, the hours and the note, with a 160 height request inside the 180
            // header row.
            var detailsStack = new StackLayout { HeightRequest = 160 };
            Grid.SetRow(detailsStack, 0);
            Grid.SetColumn(detailsStack, 1);
            detailsStack.Children.Add(nameLabel);
            detailsStack.Children.Add(descriptionLabel);
            detailsStack.Children.Add(Divider(300));
            detailsStack.Children.Add(hoursStack);
            detailsStack.Children.Add(orderNoteLabel);

            // The header splits into a fixed 100-wide image column and a proportional details
            // column. imageStack and detailsStack take their columns from the Grid.SetColumn calls
            // made earlier.
            var headerGrid = new Grid();
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(180) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.Children.Add(imageStack);
            headerGrid.Children.Add(detailsStack);

            var headerStack = new StackLayout();
            Grid.SetRow(headerStack, 0);
            Grid.SetColumn(headerStack, 0);
            headerStack.Children.Add(headerGrid);

            // The separator starts hidden and holds a 300-wide divider in row 1.
            var separatorStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, IsVisible = false };
            Grid.SetRow(separatorStack, 1);
            separatorStack.Children.Add(Divider(300));

            // Spice level
            var addon = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                Margin = new Thickness(65, 0, 10, 0)
            };
            // The spice row starts hidden and is registered as "addon", so it can be found by name
            // in the cell's scope. The level labels after "Spicy" are plain text with no tap
            // handling attached here.
            Grid.SetRow(addon, 2);
            addon.Children.Add(new Label
            {
                Text = "Spicy",
                TextColor = Color.Black,
                Margin = new Thickness(0, 10, 0, 10),
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            });
            addon.Children.Add(LevelLabel("High"));
            addon.Children.Add(LevelLabel("Medium"));
            addon.Children.Add(LevelLabel("Low"));

            // This is a single divider in the 1-high row 3, registered as "Boxview1".
            var boxview1 = new StackLayout();
            Grid.SetRow(boxview1, 3);
            Grid.SetColumn(boxview1, 0);
            boxview1.Children.Add(Divider(300));

            // The comment field starts empty with a gray placeholder, indented 80 units, and is
            // registered as "addcomments".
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

            // Row 5 is 1 unit tall. The up arrow's bounds place it at y = -12 with height 28, so
            // it reaches past the row's edges, drawn over the 600-wide divider added before it. No
            // click handler is attached to it here.
            var arrowLayout = new AbsoluteLayout();
            Grid.SetRow(arrowLayout, 5);
            arrowLayout.Children.Add(Divider(600));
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

            // Quantity
            var minusButton = new ImageButton
            {
                Source = "minus.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 0, 0, 0)
            };
            // Quantity changes go through the page handlers. The entry below starts at "01" and is
            // not bound to the item.
            minusButton.Clicked += OnminusqtyClicked;
            Grid.SetRow(minusButton, 6);

            // Minus, quantity and plus all share row 6 with Start alignment. Only their left
            // margins of 10, 40 and 90 spread them apart.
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

            // A flex container holding a 1-wide gray box sits centered in row 6.
            var flexLayout = new FlexLayout { JustifyContent = FlexJustify.SpaceEvenly };
            flexLayout.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1,
                Color = Color.Gray,
                VerticalOptions = LayoutOptions.Center
            });
            var flexStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(flexStack, 6);
            flexStack.Children.Add(flexLayout);

            // These invisible labels hold the item's MenuVariance, customId and subcategoryId
            // without showing them. With no row set, they sit in row 0, and they are registered by
            // name below.
            var menuVariance = HiddenLabel("MenuVariance");
            var customId = HiddenLabel("customId");
            var subcategoryId = HiddenLabel("subcategoryId");

            // Extras
            var extrasLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 17,
                Text = "Extras ",
                TextColor = Color.Black,
                Margin = new Thickness(10, 12, 0, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            // The label is shown only while the item's imgaddedproduct is true. The ImageButton
            // below uses the same binding, so label and arrow appear together.
            extrasLabel.SetBinding(VisualElement.IsVisibleProperty, "imgaddedproduct");
            Grid.SetRow(extrasLabel, 7);
            Grid.SetColumn(extrasLabel, 0);
            var extrasTap = new TapGestureRecognizer();
            extrasTap.Tapped += imgAddvariance_Clicked;
            // Tapping the label raises the same handler as the arrow button. Only this tap path
            // carries ProductId as its CommandParameter; the button has none bound.
            extrasTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ProductId");
            extrasLabel.GestureRecognizers.Add(extrasTap);

            var imgAddvariance = new ImageButton
            {
                Source = "dropdown2.png",
                Margin = new Thickness(60, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            imgAddvariance.SetBinding(VisualElement.IsVisibleProperty, "imgaddedproduct");
            imgAddvariance.Clicked += imgAddvariance_Clicked;
            Grid.SetColumn(imgAddvariance, 0);
            Grid.SetRow(imgAddvariance, 7);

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
            // The Clicked handler runs, not a Command, and the bound MenuitemId is available on
            // the button as its CommandParameter.
            addToCartButton.Clicked += AddtoCart_Clicked;
            addToCartButton.SetBinding(Button.CommandParameterProperty, "MenuitemId");
            Grid.SetRow(addToCartButton, 6);

            // Children that share a cell, such as the five in row 6, are drawn in this add order,
            // so later ones paint over earlier ones.
            grid.Children.Add(headerStack);
            grid.Children.Add(separatorStack);
            grid.Children.Add(addon);
            grid.Children.Add(boxview1);
            grid.Children.Add(addcomments);
            grid.Children.Add(arrowLayout);
            grid.Children.Add(minusButton);
            grid.Children.Add(quantityEntry);
            grid.Children.Add(plusButton);
            grid.Children.Add(flexStack);
            grid.Children.Add(menuVariance);
            grid.Children.Add(customId);
            grid.Children.Add(subcategoryId);
            grid.Children.Add(extrasLabel);
            grid.Children.Add(imgAddvariance);
            grid.Children.Add(addToCartButton);

            var contentStack = new StackLayout();
            contentStack.Children.Add(grid);

            // The frame draws the bordered, shadowed card. Its 30-unit bottom margin spaces
            // consecutive cells apart.
            var frame = new Frame
            {
                HasShadow = true,
                BorderColor = Color.Gray,
                Margin = new Thickness(10, 0, 5, 30),
                Content = contentStack
            };

            var cellStack = new StackLayout();
            cellStack.Children.Add(frame);

            // These nine elements are the ones registered in this cell's own scope.
            RegisterName(names, "StartTime", startTime);
            RegisterName(names, "EndTme", endTime);
            RegisterName(names, "addon", addon);
            RegisterName(names, "Boxview1", boxview1);
            RegisterName(names, "addcomments", addcomments);
            RegisterName(names, "MenuVariance", menuVariance);
            RegisterName(names, "customId", customId);
            RegisterName(names, "subcategoryId", subcategoryId);
            RegisterName(names, "imgAddvariance", imgAddvariance);

            // Wrapped in cellStack, the frame becomes the whole view of the cell.
            cell.View = cellStack;
            return cell;
        }

        /// <summary>
        /// Creates a span whose Text follows the given path on the binding context. It is used for
        /// each bound part of the price, name and hours lines.
        /// </summary>
        static Span BoundSpan(string path)
        {
            var span = new Span();
            span.SetBinding(Span.TextProperty, path);
            return span;
        }

        /// <summary>
        /// Returns a 1-high light gray line of the given width, used here at 300 and 600.
        /// </summary>
        static BoxView Divider(double width)
        {
            return new BoxView
            {
                BackgroundColor = Color.LightGray,
                HeightRequest = 1,
                WidthRequest = width
            };
        }

        /// <summary>
        /// Returns a fixed 60 by 10 gray label for one spice level. Its text is static and it has
        /// no handler.
        /// </summary>
        static Label LevelLabel(string text)
        {
            return new Label
            {
                Text = text,
                BackgroundColor = Color.LightGray,
                HeightRequest = 10,
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 14,
                TextColor = Color.Black
            };
        }

        /// <summary>
        /// Returns a label that is invisible from the start but still bound, so its Text holds the
        /// item's value at path.
        /// </summary>
        static Label HiddenLabel(string path)
        {
            var label = new Label { IsVisible = false };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
