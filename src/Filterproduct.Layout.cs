using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Xml.Serialization;
using RalneLio.Model;
using Rg.Plugins.Popup.Services;
using SQLite;
using Plugin.InputKit.Shared.Controls;
using Plugin.InputKit.Shared.Utils;
using RalneLio.Controls;

namespace RalneLio
{
    public partial class Filterproduct : ItemsPage
    {
        private Span lblUserName;
        private Span lblcount;
        private Label Location;
        private StackLayout SearchSection;
        private RoundedEditor txtSearch;
        private Span CatName;
        private Dropdown drpTable;
        private Dropdown drpGuestno;
        private ImageButton imgGuestno;
        private ListView ProductsList1;
        private ListView ProductsList2;

        /// <summary>
        /// On platforms other than Android and iOS this returns null, which leaves the control's
        /// default font.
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
        /// Builds the page in code. The welcome and breadcrumb spans bind to the lblUserName and
        /// CatName properties of the BindingContext.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new StackLayout();

            // Welcome line
            lblUserName = new Span();
            lblUserName.SetBinding(Span.TextProperty, "lblUserName");
            var welcomeText = new FormattedString();
            welcomeText.Spans.Add(new Span { Text = "Welcome " });
            welcomeText.Spans.Add(lblUserName);
            var welcomeLabel = new Label
            {
                IsVisible = false,
                TextColor = Color.Black,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 10, 20, 0),
                FormattedText = welcomeText,
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            };
            var welcomeSection = new StackLayout { HeightRequest = 20 };
            welcomeSection.Children.Add(welcomeLabel);
            root.Children.Add(welcomeSection);

            // Header
            var headerGrid = new Grid();
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var backButton = new ImageButton
            {
                Source = "BackButton1.png",
                BackgroundColor = Color.Transparent,
                ClassId = "backclick",
                AutomationId = "backclick",
                HeightRequest = 25,
                WidthRequest = 25,
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            backButton.Clicked += Back_Click;
            Grid.SetColumn(backButton, 0);
            Grid.SetRow(backButton, 0);
            headerGrid.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "Filter Items",
                FontSize = 17,
                Margin = new Thickness(45, 0, 0, 0),
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            headerGrid.Children.Add(titleLabel);

            var wishlistButton = new ImageButton
            {
                Source = "Wishlist.png",
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 25,
                WidthRequest = 30
            };
            Grid.SetRow(wishlistButton, 0);
            Grid.SetColumn(wishlistButton, 1);
            headerGrid.Children.Add(wishlistButton);

            var cartButton = new ImageButton
            {
                Source = "Addtocart.png",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 30,
                WidthRequest = 35,
                Margin = new Thickness(0, 0, 30, 0)
            };
            cartButton.Clicked += Cart_Clicked;
            Grid.SetRow(cartButton, 0);
            Grid.SetColumn(cartButton, 2);
            headerGrid.Children.Add(cartButton);

            lblcount = new Span { Text = "" };
            var countText = new FormattedString();
            countText.Spans.Add(new Span { Text = "(" });
            countText.Spans.Add(lblcount);
            countText.Spans.Add(new Span { Text = ")" });
            var countLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = 16,
                Margin = new Thickness(5, -15, 0, 0),
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Center,
                FormattedText = countText,
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            Grid.SetRow(countLabel, 0);
            Grid.SetColumn(countLabel, 2);
            headerGrid.Children.Add(countLabel);

            Location = new Label
            {
                Text = "",
                IsVisible = false,
                FontSize = 10,
                Margin = new Thickness(60, 2, 0, 0),
                FontFamily = PlatformFont("Cairo-Regular.ttf#Cairo-Regular", "Cairo-Regular")
            };
            Grid.SetRow(Location, 1);
            headerGrid.Children.Add(Location);

            var headerSection = new StackLayout
            {
                HeightRequest = 100,
                Margin = new Thickness(5, 20, 0, 0)
            };
            headerSection.Children.Add(headerGrid);
            root.Children.Add(headerSection);

            // Search
            SearchSection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 50,
                Margin = new Thickness(15, 0, 0, 5)
            };
            var searchGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            searchGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            txtSearch = new RoundedEditor
            {
                FontFamily = "Cairo-Regular.ttf#Cairo-Regular",
                PlaceholderColor = Color.Gray,
                Margin = new Thickness(25, 0, 0, 0),
                FontSize = 14,
                Placeholder = "    Search..."
            };
            Grid.SetRow(txtSearch, 0);
            Grid.SetColumn(txtSearch, 0);
            searchGrid.Children.Add(txtSearch);

