/*
 * Builds the row template the checkout page uses for each ordered item. Every row is a grid of two
 * rows and four columns whose labels bind to properties of the item bound to that row. The first
 * row shows the name with its variance, the quantity, the price and a hidden delete button, and
 * the second row shows comments, customizations and the special item. The grid sits in a
 * StackLayout that becomes the ViewCell's view.
 */
using System;
using System.Timers;

using Xamarin.Forms;

namespace RalneLio
{
    public partial class Checkout : ContentPage
    {

        // row template of an ordered item
        private static DataTemplate CreateOrderItemTemplate()
        {
            // The factory lambda runs for each cell the list creates, so every row gets its own
            // controls, and each binding resolves against that row's BindingContext.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // The top row is fixed at 30 high, while the Auto second row grows to fit the
                // wrapped special-item text.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The columns are fixed at 140, 70, 60 and 60, which gives the row a total width
                // of 290.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(140) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

                // item name and variance
                var itemName = new FormattedString();
                // Item name, a literal space and the variance name are combined into one label, so
                // an item bound with a name and a variance shows both on a single line.
                var itemNameSpan = new Span();
                itemNameSpan.SetBinding(Span.TextProperty, "Itemname1");
                itemName.Spans.Add(itemNameSpan);
                itemName.Spans.Add(new Span { Text = " " });
                var varianceSpan = new Span();
                varianceSpan.SetBinding(Span.TextProperty, "VarianceName1");
                itemName.Spans.Add(varianceSpan);
                var itemLabel = new Label
                {
                    FontSize = 17,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.Start,
                    FormattedText = itemName,
                    FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
                };
                Grid.SetRow(itemLabel, 0);
                Grid.SetColumn(itemLabel, 0);
                grid.Children.Add(itemLabel);

                // special comments and customizations
                var comments = new FormattedString();
                var commentsSpan = new Span();
                commentsSpan.SetBinding(Span.TextProperty, "SplCmnts1");
                comments.Spans.Add(commentsSpan);
                comments.Spans.Add(new Span { Text = " " });
                // The customization text gets its own RGB color so it stands apart from the
                // slate-gray comment text before it.
                var customizeSpan = new Span { TextColor = Color.FromRgb(0xEE, 0x56, 0x2F) };
                customizeSpan.SetBinding(Span.TextProperty, "CustomizeName1");
                comments.Spans.Add(customizeSpan);
                // TailTruncation keeps the comments on one line inside the 140-wide first column
                // and cuts off overflow with an ellipsis.
                var commentsLabel = new Label
                {
                    FontSize = 12,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.SlateGray,
                    HorizontalOptions = LayoutOptions.Start,
                    FormattedText = comments,
                    FontFamily = PlatformFont("Cairo-Regular.ttf#Cairo-Regular", "Cairo-Regular")
                };
                Grid.SetRow(commentsLabel, 1);
                Grid.SetColumn(commentsLabel, 0);
                grid.Children.Add(commentsLabel);

                // special item
                var specialLabel = new Label
                {
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.SlateGray,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = PlatformFont("Cairo-Regular.ttf#Cairo-Regular", "Cairo-Regular")
                };
                // The special item shares the second row with the comments but spans columns 1 to
                // 3 (70+60+60 = 190 wide), and its word wrapping can make that Auto row taller.
                specialLabel.SetBinding(Label.TextProperty, "splItem");
                Grid.SetRow(specialLabel, 1);
                Grid.SetColumn(specialLabel, 1);
                Grid.SetColumnSpan(specialLabel, 3);
                grid.Children.Add(specialLabel);

                // quantity
                var quantity = new FormattedString();
                // The fixed "x " prefix is followed by the bound quantity, so a Qty1 of 2 renders
                // as "x 2".
                quantity.Spans.Add(new Span { Text = "x " });
                var quantitySpan = new Span();
                quantitySpan.SetBinding(Span.TextProperty, "Qty1");
                quantity.Spans.Add(quantitySpan);
                var quantityLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    FormattedText = quantity,
                    FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
                };
                Grid.SetRow(quantityLabel, 0);
                Grid.SetColumn(quantityLabel, 1);
                grid.Children.Add(quantityLabel);

                // price
                var price = new FormattedString();
                // The fixed "$ " prefix is followed by the bound price text, so a price1 of 4.50
                // renders as "$ 4.50".
                price.Spans.Add(new Span { Text = "$ " });
                var priceSpan = new Span();
                priceSpan.SetBinding(Span.TextProperty, "price1");
                price.Spans.Add(priceSpan);
                var priceLabel = new Label
                {
                    StyleId = "tablesevenprice",
                    TextColor = Color.Black,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    FormattedText = price,
                    FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
                };
                Grid.SetRow(priceLabel, 0);
                Grid.SetColumn(priceLabel, 2);
                grid.Children.Add(priceLabel);

                // hidden item id
                var idLabel = new Label { IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "menuItemId");
                grid.Children.Add(idLabel);

                // delete button
                var deleteButton = new ImageButton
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
                // The command parameter carries the row's menuItemId, so a command attached to the
                // button receives that item's id; the button starts hidden in the last column of
                // the first row.
                deleteButton.SetBinding(ImageButton.CommandParameterProperty, "menuItemId");
                Grid.SetRow(deleteButton, 0);
                Grid.SetColumn(deleteButton, 3);
                grid.Children.Add(deleteButton);

                // The grid is wrapped in a StackLayout, and that layout rather than the grid
                // becomes the cell's view.
                var stack = new StackLayout();
                stack.Children.Add(grid);

                return new ViewCell { View = stack };
            });
        }
    }
}
