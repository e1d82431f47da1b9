/*
 * Handles a tap on a category by opening a Multiproduct page, built from the tap's parameter, as
 * an animated modal over Home.
 */
using Plugin.InputKit.Shared.Controls;
using Rg.Plugins.Popup.Services;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalneLio.Model;
using Device = Xamarin.Forms.Device;

namespace RalneLio
{
    public partial class Home : ItemsPage
    {
        public void category_clicked(object sender, EventArgs e)
        {
            // The cast assumes a tap gesture raised the event, and a null parameter becomes an
            // empty string.
            string name = Convert.ToString(((TappedEventArgs)e).Parameter);
            Navigation.PushModalAsync(new Multiproduct(name), true);
        }
    }
}
