/*
 * Builds, in code, the list cell template for one line item on the checkout page. A two-row grid
 * shows the item name with its variance, the quantity, the price and a hidden delete button on the
 * top row, with comments, customization and a special item label below. Every visible text comes
 * from bindings to the cell's data item. PlatformFont picks a per-platform font name, and
 * BuildFormattedText joins two bound spans around plain text. The finished cell gets its own name
 * scope so its price label and delete button can be looked up by name.
 */
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using RalneLio;
using Rg.Plugins.Popup.Services;

namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        /// <summary>
        /// Returns the Android name on Android and the iOS name on iOS. On any other platform it
        /// returns null, which leaves the label on its default font.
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
        /// Span order is kept: first, then a plain middle span, then last. For example, "Burger"
        /// and "Large" joined by " " read "Burger Large".
        /// </summary>
        private static FormattedString BuildFormattedText(Span first, string middle, Span last)
        {
            var formatted = new FormattedString();
            formatted.Spans.Add(first);
            formatted.Spans.Add(new Span { Text = middle });
            formatted.Spans.Add(last);
            return formatted;
        }

        private ViewCell CreateTableTwoGuestCell()
        {
            var grid = new Grid();
            // Row 0 is a fixed 30 units high, while row 1 grows to fit its text. The four columns
            // add up to 140 + 70 + 60 + 60 = 330 units.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(140) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var itemNameSpan = new Span();
            // Every binding path here is resolved against the BindingContext that the list gives
            // each cell, so the names must match that item's properties.
            itemNameSpan.SetBinding(Span.TextProperty, "Itemname1");
            var varianceSpan = new Span();
            varianceSpan.SetBinding(Span.TextProperty, "VarianceName1");
            var itemNameLabel = new Label
            {
                FontSize = 17,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = BuildFormattedText(itemNameSpan, " ", varianceSpan),
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            Grid.SetRow(itemNameLabel, 0);
            Grid.SetColumn(itemNameLabel, 0);
            grid.Children.Add(itemNameLabel);

            var commentsSpan = new Span();
            commentsSpan.SetBinding(Span.TextProperty, "SplCmnts1");
            // The customization text is orange-red so it stands apart from the gray comment text
            // in the same label.
            var customizeSpan = new Span { TextColor = Color.FromRgb(238, 86, 47) };
            customizeSpan.SetBinding(Span.TextProperty, "CustomizeName1");
            // Tail truncation cuts long comments with an ellipsis inside the 140-unit first column
            // instead of wrapping them.
            var commentsLabel = new Label
            {
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.SlateGray,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = BuildFormattedText(commentsSpan, " ", customizeSpan),
                FontFamily = PlatformFont("Cairo-Regular.ttf#Cairo-Regular", "Cairo-Regular")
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
                FontFamily = PlatformFont("Cairo-Regular.ttf#Cairo-Regular", "Cairo-Regular")
            };
            specialItemLabel.SetBinding(Label.TextProperty, "splItem");
            Grid.SetRow(specialItemLabel, 1);
            Grid.SetColumn(specialItemLabel, 1);
            // Spanning columns 1 to 3 gives the special item text 70 + 60 + 60 = 190 units under
            // the quantity, price and delete cells.
            Grid.SetColumnSpan(specialItemLabel, 3);
            grid.Children.Add(specialItemLabel);

            var quantityFormatted = new FormattedString();
            // A literal "x " is put in front of the bound quantity, so a Qty1 of 3 shows "x 3".
            quantityFormatted.Spans.Add(new Span { Text = "x " });
            var quantitySpan = new Span();
            quantitySpan.SetBinding(Span.TextProperty, "Qty1");
            quantityFormatted.Spans.Add(quantitySpan);
            var quantityLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = quantityFormatted,
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            Grid.SetRow(quantityLabel, 0);
            Grid.SetColumn(quantityLabel, 1);
            grid.Children.Add(quantityLabel);

            var priceFormatted = new FormattedString();
            // A literal "$ " is put in front of the bound price, so a price1 of "12.50" shows "$
            // 12.50".
            priceFormatted.Spans.Add(new Span { Text = "$ " });
            var priceSpan = new Span();
            priceSpan.SetBinding(Span.TextProperty, "price1");
            priceFormatted.Spans.Add(priceSpan);
            var tabletwoprice = new Label
            {
                StyleId = "tabletwoprice",
                TextColor = Color.Black,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = priceFormatted,
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            Grid.SetRow(tabletwoprice, 0);
            Grid.SetColumn(tabletwoprice, 2);
            grid.Children.Add(tabletwoprice);

            // This label is never shown but keeps menuItemId in the cell's view tree. With no row
            // or column set, it sits at row 0, column 0.
            var menuItemIdLabel = new Label { IsVisible = false };
            menuItemIdLabel.SetBinding(Label.TextProperty, "menuItemId");
            grid.Children.Add(menuItemIdLabel);

            // The button starts hidden, so it takes no taps until its IsVisible is set to true.
            var tabletwodeleteguest = new ImageButton
            {
                StyleId = "tabletwodeleteguest",
                IsVisible = false,
                Source = "IconsTrash32.png",
                BackgroundColor = Color.Transparent,
                ClassId = "BtnDel",
                AutomationId = "BtnDel",
                HeightRequest = 10,
                WidthRequest = 15
            };
            // Every cell shares one handler. The bound CommandParameter carries that row's
            // menuItemId, so the handler can tell which item was tapped.
            tabletwodeleteguest.Clicked += tabletwodeleteguest_Clicked;
            tabletwodeleteguest.SetBinding(ImageButton.CommandParameterProperty, "menuItemId");
            Grid.SetRow(tabletwodeleteguest, 0);
            Grid.SetColumn(tabletwodeleteguest, 3);
            grid.Children.Add(tabletwodeleteguest);

            var stack = new StackLayout();
            stack.Children.Add(grid);

            var cell = new ViewCell { View = stack };
            var nameScope = new NameScope();
            // Each cell gets a fresh NameScope, so the same two names can be registered in every
            // row without clashing, and a by-name lookup within a cell finds that row's controls.
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("tabletwoprice", tabletwoprice);
            ((INameScope)nameScope).RegisterName("tabletwodeleteguest", tabletwodeleteguest);
            return cell;
        }
    }
}
