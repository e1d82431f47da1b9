/*
 * Builds the order details page in code instead of XAML. It creates a header with a back button, a
 * details grid, an order list with a Checkout button, summary rows for discount, tax, tip and
 * total, and a hidden second order section. The stored label and span fields get their text
 * through bindings by property name on the inherited binding context. The static helpers keep each
 * view's setup short, and all of them return the view they build or change.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    public partial class ModifyOrder : ContentPage
    {
        /// <summary>
        /// These fields are null until InitializeComponent has run and assigned them.
        /// </summary>
        private Label OrderNo;
        private Label TableNum;
        private Label Orderdate;
        private Label Status;
        private ListView Orders;
        private Button btnCheckout;
        private Span DiscAmt;
        private Span TaxAmt;
        private Span TipsAmt;
        private Span AmountPaid;
        private Label OrderNo1;
        private ListView Orders1;
        private Span DiscAmt1;
        private Span TaxAmt1;
        private Span TipsAmt1;
        private Span AmountPaid1;

        /// <summary>
        /// At takes row before column, so At(OrderNo, 0, 1) puts the value in row 0 beside its
        /// caption in column 0.
        /// </summary>
        private void InitializeComponent()
        {
            var accent = Color.FromRgb(238, 86, 47);
            var infoMargin = new Thickness(10, 0, 0, 0);

            var headerGrid = new Grid();
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            var backButton = new ImageButton
            {
                Source = "BackButton1.png",
                BackgroundColor = Color.Transparent,
                HeightRequest = 25,
                WidthRequest = 25,
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            backButton.Clicked += bckbtn_clicked;
            Grid.SetColumn(backButton, 0);
            headerGrid.Children.Add(backButton);
            headerGrid.Children.Add(At(new Label
            {
                Text = "Order Details",
                FontSize = 23,
                Margin = new Thickness(45, 5, 0, 0),
                FontFamily = PlatformFont("Cairo-Bold")
            }, 0, 0));
            var header = new StackLayout { HeightRequest = 120, Margin = new Thickness(5, 20, 1, 0) };
            header.Children.Add(headerGrid);

            var detailsGrid = new Grid();
            for (int row = 0; row < 5; row++)
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            OrderNo = BoundLabel("OrderNo", infoMargin);
            TableNum = BoundLabel("TableNum", infoMargin);
            Orderdate = BoundLabel("Orderdate", infoMargin);
            Status = BoundLabel("Status", infoMargin);
            detailsGrid.Children.Add(At(CaptionLabel("Order ID", infoMargin), 0, 0));
            detailsGrid.Children.Add(At(OrderNo, 0, 1));
            detailsGrid.Children.Add(At(CaptionLabel("Table Number", infoMargin), 1, 0));
            detailsGrid.Children.Add(At(TableNum, 1, 1));
            detailsGrid.Children.Add(At(CaptionLabel("Date and Time", infoMargin), 2, 0));
            detailsGrid.Children.Add(At(Orderdate, 2, 1));
            detailsGrid.Children.Add(At(CaptionLabel("Order Status", infoMargin), 3, 0));
            detailsGrid.Children.Add(At(Status, 3, 1));
            detailsGrid.Children.Add(At(Hidden(CaptionLabel("Payment Status", new Thickness())), 4, 0));
            detailsGrid.Children.Add(At(Hidden(CaptionLabel("Pay Online", new Thickness())), 4, 1));
            var details = new StackLayout();
            details.Children.Add(detailsGrid);

            var body = new StackLayout();
            body.Children.Add(details);
            body.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, Margin = new Thickness(0, 13, 0, 0) });

            var orderSection = new StackLayout();
            Orders = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                HeightRequest = 200,
                ItemTemplate = new DataTemplate(new OrdersItemTemplate { root = this }.LoadDataTemplate)
            };
            orderSection.Children.Add(Orders);
            btnCheckout = new Button
            {
                Text = "Checkout",
                FontSize = 21,
                TextColor = Color.White,
                HeightRequest = 55,
                CornerRadius = 25,
                BackgroundColor = accent,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = PlatformFont("Cairo-Bold")
            };
            btnCheckout.Clicked += btnCheckout_Clicked;
            Grid.SetColumn(btnCheckout, 3);
            orderSection.Children.Add(btnCheckout);
            orderSection.Children.Add(new BoxView { IsVisible = false, BackgroundColor = Color.LightGray, HeightRequest = 1 });

            DiscAmt = new Span();
            var discountSection = new StackLayout { IsVisible = false, Margin = new Thickness(0, 10, 0, 10) };
            discountSection.Children.Add(SummaryGrid("Discount", Color.Black, new Thickness(), DiscAmt, "DiscAmt", Color.Black, 16, new Thickness(40, 0, 0, 0)));
            orderSection.Children.Add(discountSection);
            orderSection.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300, IsVisible = false });

            TaxAmt = new Span();
            var taxSection = new StackLayout { Margin = new Thickness(0, 10, 0, 10), IsVisible = false };
            taxSection.Children.Add(SummaryGrid("Tax", Color.Black, new Thickness(), TaxAmt, "TaxAmt", Color.Black, 16, new Thickness(42, 0, 0, 0)));
            orderSection.Children.Add(taxSection);
            orderSection.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, IsVisible = false });

            TipsAmt = new Span();
            var tipSection = new StackLayout { Margin = new Thickness(0, 10, 0, 0), IsVisible = false };
            tipSection.Children.Add(SummaryGrid("Tip Amount", accent, new Thickness(), TipsAmt, "TipsAmt", accent, 16, new Thickness(42, 0, 0, 0)));
            orderSection.Children.Add(tipSection);

            AmountPaid = new Span();
            var totalSection = new StackLayout { IsVisible = false };
            totalSection.Children.Add(SummaryGrid("Total Due", Color.Black, new Thickness(0, 15, 0, 10), AmountPaid, "AmountPaid", Color.LightGreen, 18, new Thickness(42, 15, 0, 10)));
            orderSection.Children.Add(totalSection);
            body.Children.Add(orderSection);

            var secondOrderGrid = new Grid();
            secondOrderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            secondOrderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            secondOrderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            OrderNo1 = BoundLabel("OrderNo1", new Thickness());
            secondOrderGrid.Children.Add(At(CaptionLabel("Order ID", new Thickness()), 0, 0));
            secondOrderGrid.Children.Add(At(OrderNo1, 0, 1));
            var secondOrderHeader = new StackLayout { IsVisible = false };
            secondOrderHeader.Children.Add(secondOrderGrid);
            body.Children.Add(secondOrderHeader);
            body.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, Margin = new Thickness(0, 13, 0, 0), IsVisible = false });

            var secondOrderSection = new StackLayout { IsVisible = false };
            Orders1 = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                HeightRequest = 80,
                ItemTemplate = new DataTemplate(new Orders1ItemTemplate { root = this }.LoadDataTemplate)
            };
            secondOrderSection.Children.Add(Orders1);
            secondOrderSection.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1 });

            DiscAmt1 = new Span();
            var discountSection1 = new StackLayout { Margin = new Thickness(0, 10, 0, 10) };
            discountSection1.Children.Add(SummaryGrid("Discount", Color.Black, new Thickness(), DiscAmt1, "DiscAmt1", Color.Black, 16, new Thickness(40, 0, 0, 0)));
            secondOrderSection.Children.Add(discountSection1);
            secondOrderSection.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1, WidthRequest = 300 });

            TaxAmt1 = new Span();
            var taxSection1 = new StackLayout { Margin = new Thickness(0, 10, 0, 10) };
            taxSection1.Children.Add(SummaryGrid("Tax", Color.Black, new Thickness(), TaxAmt1, "TaxAmt1", Color.Black, 16, new Thickness(42, 0, 0, 0)));
            secondOrderSection.Children.Add(taxSection1);
            secondOrderSection.Children.Add(new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 1 });

            TipsAmt1 = new Span();
            var tipSection1 = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
            tipSection1.Children.Add(SummaryGrid("Tip Amount", accent, new Thickness(), TipsAmt1, "TipsAmt1", accent, 16, new Thickness(42, 0, 0, 0)));
            secondOrderSection.Children.Add(tipSection1);

            AmountPaid1 = new Span();
            var totalSection1 = new StackLayout();
            totalSection1.Children.Add(SummaryGrid("Total Due", Color.Black, new Thickness(0, 15, 0, 10), AmountPaid1, "AmountPaid1", Color.LightGreen, 18, new Thickness(42, 15, 0, 10)));
            secondOrderSection.Children.Add(totalSection1);

            secondOrderSection.Children.Add(new Button
            {
                Text = "Payable Amount : 74",
                FontSize = 21,
                TextColor = Color.White,
                HeightRequest = 55,
                CornerRadius = 25,
                BackgroundColor = accent,
                WidthRequest = 60,
                Margin = new Thickness(60, 35, 60, 10),
                FontFamily = PlatformFont("Cairo-Bold")
            });
            body.Children.Add(secondOrderSection);

            var scroll = new ScrollView { Content = body };
            var root = new StackLayout();
            root.Children.Add(header);
            root.Children.Add(scroll);
            Content = root;
        }

        static string PlatformFont(string name)
        {
            // The return converts implicitly to string for the running platform. Android gets
            // "Cairo-Bold.ttf#Cairo-Bold", which names the font file and the family.
            var font = new OnPlatform<string>();
            font.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = name + ".ttf#" + name });
            font.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = name });
            return font;
        }

        /// <summary>
        /// Returns the same view, so grid placement can be written inside Children.Add.
        /// </summary>
        static T At<T>(T view, int row, int column) where T : View
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            return view;
        }

        static T Hidden<T>(T view) where T : View
        {
            view.IsVisible = false;
            return view;
        }

        static Label CaptionLabel(string text, Thickness margin)
        {
            return new Label { Text = text, Margin = margin, FontFamily = PlatformFont("Cairo-Regular") };
        }

        static Label BoundLabel(string path, Thickness margin)
        {
            var label = new Label { Margin = margin, FontFamily = PlatformFont("Cairo-Regular") };
            // The text follows the property named by path, such as "Status".
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        static Grid SummaryGrid(string caption, Color captionColor, Thickness captionMargin, Span amount, string path, Color amountColor, double amountSize, Thickness amountMargin)
        {
            // The binding goes on the caller's span, so the stored field shows the live value
            // after a fixed "$ " span; a DiscAmt of 5 reads "$ 5".
            amount.SetBinding(Span.TextProperty, path);
            var text = new FormattedString();
            text.Spans.Add(new Span { Text = "$ " });
            text.Spans.Add(amount);

            var grid = new Grid();
            grid.Children.Add(At(new Label
            {
                Text = caption,
                TextColor = captionColor,
                FontSize = 17,
                HorizontalOptions = LayoutOptions.Start,
                Margin = captionMargin,
                FontFamily = PlatformFont("Cairo-Bold")
            }, 0, 0));
            grid.Children.Add(At(new Label
            {
                FormattedText = text,
                TextColor = amountColor,
                FontSize = amountSize,
                HorizontalOptions = LayoutOptions.Start,
                Margin = amountMargin,
                FontFamily = PlatformFont("Cairo-Bold")
            }, 0, 1));
            return grid;
        }
    }
}
