/*
 * Shows one category's products on a page labelled with the member name, store location and
 * category name, keeping only items whose category name equals the one given.
 */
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
    public partial class Multiproduct : ItemsPage
    {
        string category;

        public Multiproduct(string category)
        {
            InitializeComponent();
            this.category = category;
            lblUserName.Text = GlobalValue.MemberName;
            Location.Text = GlobalValue.storeLocation;
            CatName.Text = category;
            // Each row of the list is built by CreateMenuItemCell.
            ProductsList1.ItemTemplate = new DataTemplate(CreateMenuItemCell);
            LoadItems();
        }

        // the items of the tapped category
        protected override bool ShowItem(ImgURLlst item)
        {
            // This match is ordinal and case-sensitive: "Drinks" does not match "drinks".
            return item.Categoryname == category;
        }
    }
}
