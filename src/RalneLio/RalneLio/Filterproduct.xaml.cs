using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Filterproduct : ContentPage
    {
        private static readonly Color AccentColor = Color.FromHex("#EE562F");

        public Filterproduct()
        {
            InitializeComponent();
        }

        private static void RegisterName(INameScope scope, string name, Element element)
        {
            scope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }
    }
}
