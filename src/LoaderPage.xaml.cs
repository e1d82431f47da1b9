/*
 * Popup page whose constructor loads its compiled XAML and starts a one-second timer.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoaderPage:PopupPage
    {
        public LoaderPage()
        {
            InitializeComponent();
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Returning true makes the timer repeat every second.
                return true;
            });
        }
    }
}
