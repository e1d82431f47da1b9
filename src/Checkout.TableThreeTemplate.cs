/*
 * Builds the row template for a list of a guest's ordered items. Each row is a four-column,
 * two-row grid showing the item name with its variance, comments with customization, quantity,
 * price, a hidden menu item id and a hidden delete button. All of these are bound to properties of
 * the row's data item. The template gives each row its own name scope so the names registered
 * inside it stay local to that row.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Plugin.Connectivity;
using SQLite;
using Xamarin.Forms.Xaml;
using System.Threading;
using Plugin.InputKit.Shared.Controls;

namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        Task timertask;
        Task<bool> loadTask;
        CancellationTokenSource cts;
        CancellationToken ct;

        /// <summary>
        /// The factory lambda runs once for each row the list creates, so every row gets fresh
        /// views and a fresh name scope, and its bindings resolve against that row's
        /// BindingContext.
        /// </summary>
        DataTemplate CreateGuestItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();
                // With a scope per cell, the RegisterName calls below stay local to this cell; a
                // shared scope would see "tablethreeprice" registered again for the second row and
                // reject the duplicate name.
                Xamarin.Forms.Internals.INameScope scope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(cell, scope);

                var grid = new Grid();
                // Row 0 is fixed at 30 units for the main line, and row 1 sizes itself to fit the
                // comments and splItem text.
                grid.RowDefinitions.Add(new RowDefinition { Height = 30 });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The column widths add up to 330 units: 140 for the name, 70 for quantity, 60 for
                // price and 60 for the delete button.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 140 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 70 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });

                // item name and variance
                var itemName = new Label
                {
                    FontSize = 17,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
                };
                // The name and variance share one label, so Itemname1 "Latte" and VarianceName1
                // "Large" show as "Latte Large", with the literal space span between them.
                var itemNameText = new FormattedString();
                var itemNameSpan = new Span();
                itemNameSpan.SetBinding(Span.TextProperty, "Itemname1");
                itemNameText.Spans.Add(itemNameSpan);
                itemNameText.Spans.Add(new Span { Text = " " });
                var varianceSpan = new Span();
                varianceSpan.SetBinding(Span.TextProperty, "VarianceName1");
                itemNameText.Spans.Add(varianceSpan);
                itemName.FormattedText = itemNameText;
                grid.Children.Add(itemName, 0, 0);

                // special comments and customization
                var comments = new Label
                {
                    FontSize = 12,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.SlateGray,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = PlatformFont("Cairo-Regular.ttf#Cairo-Regular", "Cairo-Regular")
                };
                var commentsText = new FormattedString();
                var commentsSpan = new Span();
                commentsSpan.SetBinding(Span.TextProperty, "SplCmnts1");
                commentsText.Spans.Add(commentsSpan);
                commentsText.Spans.Add(new Span { Text = " " });
                // The color is set on this span alone, so only the customization text is orange
                // while the comment text stays slate gray.
                var customizeSpan = new Span { TextColor = Color.FromHex("#EE562F") };
                customizeSpan.SetBinding(Span.TextProperty, "CustomizeName1");
                commentsText.Spans.Add(customizeSpan);
                comments.FormattedText = commentsText;
                grid.Children.Add(comments, 0, 1);

                // splItem starts in row 1, column 1 and spans columns 1 to 3, so long text wraps
                // beneath the quantity, price and delete columns.
                var splItem = new Label
                {
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.SlateGray,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = PlatformFont("Cairo-Regular.ttf#Cairo-Regular", "Cairo-Regular")
                };
                splItem.SetBinding(Label.TextProperty, "splItem");
                grid.Children.Add(splItem, 1, 1);
                Grid.SetColumnSpan(splItem, 3);

                // quantity
                var qty = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
                };
                var qtyText = new FormattedString();
                // The fixed prefix span means a Qty1 of 2 reads "x 2".
                qtyText.Spans.Add(new Span { Text = "x " });
                var qtySpan = new Span();
                qtySpan.SetBinding(Span.TextProperty, "Qty1");
                qtyText.Spans.Add(qtySpan);
                qty.FormattedText = qtyText;
                grid.Children.Add(qty, 1, 0);

                // price
                var tablethreeprice = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
                };
                var priceText = new FormattedString();
                // The bound price1 value is shown as it arrives, with no formatting applied here,
                // so 4.5 reads "$ 4.5".
                priceText.Spans.Add(new Span { Text = "$ " });
                var priceSpan = new Span();
                priceSpan.SetBinding(Span.TextProperty, "price1");
                priceText.Spans.Add(priceSpan);
                tablethreeprice.FormattedText = priceText;
                grid.Children.Add(tablethreeprice, 2, 0);
                // Registering the label makes it findable by name within this cell's scope, and
                // StyleId is only filled in when nothing has set it already.
                scope.RegisterName("tablethreeprice", tablethreeprice);
                if (tablethreeprice.StyleId == null)
                    tablethreeprice.StyleId = "tablethreeprice";

                // The row and column are not given, so this invisible label goes into cell (0,0)
                // and holds menuItemId without showing it.
                var menuItemId = new Label { IsVisible = false };
                menuItemId.SetBinding(Label.TextProperty, "menuItemId");
                grid.Children.Add(menuItemId);

                // delete guest item
                var tablethreepricedeleteguest = new ImageButton
                {
                    IsVisible = false,
                    Source = "IconsTrash32.png",
                    BackgroundColor = Color.Transparent,
                    ClassId = "BtnDel",
                    AutomationId = "BtnDel",
                    HeightRequest = 10,
                    WidthRequest = 15
                };
                tablethreepricedeleteguest.SetBinding(ImageButton.CommandParameterProperty, "menuItemId");
                grid.Children.Add(tablethreepricedeleteguest, 3, 0);
                scope.RegisterName("tablethreepricedeleteguest", tablethreepricedeleteguest);
                if (tablethreepricedeleteguest.StyleId == null)
                    tablethreepricedeleteguest.StyleId = "tablethreepricedeleteguest";

                // The grid is wrapped in a StackLayout, and that layout becomes the cell's view.
                var stack = new StackLayout();
                stack.Children.Add(grid);
                cell.View = stack;
                return cell;
            });
        }
    }
}
