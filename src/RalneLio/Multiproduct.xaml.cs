using SQLite;
using Plugin.InputKit.Shared.Controls;
using Plugin.InputKit.Shared.Utils;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalneLio.Controls;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Multiproduct : ContentPage
    {
    }
}
