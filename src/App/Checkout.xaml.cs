using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Checkout : ContentPage
    {
        public Checkout()
        {
            InitializeComponent();

            List<productsItemsInCart> mySabad = new List<productsItemsInCart>();

            foreach (Cart.order_items item in checkoutView.CartItems1.Where(x => x.sendPrint == 0))
            {
                float CalcuPlus = 0;
                if (itenmsDB.selectToDyn(x => x.IsPressed == true && x._dataId == item.dataId).Count() > 0)
                {
                    foreach (itenmsDB _vars in itenmsDB.selectToDyn(x => x.IsPressed == true && x._dataId == item.dataId))
                    {
                        CalcuPlus = (float)(CalcuPlus + Convert.ToDecimal(_vars.Price));
                    }
                }

                mySabad.Add(new productsItemsInCart()
                {
                    ID = item.MenuItemID,
                    Name = JsonConvert.DeserializeObject<Menu.Item>(item.menuItemJSON1).Name,
                    Price = item.price,
                    Spl = item.specialRequest1,
                    Quantity = item.quantity,
                    VarianceName = item.VariationName,
                    CustomizeName = item.AddOnName,
                    addOnPrice = CalcuPlus,
                    dataId = item.dataId1,
                    optionalState = item.optionalState == 1 ? true : false

                });
            }

            checkoutView.EmptyData.IsVisible = false;
            checkoutView.ContentPage.IsVisible = true;

            checkoutView.ItemShopList.BindingContext = mySabad;
        }

        public class productsItemsInCart
        {
            public int ID { set; get; }
            public string Name { get; set; }
            public float? Price { get; set; }
            public string Spl { get; set; }
            public float? Quantity { get; set; }
            public object[] VarianceName { get; set; }
            public object[] CustomizeName { get; set; }
            public int dataId { get; set; }
            public float addOnPrice { get; set; }
            public bool optionalState { get; set; }
        }

        private static T Bound<T>(T target, BindableProperty property, string path) where T : BindableObject
        {
            target.SetBinding(property, path);
            return target;
        }

        private
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid tableAreaSectionTemplate = new Grid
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
                tableAreaSectionTemplate.Children.Add(new Label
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

                tableAreaSectionTemplate.Children.Add(new Label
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


                tableAreaSectionTemplate.Children.Add(Bound(new Label
                {
                    FontSize = 16,
                    FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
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



                tableAreaSectionTemplate.Children.Add(new Label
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


                tableAreaSectionTemplate.Children.Add(new Label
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


                tableAreaSectionTemplate.Children.Add(Bound(new Label
                {
                    IsVisible = bool.Parse("false")
                }, Label.TextProperty, "menuItemId"));

                tableAreaSectionTemplate.Children.Add(Bound(new ImageButton
                {
                    StyleId = "tablefourpricedeleteguest",
                    IsVisible = bool.Parse("false"),
                    Source = ImageSource.FromFile("IconsTrash32.png"),
                    BackgroundColor = Color.Transparent,
                    ClassId = "BtnDel",
                    AutomationId = "BtnDel",
                    HeightRequest = 10,
                    WidthRequest = 15
                }, ImageButton.CommandParameterProperty, "menuItemId"), 3, 0);

                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Children = { tableAreaSectionTemplate }
                    }
                };
            });

        }
    }
}
