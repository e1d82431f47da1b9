/*
 * Adds a shared counter and a property that only the class can set to the partial Home page class.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalneLio.Model;
using Newtonsoft.Json;
using System.Linq;
using RalneLio.Controls;
using System.Collections.ObjectModel;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Services;
using Plugin.InputKit.Shared.Controls;
using System.Collections.Specialized;

namespace RalneLio
{
    public partial class Home : ItemsPage
    {
        /// <summary>
        /// Being static, one value is shared by every Home instance, and it starts at zero.
        /// </summary>
        public static Int32 count;

        /// <summary>
        /// Typed as object, so readers must cast it before use.
        /// </summary>
        public object OrdersList { get; private set; }
    }
}
