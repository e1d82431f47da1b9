using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalneLio.Classes;
using RalneLio.Configuration;
using RalneLio.DataAccess;
using RalneLio.Models;
using RalneLio.Popups;
using RalneLio.Views;

namespace RalneLio {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage {
        public ObservableCollection<LeftMenu> lstMenu1;

        public Home() {
            Init();
            Selection();
        }
    }
}
