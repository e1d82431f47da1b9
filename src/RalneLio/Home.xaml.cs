using System;
using System.Threading.Tasks;
using Plugin.InputKit.Shared.Controls;
using Rg.Plugins.Popup.Extensions;
using Service.ApiClasses;
using Service.Classes;
using Service.Identity;
using Service.Interfaces;
using Service.Managers;
using Service.RequestProvider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage {
        public Home() {
            InitializeComponent();


            loadCategoriesNotasked();
            lblUserName.Text = Settings.UserProfile.Result.user.name;
        }

        void loadCategoriesNotasked() {

            System.Threading.Tasks.Task<CategoryResultmain> category = Service.Managers.CommonManager.Instance.GetCategories();
            if (category.Result.categories.Count > 0) {
                CategoriesList.ItemsSource = category.Result.categories;
            }
        }

        DataTemplate CreateCategoryTemplate() {
            return new DataTemplate(() => {
                var image1 = new Image {
                    StyleId = "image1",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                image1.SetBinding(Image.SourceProperty, "image1");

                var lblmenuname = new Label {
                    StyleId = "lblmenuname",
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 14,
                    TextColor = Color.White
                };
                lblmenuname.SetBinding(Label.TextProperty, "lblmenuname");

                var tap = new TapGestureRecognizer();
                tap.Tapped += category_clicked;
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "lblmenuname");
                lblmenuname.GestureRecognizers.Add(tap);

                if (Device.RuntimePlatform == Device.Android) {
                    lblmenuname.FontFamily = "Cairo-Regular.ttf#Cairo-Regular";
                } else if (Device.RuntimePlatform == Device.iOS) {
                    lblmenuname.FontFamily = "Cairo-Regular";
                }

                return new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Children = { image1, lblmenuname }
                };
            });
        }

        async void category_clicked(object sender, System.EventArgs arg) {
            try {

                var label = sender as Label;
                var lblvalue = label.Text;

                var searchres = await ProductManager.Instance.GetProductList(Settings.UserProfile.Result.storesel.Id, 1, lblvalue);
                if(searchres.products.Count>0) { 
                this.ProductsList1.ItemsSource = searchres.products;
                }
                else
                {
                    await DisplayAlert("No Products", "There are no products in this category", "OK");
                }
            } catch (Exception ex) {
                await DisplayAlert("Exception", ex.Message, "OK");
            }
        }
    }
}
