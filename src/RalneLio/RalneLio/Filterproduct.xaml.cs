using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Filterproduct : ContentPage
    {
        private static readonly Color AccentColor = Color.FromHex("#EE562F");

        public Filterproduct()
        {
            InitializeComponent();
        }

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

        private static void RegisterName(INameScope scope, string name, Element element)
        {
            scope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        private ViewCell CreateProductCell()
        {
            // Picture with price tag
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
            AbsoluteLayout.SetLayoutFlags(priceLabel, AbsoluteLayoutFlags.None);
            AbsoluteLayout.SetLayoutBounds(priceLabel, new Rectangle(-30, 87, 116, 28));
            var priceSpan = new Span();
            priceSpan.SetBinding(Span.TextProperty, "Price");
            priceLabel.FormattedText = new FormattedString { Spans = { new Span { Text = "$" }, priceSpan } };

            var imageLayout = new AbsoluteLayout();
            imageLayout.Children.Add(productImage);
            imageLayout.Children.Add(priceLabel);

            var imageStack = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
            Grid.SetRow(imageStack, 0);
            Grid.SetColumn(imageStack, 0);
            imageStack.Children.Add(imageLayout);

            // Name, description and hours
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
            itemNameSpan.SetBinding(Span.TextProperty, "Itemname");
            var varianceSpan = new Span();
            varianceSpan.SetBinding(Span.TextProperty, "Menuvarincename");
            var customisationSpan = new Span { TextColor = AccentColor };
            customisationSpan.SetBinding(Span.TextProperty, "Customisation");
            nameLabel.FormattedText = new FormattedString
            {
                Spans = { itemNameSpan, new Span { Text = " " }, varianceSpan, new Span { Text = " " }, customisationSpan }
            };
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

            var descriptionLine = new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 };

            var timeIcon = new Image
            {
                Source = ImageSource.FromFile("Timeicon.jpg"),
                HorizontalOptions = LayoutOptions.Start
            };

            var hoursLabel = new Label
            {
                TextColor = Color.Black,
                LineHeight = 0.5,
                FontSize = 13
            };
            Grid.SetRow(hoursLabel, 0);
            Grid.SetColumn(hoursLabel, 0);
            var startTimeSpan = new Span();
            startTimeSpan.SetBinding(Span.TextProperty, "StartTime");
            var endTimeSpan = new Span();
            endTimeSpan.SetBinding(Span.TextProperty, "EndTme");
            hoursLabel.FormattedText = new FormattedString
            {
                Spans = { new Span { Text = "Hours " }, startTimeSpan, new Span { Text = " - " }, endTimeSpan }
            };
            hoursLabel.FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold");

            var hoursStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            hoursStack.Children.Add(timeIcon);
            hoursStack.Children.Add(hoursLabel);

            var onlineOrderLabel = new Label
            {
                Text = "(Online order till 30 min before closing time)",
                LineHeight = 0.5,
                TextColor = Color.Black,
                FontSize = 9,
                Margin = new Thickness(25, 0, 0, 0),
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            };

            var detailsStack = new StackLayout { HeightRequest = 160 };
            Grid.SetRow(detailsStack, 0);
            Grid.SetColumn(detailsStack, 1);
            detailsStack.Children.Add(nameLabel);
            detailsStack.Children.Add(descriptionLabel);
            detailsStack.Children.Add(descriptionLine);
            detailsStack.Children.Add(hoursStack);
            detailsStack.Children.Add(onlineOrderLabel);

            var headerGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = new GridLength(3, GridUnitType.Star) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(100) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };
            headerGrid.Children.Add(imageStack);
            headerGrid.Children.Add(detailsStack);

            var headerStack = new StackLayout();
            Grid.SetRow(headerStack, 0);
            Grid.SetColumn(headerStack, 0);
            headerStack.Children.Add(headerGrid);

            // Separator
            var separatorStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            Grid.SetRow(separatorStack, 1);
            separatorStack.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 });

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
            addonStack.Children.Add(new Label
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
            addonStack.Children.Add(new Label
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
            addonStack.Children.Add(new Label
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

            var lineStack = new StackLayout();
            Grid.SetRow(lineStack, 3);
            Grid.SetColumn(lineStack, 0);
            lineStack.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 });

            // Comments
            var commentsEntry = new Entry
            {
                Text = "",
                Placeholder = "ADD OWN COMMENTS",
                FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
                Margin = new Thickness(80, 0, 0, 0),
                PlaceholderColor = Color.Gray,
                TextColor = Color.Black
            };
            Grid.SetRow(commentsEntry, 4);
            Grid.SetColumn(commentsEntry, 0);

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
            AbsoluteLayout.SetLayoutBounds(arrowButton, new Rectangle(99, -12, 153, 28));

            var arrowLayout = new AbsoluteLayout();
            Grid.SetRow(arrowLayout, 5);
            arrowLayout.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 600 });
            arrowLayout.Children.Add(arrowButton);

            // Quantity
            var minusButton = new ImageButton
            {
                Source = ImageSource.FromFile("minus.png"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 0, 0, 0)
            };
            minusButton.Clicked += OnminusqtyClicked;
            Grid.SetRow(minusButton, 6);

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
                Source = ImageSource.FromFile("plus.png"),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(90, 0, 0, 0)
            };
            plusButton.Clicked += OnplusqtyClicked;
            Grid.SetRow(plusButton, 6);

            var dividerLayout = new FlexLayout { JustifyContent = FlexJustify.SpaceEvenly };
            dividerLayout.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1,
                Color = Color.Gray,
                VerticalOptions = LayoutOptions.Center
            });

            var dividerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(dividerStack, 6);
            dividerStack.Children.Add(dividerLayout);

            var menuVarianceLabel = new Label { IsVisible = false };
            menuVarianceLabel.SetBinding(Label.TextProperty, "MenuVariance");

            var customIdLabel = new Label { IsVisible = false };
            customIdLabel.SetBinding(Label.TextProperty, "customId");

            var addToCartButton = new Button
            {
                Text = "Add To Cart",
                TextColor = AccentColor,
                BackgroundColor = Color.Transparent,
                ImageSource = ImageSource.FromFile("Addtocart3.png"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            addToCartButton.Clicked += AddtoCart_Clicked;
            addToCartButton.SetBinding(Button.CommandParameterProperty, "MenuitemId");
            Grid.SetRow(addToCartButton, 6);

            // Card layout
            var cardGrid = new Grid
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
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) } }
            };
            cardGrid.Children.Add(headerStack);
            cardGrid.Children.Add(separatorStack);
            cardGrid.Children.Add(addonStack);
            cardGrid.Children.Add(lineStack);
            cardGrid.Children.Add(commentsEntry);
            cardGrid.Children.Add(arrowLayout);
            cardGrid.Children.Add(minusButton);
            cardGrid.Children.Add(quantityEntry);
            cardGrid.Children.Add(plusButton);
            cardGrid.Children.Add(dividerStack);
            cardGrid.Children.Add(menuVarianceLabel);
            cardGrid.Children.Add(customIdLabel);
            cardGrid.Children.Add(addToCartButton);

            var cardStack = new StackLayout();
            cardStack.Children.Add(cardGrid);

            var cardFrame = new Frame
            {
                HasShadow = true,
                BorderColor = Color.Gray,
                Margin = new Thickness(10, 0, 5, 30),
                Content = cardStack
            };

            var rootStack = new StackLayout();
            rootStack.Children.Add(cardFrame);

            var cell = new ViewCell { View = rootStack };

            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            RegisterName(nameScope, "StartTime", startTimeSpan);
            RegisterName(nameScope, "EndTme", endTimeSpan);
            RegisterName(nameScope, "addon", addonStack);
            RegisterName(nameScope, "Boxview1", lineStack);
            RegisterName(nameScope, "addcomments", commentsEntry);
            RegisterName(nameScope, "MenuVariance", menuVarianceLabel);
            RegisterName(nameScope, "customId", customIdLabel);

            return cell;
        }
    }
}
