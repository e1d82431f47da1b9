/*
 * Builds the row template for Home's category list: each row is a horizontal stack of an icon and
 * a white label, both bound to the row's item, and a tap on the label goes to category_clicked.
 */
using System;
using System.Threading.Tasks;
using Plugin.InputKit.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio {
    public partial class Home : ItemsPage {
        DataTemplate CreateCategoryTemplate() {
            // The factory runs for each row the list creates, so each row gets its own controls
            // and its own tap recognizer.
            return new DataTemplate(() => {
                var image1 = new Image {
                    StyleId = "image1",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                // The paths are property names looked up on each row's item, here "image1" and
                // below "lblmenuname".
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
                // Binding the command parameter to the same value as the label text passes the
                // tapped category's name to the handler through the event's Parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "lblmenuname");
                lblmenuname.GestureRecognizers.Add(tap);

                // Android names the font by asset file plus '#' and face name, while iOS uses the
                // face name alone; other platforms keep the default font.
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
    }
}
