/*
 * Drives the side menu of a master-detail layout. The constructor copies the logged-in member's
 * ids, mobile number and name from GlobalValue into fields and labels. Each click handler opens a
 * modal page, except logout, which clears the stored login keys and the global ids before showing
 * a new MainPage.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailMenuMaster : ContentPage
    {
        public ListView ListView;
        public int Memid;
        public int GuestId;
        public string memberid;
        Newtonsoft.Json.JsonSerializer _serializer = new Newtonsoft.Json.JsonSerializer();
        public MasterDetailMenuMaster()
        {
            InitializeComponent();
            // These values are read once, at construction, so the fields and labels keep what
            // GlobalValue held when the page was built.
            Memid = GlobalValue.MemberId;
            GuestId = GlobalValue.GuestMemberId;
            lblmobile.Text = GlobalValue.Mobilenumber;
            lblusername.Text = GlobalValue.MemberName;
        }

        public void backbtn_click(object sender, EventArgs e)
        {
            try
            {
                // Opens the detail page modally, passing "menu" to its constructor.
                Navigation.PushModalAsync(new MasterDetailMenuDetail("menu"));
                
            }
            catch (Exception ex)
            {
                // Exceptions are shown as a long alert through the Imessage service instead of
                // propagating.
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
            }
        }


        public void Offers_clicked(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushModalAsync(new Offers());
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
            }
        }
        public void Password_Clicked(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushModalAsync(new PasswordReset());
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
            }
        }
        public void Logout_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Removes the three login keys from the application property store.
                Xamarin.Forms.Application.Current.Properties.Remove("MemberName");
                Xamarin.Forms.Application.Current.Properties.Remove("Password");
                Xamarin.Forms.Application.Current.Properties.Remove("CustomerId");
                // The chained assignment sets GuestMemberId, UserId and MemberId all to zero.
                GlobalValue.MemberId = GlobalValue.UserId = GlobalValue.GuestMemberId = 0;
                GlobalValue.MemberName = string.Empty;
                // Replacing MainPage drops the current page hierarchy, including this menu.
                Xamarin.Forms.Application.Current.MainPage = new MainPage();
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
            }

        }


    }
}
