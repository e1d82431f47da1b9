/*
 * Builds, in code, a cell for order rows: a ViewCell whose one-row grid holds three labels bound
 * to the Itemname, Qty and Itemprice properties of the cell's binding context. The nested
 * template's LoadDataTemplate passes the work to the page through its root field. Each cell gets
 * its own name scope, and its font is picked per platform.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace RalneLio {
    public partial class ModifyOrder : ContentPage {
        private sealed partial class Orders1ItemTemplate {
            /// <summary>
            /// Must be set before LoadDataTemplate is called, or that call throws a
            /// NullReferenceException.
            /// </summary>
            internal ModifyOrder root;

            /// <summary>
            /// Each call builds a new cell, so no two rows share controls.
            /// </summary>
            internal object LoadDataTemplate() {
                return root.CreateOrderItemCell();
            }
        }

        private object CreateOrderItemCell() {
            var cell = new ViewCell();
            var grid = new Grid();
            INameScope nameScope = new NameScope();
            // Gives each cell its own scope, so the same three names can be registered again in
            // every cell without clashing.
            NameScope.SetNameScope(cell, nameScope);

            // The fixed sizes give one row 30 units high and columns of 170, 70 and 60 units, for
            // 300 in all.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(170) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var itemName = new Label {
                StyleId = "Itemname",
                FontSize = 17,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = BoldFontFamily()
            };
            nameScope.RegisterName("Itemname", itemName);
            itemName.SetBinding(Label.TextProperty, "Itemname");
            // Grid.Children.Add takes the column first, then the row, so the name goes in column
            // 0.
            grid.Children.Add(itemName, 0, 0);

            var qtySpan = new Span { StyleId = "Qty" };
            nameScope.RegisterName("Qty", qtySpan);
            qtySpan.SetBinding(Span.TextProperty, "Qty");
            var qtyText = new FormattedString();
            // The empty leading span means the quantity shows with no prefix.
            qtyText.Spans.Add(new Span { Text = "" });
            qtyText.Spans.Add(qtySpan);
            var qty = new Label {
                TextColor = Color.Black,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = qtyText,
                FontFamily = BoldFontFamily()
            };
            grid.Children.Add(qty, 1, 0);

            var priceSpan = new Span { StyleId = "Itemprice" };
            nameScope.RegisterName("Itemprice", priceSpan);
            priceSpan.SetBinding(Span.TextProperty, "Itemprice");
            var priceText = new FormattedString();
            // A bound price of 4.50 shows as "$ 4.50".
            priceText.Spans.Add(new Span { Text = "$ " });
            priceText.Spans.Add(priceSpan);
            var price = new Label {
                TextColor = Color.Black,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = priceText,
                FontFamily = BoldFontFamily()
            };
            grid.Children.Add(price, 2, 0);

            cell.View = grid;
            return cell;
        }

        private static string BoldFontFamily() {
            switch (Device.RuntimePlatform) {
                case Device.Android:
                    return "Cairo-Bold.ttf#Cairo-Bold";
                case Device.iOS:
                    return "Cairo-Bold";
                default:
                    // On other platforms the label keeps its default font.
                    return null;
            }
        }
    }
}
