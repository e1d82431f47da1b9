/*
 * Builds one row template for the checkout order list: a ViewCell holding a grid that shows item
 * name and variance, special comments with a customization note, a special-item line, quantity,
 * price, a hidden menu item id and a hidden delete button. All displayed text comes from bindings
 * by property name, so the row's binding context must expose Itemname1, VarianceName1, SplCmnts1,
 * CustomizeName1, splItem, Qty1, price1 and menuItemId. Fonts come from PlatformFont, which is
 * given two names for each font.
 */
using Plugin.InputKit.Shared.Controls;
using System;
using Xamarin.Forms;
using RalneLio.Controls;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace RalneLio
{	
	public partial class Checkout : ContentPage
	{
        /// <summary>
        /// Each call builds a new cell tree, so no control is shared between rows.
        /// </summary>
        private static ViewCell CreateOrderItemCell()
        {
            // Two rows (a fixed 30 for the headline, Auto for details) and four fixed columns
            // totalling 330: name 140, quantity 70, price 60, delete 60.
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 140 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 70 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });

            var itemText = new FormattedString();
            itemText.Spans.Add(BoundSpan("Itemname1"));
            itemText.Spans.Add(new Span { Text = " " });
            itemText.Spans.Add(BoundSpan("VarianceName1"));
            var itemLabel = new Label
            {
                FontSize = 17,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = itemText,
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            Grid.SetRow(itemLabel, 0);
            Grid.SetColumn(itemLabel, 0);
            grid.Children.Add(itemLabel);

            // The customization span gets its own red-orange colour, which overrides the slate
            // gray of the label it sits in.
            var customizeSpan = BoundSpan("CustomizeName1");
            customizeSpan.TextColor = Color.FromRgb(238, 86, 47);
            var commentsText = new FormattedString();
            commentsText.Spans.Add(BoundSpan("SplCmnts1"));
            commentsText.Spans.Add(new Span { Text = " " });
            commentsText.Spans.Add(customizeSpan);
            // TailTruncation keeps the comment text on one line inside the 140-wide name column.
            var commentsLabel = new Label
            {
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.SlateGray,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = commentsText,
                FontFamily = PlatformFont("Cairo-Regular.ttf#Cairo-Regular", "Cairo-Regular")
            };
            Grid.SetRow(commentsLabel, 1);
            Grid.SetColumn(commentsLabel, 0);
            grid.Children.Add(commentsLabel);

            // This label has no fixed text; its Text is bound to splItem below.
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
            // Spanning columns 1 to 3 gives the special-item text 190 units in the detail row, and
            // WordWrap lets it grow taller, which the Auto row height follows.
            Grid.SetColumnSpan(specialItemLabel, 3);
            grid.Children.Add(specialItemLabel);

            var qtyText = new FormattedString();
            // The literal prefix comes before the bound value, so a Qty1 of 2 shows as "x 2".
            qtyText.Spans.Add(new Span { Text = "x " });
            qtyText.Spans.Add(BoundSpan("Qty1"));
            var qtyLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = qtyText,
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            Grid.SetRow(qtyLabel, 0);
            Grid.SetColumn(qtyLabel, 1);
            grid.Children.Add(qtyLabel);

            var priceText = new FormattedString();
            // The "$ " prefix sits in front of the bound price1 text, so "12.50" shows as "$
            // 12.50".
            priceText.Spans.Add(new Span { Text = "$ " });
            priceText.Spans.Add(BoundSpan("price1"));
            var priceLabel = new Label
            {
                StyleId = "tablefourprice",
                TextColor = Color.Black,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = priceText,
                FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
            };
            Grid.SetRow(priceLabel, 0);
            Grid.SetColumn(priceLabel, 2);
            grid.Children.Add(priceLabel);

            // No row or column is set, so the hidden label defaults to row 0, column 0; being
            // invisible it holds the menuItemId in the cell without being drawn.
            var menuItemIdLabel = new Label { IsVisible = false };
            menuItemIdLabel.SetBinding(Label.TextProperty, "menuItemId");
            grid.Children.Add(menuItemIdLabel);

            // The button starts hidden and has no Command assigned here; only its CommandParameter
            // is bound, so any command attached to it gets this row's menuItemId.
            var deleteButton = new ImageButton
            {
                StyleId = "tablefourpricedeleteguest",
                IsVisible = false,
                Source = "IconsTrash32.png",
                BackgroundColor = Color.Transparent,
                ClassId = "BtnDel",
                AutomationId = "BtnDel",
                HeightRequest = 10,
                WidthRequest = 15
            };
            deleteButton.SetBinding(ImageButton.CommandParameterProperty, "menuItemId");
            Grid.SetRow(deleteButton, 0);
            Grid.SetColumn(deleteButton, 3);
            grid.Children.Add(deleteButton);

            // The grid is wrapped in a StackLayout, which becomes the ViewCell's View.
            var stack = new StackLayout();
            stack.Children.Add(grid);
            return new ViewCell { View = stack };
        }
    }
}
