/*
 * Declares two private boolean fields, _isVisible and _hasSubtotal, on the Addtocart page class;
 * both start as false.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.InputKit.Shared.Controls;
using System.Net.NetworkInformation;
using System.Net.Http;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;

namespace RalneLio
{
    public partial class Addtocart : ContentPage
    {
        bool _isVisible;
        bool _hasSubtotal;
    }
}
