/*
 * Builds, in code, the list cell for one checkout order line: a fixed four-column grid whose
 * labels and spans bind by path to the cell's BindingContext, so any item object exposing those
 * property names can fill it. BoundSpan supplies each bound span, and BoldFont and RegularFont
 * pick a platform-specific Cairo font reference for each styled label. LoadOrderItemCell assembles
 * the grid, wraps it in a StackLayout and returns it as a ViewCell typed as object.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.InputKit.Shared.Controls;

namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        /// <summary>
        /// Android resolves custom fonts as asset file plus '#' plus family name, iOS by family
        /// name alone; on any other platform this yields null, which leaves the label on its
        /// default font.
        /// </summary>
        private static string BoldFont =>
            Device.RuntimePlatform == Device.Android ? "Cairo-Bold.ttf#Cairo-Bold"
            : Device.RuntimePlatform == Device.iOS ? "Cairo-Bold"
            : null;

        private static string RegularFont =>
            Device.RuntimePlatform == Device.Android ? "Cairo-Regular.ttf#Cairo-Regular"
            : Device.RuntimePlatform == Device.iOS ? "Cairo-Regular"
            : null;

        /// <summary>
        /// Only the text is bound; the path resolves against the BindingContext the span inherits
        /// through its label, so no source is fixed here.
        /// </summary>
        private static Span BoundSpan(string path)
        {
            var span = new Span();
            span.SetBinding(Span.TextProperty, path);
            return span;
        }

        private static object LoadOrderItemCell()
        {
            var grid = new Grid();
            // Row 0 has a fixed 30-unit height for the headline values; row 1 sizes to its content
            // for the comments and special-item text.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Columns are fixed at 140, 70, 60 and 60 units, so each row is 330 units wide
            // whatever the screen width, and long text must truncate or wrap inside its column.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(140) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var itemName = new FormattedString();
            itemName.Spans.Add(BoundSpan("Itemname1"));
            // The literal space separates item and variance names and stays in place even when the
            // variance value is empty.
            itemName.Spans.Add(new Span { Text = " " });
            itemName.Spans.Add(BoundSpan("VarianceName1"));
            var itemNameLabel = new Label
            {
                FontSize = 17,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = itemName,
                FontFamily = BoldFont
            };
            Grid.SetRow(itemNameLabel, 0);
            Grid.SetColumn(itemNameLabel, 0);
            grid.Children.Add(itemNameLabel);

            var customizeSpan = BoundSpan("CustomizeName1");
            // Only the customization part is tinted orange-red, standing out from the slate-gray
            // comment span beside it.
            customizeSpan.TextColor = Color.FromHex("#EE562F");
            var comments = new FormattedString();
            comments.Spans.Add(BoundSpan("SplCmnts1"));
            comments.Spans.Add(new Span { Text = " " });
            comments.Spans.Add(customizeSpan);
            // Tail truncation keeps the comments to the 140-unit first column of the auto-height
            // row.
            var commentsLabel = new Label
            {
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.SlateGray,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = comments,
                FontFamily = RegularFont
            };
            Grid.SetRow(commentsLabel, 1);
            Grid.SetColumn(commentsLabel, 0);
            grid.Children.Add(commentsLabel);

            var specialItemLabel = new Label
            {
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.SlateGray,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = RegularFont
            };
            specialItemLabel.SetBinding(Label.TextProperty, "splItem");
            Grid.SetRow(specialItemLabel, 1);
            Grid.SetColumn(specialItemLabel, 1);
            // Spans columns 1 to 3, 70 + 60 + 60 = 190 units, so the special-item text word-wraps
            // beneath the quantity, price and delete button.
            Grid.SetColumnSpan(specialItemLabel, 3);
            grid.Children.Add(specialItemLabel);

            var quantity = new FormattedString();
            // The prefix yields text such as 'x 2' when Qty1 is 2.
            quantity.Spans.Add(new Span { Text = "x " });
            quantity.Spans.Add(BoundSpan("Qty1"));
            var quantityLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = quantity,
                FontFamily = BoldFont
            };
            Grid.SetRow(quantityLabel, 0);
            Grid.SetColumn(quantityLabel, 1);
            grid.Children.Add(quantityLabel);

            var price = new FormattedString();
            // The currency symbol is literal and price1 is shown as the bound value's text, with
            // no number formatting applied here.
            price.Spans.Add(new Span { Text = "$ " });
            price.Spans.Add(BoundSpan("price1"));
            var tableEightPrice = new Label
            {
                StyleId = "tableeightprice",
                TextColor = Color.Black,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = price,
                FontFamily = BoldFont
            };
            Grid.SetRow(tableEightPrice, 0);
            Grid.SetColumn(tableEightPrice, 2);
            grid.Children.Add(tableEightPrice);

            // Invisible holder of menuItemId; with no row or column set it sits at the default
            // cell 0,0.
            var menuItemIdLabel = new Label { IsVisible = false };
            menuItemIdLabel.SetBinding(Label.TextProperty, "menuItemId");
            grid.Children.Add(menuItemIdLabel);

            // Starts hidden and has no Command assigned here; its CommandParameter carries the
            // item's menuItemId to whatever command is attached later.
            var tableEightPriceDeleteGuest = new ImageButton
            {
                StyleId = "tablesevenpricedeleteguest",
                IsVisible = false,
                Source = ImageSource.FromFile("IconsTrash32.png"),
                BackgroundColor = Color.Transparent,
                ClassId = "BtnDel",
                AutomationId = "BtnDel",
                HeightRequest = 10,
                WidthRequest = 15
            };
            tableEightPriceDeleteGuest.SetBinding(ImageButton.CommandParameterProperty, "menuItemId");
            Grid.SetRow(tableEightPriceDeleteGuest, 0);
            Grid.SetColumn(tableEightPriceDeleteGuest, 3);
            grid.Children.Add(tableEightPriceDeleteGuest);

            var stack = new StackLayout();
            stack.Children.Add(grid);

            // The ViewCell is returned as object, so callers receive it without the cell type.
            return new ViewCell { View = stack };
        }
    }
}
