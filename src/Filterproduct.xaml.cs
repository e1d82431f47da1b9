/*
 * Shows a product list narrowed by the choices a Filter popup left in GlobalValue. The field
 * initializers copy those choices before the constructor body clears the globals. The constructor
 * then fills the header labels and loads the items. The ShowItem override keeps only the items
 * that pass every set criterion.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Filterproduct : ItemsPage
    {
        private static readonly Color AccentColor = Color.FromHex("#EE562F");

        // what the Filter popup chose; each choice opens a new Filterproduct, so they are taken and cleared
        readonly string checkCategory = GlobalValue.checkCategory;
        readonly string minimumvalue = GlobalValue.minimumvalue;
        readonly string maxmimumvalue = GlobalValue.maxmimumvalue;
        readonly string Offerfilter = GlobalValue.Offerfilter;

        public Filterproduct()
        {
            InitializeComponent();
            // Gives this page its own name scope. The named controls can then be found by name,
            // and each one gets its name as its StyleId if it has none.
            INameScope scope = new NameScope();
            NameScope.SetNameScope(this, scope);
            RegisterName(scope, "drpTable", drpTable);
            RegisterName(scope, "drpGuestno", drpGuestno);
            RegisterName(scope, "lblcount", lblcount);
            RegisterName(scope, "txtSearch", txtSearch);
            RegisterName(scope, "ProductsList1", ProductsList1);
            GlobalValue.checkCategory = string.Empty;
            GlobalValue.minimumvalue = string.Empty;
            GlobalValue.maxmimumvalue = string.Empty;
            GlobalValue.Offerfilter = string.Empty;
            lblUserName.Text = GlobalValue.MemberName;
            Location.Text = GlobalValue.storeLocation;
            // The header shows the category if one is set, else the price range, else the offer
            // text. For example, min "10" and max "50" give "$10 - $50".
            CatName.Text = checkCategory != string.Empty ? checkCategory : minimumvalue != string.Empty ? "$" + minimumvalue + " - $" + maxmimumvalue : Offerfilter;
            LoadItems();
        }

        // the items that match the Filter popup's choice (category, price range of the variance, discount); empty = any
        protected override bool ShowItem(ImgURLlst item)
        {
            if (checkCategory != string.Empty && item.Categoryname != checkCategory)
            {
                return false;
            }
            // Convert.ToDecimal parses using the current culture and throws on non-numeric text. A
            // price of "12.5" against a minimum of "10" passes.
            if (minimumvalue != string.Empty && Convert.ToDecimal(item.Price) < Convert.ToDecimal(minimumvalue))
            {
                return false;
            }
            if (maxmimumvalue != string.Empty && Convert.ToDecimal(item.Price) > Convert.ToDecimal(maxmimumvalue))
            {
                return false;
            }
            // Only the exact value "discount" is tested, so any other offer text lets every item
            // through this check.
            if (Offerfilter == "discount" && item.Discountamt <= 0)
            {
                return false;
            }
            return true;
        }

        private static void RegisterName(INameScope scope, string name, Element element)
        {
            scope.RegisterName(name, element);
            // An existing StyleId is kept rather than overwritten.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }
    }
}
