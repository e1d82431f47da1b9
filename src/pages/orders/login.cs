/*
 * Xamarin.Forms page whose constructor only builds the controls declared in its XAML markup.
 */
using Xamarin.Forms;
using Plugin.Connectivity;
using Newtonsoft.Json;
using System.Net.Http;

namespace RalneLio
{
    public partial class login : ContentPage
    {
        public login()
        {
            InitializeComponent();
        }
    }
}
