/*
 * Builds the cell template that shows one order line at checkout as a two-row, four-column grid.
 * Each label takes its text from bindings on the row's item. Row 0 holds the item name with its
 * variance, the quantity, the price and a delete button. Row 1 holds the special comments with the
 * customization, plus a wrapped text spanning the right three columns. The small Bound helper lets
 * every binding be set inline inside the object and collection initializers.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        /// <summary>
        /// Sets a binding from the property to the given path on the target's BindingContext, then
        /// returns the same target. This lets a view or span be created, bound and added to a
        /// collection in one expression.
        /// </summary>
        private static T Bound<T>(T target, BindableProperty property, string path) where T : BindableObject
        {
            target.SetBinding(property, path);
            return target;
        }

        /// <summary>
        /// The DataTemplate runs its factory each time a cell is created, so every cell gets its
        /// own grid and labels. Their bindings resolve against whichever item becomes that cell's
        /// BindingContext.
        /// </summary>
        private
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // Row 0 has a fixed height of 30 units, and row 1 sizes itself to its content. The
                // four fixed columns add up to 140 + 70 + 60 + 60 = 330 units of width, whatever
                // the screen size.
                Grid grid = new Grid
                {
                    RowDefinitions =
                        {
                                new RowDefinition {Height = new GridLength(30, GridUnitType.Absolute)},
                                new RowDefinition {Height = GridLength.Auto}
                        },
                    ColumnDefinitions =
                            {
                                new ColumnDefinition {Width = new GridLength(140, GridUnitType.Absolute)},
                                new ColumnDefinition {Width = new GridLength(70, GridUnitType.Absolute)},
                                new ColumnDefinition {Width = new GridLength(60, GridUnitType.Absolute)},
                                new ColumnDefinition {Width = new GridLength(60, GridUnitType.Absolute)}
                        },
                };
                // The item name and variance are two separately bound spans with a literal space
                // span between them, so "Burger" and "Large" show as "Burger Large". The label
                // goes in column 0, row 0.
                grid.Children.Add(new Label
                {
                    FontSize = 17,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.Start,
                    FormattedText = new FormattedString()
                    {
                        Spans =
                        {
                                Bound(new Span(), Span.TextProperty, "Itemname1"),
                                new Span{Text = " "},
                                Bound(new Span(), Span.TextProperty, "VarianceName1"),
                        }
                    },
                    FontFamily = new OnPlatform<string>
                    {
                        Platforms =
                        {
                                new On { Platform = new List<string> { "Android" }, Value = "Cairo-Bold.ttf#Cairo-Bold" },
                                new On { Platform = new List<string> { "iOS" }, Value = "Cairo-Bold" }
                        }
                    }
                }, 0, 0);

                // The special comments and customization share column 0 of row 1. The
                // customization span is drawn in an orange-red colour built from the RGB values
                // 238, 86, 47. Tail truncation cuts off text that does not fit the 140-unit column
                // instead of wrapping it.
                grid.Children.Add(new Label
                {
                    FontSize = 12,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.SlateGray,
                    HorizontalOptions = LayoutOptions.Start,
                    FormattedText = new FormattedString()
                    {
                        Spans =
                        {
                                Bound(new Span(), Span.TextProperty, "SplCmnts1"),
                                new Span{ Text = " "},
                                Bound(new Span{ TextColor = Color.FromRgb(238,86,47)}, Span.TextProperty, "CustomizeName1")
                        }
                    },
                    FontFamily = new OnPlatform<string>
                    {
                        Platforms =
                        {
                                new On { Platform = new List<string> { "Android" }, Value = "Cairo-Regular.ttf#Cairo-Regular" },
                                new On { Platform = new List<string> { "iOS" }, Value = "Cairo-Regular" }
                        }
                    }
                }, 0, 1);


                // This Add overload takes left, right, top and bottom, with right and bottom
                // exclusive. The label therefore covers columns 1 to 3 of row 1 only. Word wrap
                // lets it take several lines, and the Auto row grows to fit them.
                grid.Children.Add(Bound(new Label
                {
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.SlateGray,

                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = new OnPlatform<string>
                    {
                        Platforms =
                        {
                                new On { Platform = new List<string> { "Android" }, Value = "Cairo-Regular.ttf#Cairo-Regular" },
                                new On { Platform = new List<string> { "iOS" }, Value = "Cairo-Regular" }
                        }
                    }
                }, Label.TextProperty, "splItem"), 1, 4, 1, 2);



                // A fixed "x " span goes in front of the bound quantity, so a Qty1 of 2 shows as
                // "x 2" in column 1, row 0.
                grid.Children.Add(new Label
                {
                    FontSize = 16,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.Start,
                    FormattedText = new FormattedString()
                    {
                        Spans =
                        {
                                new Span{Text= "x "},
                                Bound(new Span(), Span.TextProperty, "Qty1")
                        }
                    },
                    FontFamily = new OnPlatform<string>
                    {
                        Platforms =
                        {
                                new On { Platform = new List<string> { "Android" }, Value = "Cairo-Bold.ttf#Cairo-Bold" },
                                new On { Platform = new List<string> { "iOS" }, Value = "Cairo-Bold" }
                        }
                    }
                }, 1, 0);


                // A fixed "$ " span goes in front of the bound price in column 2, row 0. The label
                // is tagged with the StyleId "tablesixprice".
                grid.Children.Add(new Label
                {
                    FontSize = 16,
                    StyleId = "tablesixprice",
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.Start,
                    FormattedText = new FormattedString()
                    {
                        Spans =
                        {
                                new Span{Text= "$ "},
                                Bound(new Span(), Span.TextProperty, "price1")
                        }
                    },
                    FontFamily = new OnPlatform<string>
                    {
                        Platforms =
                        {
                                new On { Platform = new List<string> { "Android" }, Value = "Cairo-Bold.ttf#Cairo-Bold" },
                                new On { Platform = new List<string> { "iOS" }, Value = "Cairo-Bold" }
                        }
                    }
                }, 2, 0);


                // This hidden label only carries the item's menuItemId inside the cell. It is
                // added without coordinates, so it lands at row 0, column 0.
                grid.Children.Add(Bound(new Label
                {
                    IsVisible = false
                }, Label.TextProperty, "menuItemId"));

                // The trash button sits in column 3, row 0 and starts hidden. Its CommandParameter
                // is bound to menuItemId, so any command attached to it receives that item's id.
                grid.Children.Add(Bound(new ImageButton
                {
                    StyleId = "tablefourpricedeleteguest",
                    IsVisible = false,
                    Source = ImageSource.FromFile("IconsTrash32.png"),
                    BackgroundColor = Color.Transparent,
                    ClassId = "BtnDel",
                    AutomationId = "BtnDel",
                    HeightRequest = 10,
                    WidthRequest = 15
                }, ImageButton.CommandParameterProperty, "menuItemId"), 3, 0);

                // A ListView row must be a Cell, so the grid is wrapped in a StackLayout and set
                // as the view of a ViewCell.
                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Children = { grid }
                    }
                };
            });

        }
    }
}
