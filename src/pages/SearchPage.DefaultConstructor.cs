/*
 * Gives the partial SearchPage a parameterless constructor that only builds its XAML-defined
 * layout.
 */
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.InputKit.Shared.Controls;

namespace RalneLio
{
    public partial class SearchPage : ItemsPage
    {
        public SearchPage()
        {
            // Named XAML elements are unset until this runs.
            InitializeComponent();
        }
    }
}