            var searchButton = new ImageButton
            {
                Source = "SearchIcon.png",
                BackgroundColor = Color.Transparent,
                CornerRadius = 5,
                HeightRequest = 10
            };
            searchButton.Clicked += Search_clicked;
            Grid.SetRow(searchButton, 0);
            Grid.SetColumn(searchButton, 1);
            searchGrid.Children.Add(searchButton);

            SearchSection.Children.Add(searchGrid);
            root.Children.Add(SearchSection);

            root.Children.Add(new BoxView
            {
                BackgroundColor = Color.LightGray,
                HeightRequest = 2,
                WidthRequest = 300,
                Margin = new Thickness(0, 10, 0, 0)
            });

            // Breadcrumb
            CatName = new Span();
            CatName.SetBinding(Span.TextProperty, "CatName");
            var breadcrumbText = new FormattedString();
            breadcrumbText.Spans.Add(new Span { Text = "Home" });
            breadcrumbText.Spans.Add(new Span { Text = " / " });
            breadcrumbText.Spans.Add(CatName);
            var breadcrumbLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = 18,
                Margin = new Thickness(22, 5, 0, 0),
                FormattedText = breadcrumbText,
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            };
            var breadcrumbSection = new StackLayout();
            breadcrumbSection.Children.Add(breadcrumbLabel);
            root.Children.Add(breadcrumbSection);

            // Table and guests
            var tableRow = new StackLayout { Orientation = StackOrientation.Horizontal };

            tableRow.Children.Add(new Label
            {
                TextColor = Color.SlateGray,
                Text = "Table No :",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 135,
                FontSize = 15,
                Margin = new Thickness(10, 10, 0, 0),
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            });

            drpTable = new Dropdown
            {
                TitleColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                FontFamily = "Cairo-SemiBold.ttf#Cairo-SemiBold",
                TextColor = Color.Black,
                Placeholder = "Select Table",
                PlaceholderColor = Color.Black,
                ArrowImage = "dropdown2.png",
                Margin = new Thickness(5, 10, 0, 0),
                WidthRequest = 150
            };
            drpTable.SelectedItemChanged += drpTable_SelectedItemChanged;
            tableRow.Children.Add(drpTable);

            tableRow.Children.Add(new Label
            {
                TextColor = Color.SlateGray,
                IsVisible = false,
                Text = "Guest No : ",
                WidthRequest = 135,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 15,
                Margin = new Thickness(10, 10, 0, 0),
                FontFamily = PlatformFont("Cairo-SemiBold.ttf#Cairo-SemiBold", "Cairo-SemiBold")
            });

            drpGuestno = new Dropdown
            {
                WidthRequest = 150,
                Placeholder = "Select Guest no",
                TitleColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                FontFamily = "Cairo-SemiBold.ttf#Cairo-SemiBold",
                TextColor = Color.Black,
                PlaceholderColor = Color.Black,
                ArrowImage = "dropdown2.png",
                Margin = new Thickness(5, 10, 0, 0)
            };
            drpGuestno.SelectedItemChanged += drpGuestno_SelectedItemChanged;
            tableRow.Children.Add(drpGuestno);

            imgGuestno = new ImageButton
            {
                IsVisible = false,
                Source = "dropdown2.png",
                Margin = new Thickness(30, 10, 0, 0)
            };
            tableRow.Children.Add(imgGuestno);

            root.Children.Add(new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = tableRow
            });

            // Product lists
            ProductsList1 = new ListView
            {
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(LoadProductsList1Template)
            };
            var firstListSection = new StackLayout();
            firstListSection.Children.Add(ProductsList1);

            ProductsList2 = new ListView
            {
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(LoadProductsList2Template)
            };
            var secondListSection = new StackLayout();
            secondListSection.Children.Add(ProductsList2);

            var listsContainer = new StackLayout();
            listsContainer.Children.Add(firstListSection);
            listsContainer.Children.Add(secondListSection);

            root.Children.Add(new ScrollView { Content = listsContainer });

            Content = root;
        }

        // the product lists' templates: the card of CreateProductCell
        private object LoadProductsList1Template()
        {
            // Both product lists use the same card from CreateProductCell.
            return CreateProductCell();
        }

        private object LoadProductsList2Template()
        {
            return CreateProductCell();
        }
    }
}
