/*
 * Builds, in code, the row cell for a list of order items. The cell's grid shows the item name,
 * quantity and guest id in a fixed-height top row, with a word-wrapped extra-item line below. Each
 * label or span binds by property path to the cell's BindingContext, so one template serves every
 * item. The named views are also registered in a name scope attached to the cell. CairoBold
 * supplies the per-platform font name used by all four labels.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RalneLio
{
    public partial class ModifyOrder
    {
        private sealed partial class OrdersItemTemplate
        {
            internal ModifyOrder root;

            /// <summary>
            /// Returns the cell typed as object; each call builds a fresh grid and views, so rows
            /// never share a view.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                // Row 0 is fixed at 30 units for the summary line; row 1 is Auto so its height
                // follows the wrapped text.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Fixed column widths add up to 170+70+120+220 = 580 units, whatever the screen
                // width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(170) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(220) });

                var itemName = new Label
                {
                    FontSize = 17,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = CairoBold(),
                    StyleId = "Itemname"
                };
                // The path resolves against each row's BindingContext, so the item needs an
                // Itemname property for text to appear.
                itemName.SetBinding(Label.TextProperty, "Itemname");
                Grid.SetRow(itemName, 0);
                Grid.SetColumn(itemName, 0);
                grid.Children.Add(itemName);

                var qtySpan = new Span { StyleId = "Qty" };
                qtySpan.SetBinding(Span.TextProperty, "Qty");
                var qtyText = new FormattedString();
                // The formatted text is an empty span followed by the bound span, so what shows is
                // just the Qty value.
                qtyText.Spans.Add(new Span { Text = "" });
                qtyText.Spans.Add(qtySpan);
                var qtyLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10, 0, 0, 0),
                    FormattedText = qtyText,
                    FontFamily = CairoBold()
                };
                Grid.SetRow(qtyLabel, 0);
                Grid.SetColumn(qtyLabel, 1);
                grid.Children.Add(qtyLabel);

                var guestSpan = new Span { StyleId = "Itemprice" };
                // Bound to GustId, while its StyleId and registered name are "Itemprice".
                guestSpan.SetBinding(Span.TextProperty, "GustId");
                var guestText = new FormattedString();
                guestText.Spans.Add(new Span { Text = "" });
                guestText.Spans.Add(guestSpan);
                var guestLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10, 0, 0, 0),
                    FormattedText = guestText,
                    FontFamily = CairoBold()
                };
                Grid.SetRow(guestLabel, 0);
                Grid.SetColumn(guestLabel, 2);
                // Spanning columns 2 and 3 gives this label 120+220 = 340 units.
                Grid.SetColumnSpan(guestLabel, 2);
                grid.Children.Add(guestLabel);

                var splItem = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16,
                    TextColor = Color.SlateGray,
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = CairoBold(),
                    StyleId = "splItem"
                };
                splItem.SetBinding(Label.TextProperty, "splItem");
                // The item's isvisible value decides whether the extra-item line is shown.
                splItem.SetBinding(VisualElement.IsVisibleProperty, "isvisible");
                Grid.SetRow(splItem, 1);
                // With no column set it starts at column 0, so it spans columns 0 to 2, 360 units
                // wide, wrapping within that width.
                Grid.SetColumnSpan(splItem, 3);
                grid.Children.Add(splItem);

                var cell = new ViewCell();
                var nameScope = new NameScope();
                // The names are registered in the scope set on the cell, so lookups by name from
                // the cell find these views.
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("Itemname", itemName);
                ((INameScope)nameScope).RegisterName("Qty", qtySpan);
                ((INameScope)nameScope).RegisterName("Itemprice", guestSpan);
                ((INameScope)nameScope).RegisterName("splItem", splItem);

                cell.View = grid;
                return cell;
            }

            private static string CairoBold()
            {
                // Returned through OnPlatform's implicit conversion to string, which picks the
                // value for the current runtime platform; Android gets the file#family form, iOS
                // the family name alone.
                var fontFamily = new OnPlatform<string>();
                fontFamily.Platforms.Add(new On { Platform = new[] { Device.Android }, Value = "Cairo-Bold.ttf#Cairo-Bold" });
                fontFamily.Platforms.Add(new On { Platform = new[] { Device.iOS }, Value = "Cairo-Bold" });
                return fontFamily;
            }
        }
    }
}
