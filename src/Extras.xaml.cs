/*
 * Shows a popup listing each customization of a menu item once per guest number taken from a
 * comma-separated string, and marks the ones already saved for that table, guest and waiter. The
 * constructor calls GetExtrasdata, which queries the database for every guest and customization
 * pair and binds the resulting statusRecords to the list. Tapping a row flips its IsSelected flag
 * in place. The update button then walks statusRecords: it stores each selected row that is not
 * yet saved and deletes every stored match of each cleared row, then closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RalneLio.Model;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Extras : PopupPage
    {
        /// <summary>
        /// One row per guest and customization pair, in guest-major order, so its indexes line up
        /// with the ListView positions used by ListView1_ItemSelected.
        /// </summary>
        ObservableCollection<HelperModel> statusRecords;
        string sstrtableno = string.Empty;
        string sstrGuestuserid = string.Empty;
        int waiterId;
        List<MenuCustomwithprice> lstmenuCustomizationthis;
        public Extras(List<MenuCustomwithprice> lstmenuCustomization, string strtableno, string strGuestuserid, int waiterId)
        {
            InitializeComponent();
            sstrtableno = strtableno;
            sstrGuestuserid = strGuestuserid;
            this.waiterId = waiterId;
            lstmenuCustomizationthis = lstmenuCustomization;
            // GetExtrasdata is async void, so the constructor returns before the queries finish
            // and the list stays unbound until they complete.
            GetExtrasdata();

        }
        async void GetExtrasdata()
        {
            statusRecords = new ObservableCollection<HelperModel>();
            if (lstmenuCustomizationthis != null && lstmenuCustomizationthis.Count > 0)
            {

                // For example, "1, 2" splits into "1" and " 2", and each part is trimmed before
                // use, so two guests and three customizations give six rows; an empty string still
                // yields one part, an empty guest number.
                string[] strSplit = sstrGuestuserid.Split(',');
                for (int j = 0; j < strSplit.Length; j++)
                {
                    for (int cnt = 0; cnt < lstmenuCustomizationthis.Count; cnt++)
                    {


                        var savedExtra = await App.Database.isGetItemsextrasbywaiter(lstmenuCustomizationthis[cnt].menuItemId, lstmenuCustomizationthis[cnt].menuvVarianceId, sstrtableno, strSplit[j].Trim(), lstmenuCustomizationthis[cnt].customization, waiterId);

                        bool isselcted = false;
                        if (savedExtra == null)
                        {
                            isselcted = false;
                        }
                        else
                        {
                            isselcted = true;
                            // A single saved match anywhere is enough to switch the button
                            // caption.
                            btnupdate.Text = "Update";
                        }
                        // Only rows already saved get the guest suffix in Name, while
                        // itemshortname keeps the bare customization so later lookups still match
                        // on it.
                        statusRecords.Add(new HelperModel { IsSelected = isselcted, Name = !isselcted ? lstmenuCustomizationthis[cnt].customization : lstmenuCustomizationthis[cnt].customization + " (Guest " + strSplit[j].Trim() + ")", itemshortname = lstmenuCustomizationthis[cnt].customization, Price = lstmenuCustomizationthis[cnt].price, menuCustomizationId = lstmenuCustomizationthis[cnt].menuCustomizationId, menuItemId = lstmenuCustomizationthis[cnt].menuItemId, menuvVarianceId = lstmenuCustomizationthis[cnt].menuvVarianceId, tableno = sstrtableno, guestno = strSplit[j].Trim(), Waiterid = waiterId });

                    }
                }
                // Binding happens only inside the non-empty branch, so an empty customization list
                // leaves the list without a source.
                ListView1.ItemsSource = statusRecords;
            }
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync();
        }

        async void ListView1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end re-raises this event with null, which this check
            // ignores, and lets the same row be tapped again to toggle it back.
            if (e.SelectedItem == null)
                return;
            // SelectedItemIndex indexes statusRecords directly because that collection is the
            // bound ItemsSource.
            if (!statusRecords[e.SelectedItemIndex].IsSelected)
            {
                statusRecords[e.SelectedItemIndex].IsSelected = true;
            }
            else
            {
                statusRecords[e.SelectedItemIndex].IsSelected = false;
            }
            ((ListView)sender).SelectedItem = null;
        }

        async void btnupdate_Clicked(object sender, EventArgs e)
        {
            if (statusRecords != null && statusRecords.Count > 0)
            {
                for (int cnt = 0; cnt < statusRecords.Count; cnt++)
                {

                    if (statusRecords[cnt].IsSelected)
                    {
                        // Looking the row up first keeps a selected row that is already saved from
                        // being stored a second time.
                        var savedExtra = await App.Database.isGetItemsextrasbywaiter(statusRecords[cnt].menuItemId, statusRecords[cnt].menuvVarianceId, statusRecords[cnt].tableno, statusRecords[cnt].guestno, statusRecords[cnt].itemshortname, statusRecords[cnt].Waiterid);
                        if (savedExtra == null)
                        {
                            clExtras clExtras = new clExtras();
                            clExtras.menuItemId = statusRecords[cnt].menuItemId;
                            clExtras.CustomizeId = statusRecords[cnt].menuCustomizationId;
                            clExtras.itemName = statusRecords[cnt].Name;
                            clExtras.price = statusRecords[cnt].Price;
                            clExtras.Tableno = sstrtableno;
                            clExtras.guestuserId = statusRecords[cnt].guestno;
                            clExtras.WaiterId = waiterId;
                            clExtras.MenuvarianceId = statusRecords[cnt].menuvVarianceId;
                            clExtras.shortName = statusRecords[cnt].itemshortname;
                            await App.Database.SaveExtraItemAsync(clExtras);
                        }
                    }
                    else
                    {

                        // A cleared row removes every stored match, not just the first, so
                        // duplicates saved earlier are removed too.
                        var savedExtras = await App.Database.isGetItemsextrasbywaitertolist(statusRecords[cnt].menuItemId, statusRecords[cnt].menuvVarianceId, statusRecords[cnt].tableno, statusRecords[cnt].guestno, statusRecords[cnt].itemshortname, statusRecords[cnt].Waiterid);
                        if (savedExtras.Count > 0)
                        {
                            foreach (clExtras cl in savedExtras)
                            {
                                await App.Database.DeleteExtrs(cl);

                            }


                        }


                    }


                }
                // Reached only when statusRecords has rows; with none, nothing is saved and the
                // popup stays open.
                DependencyService.Get<Imessage>().LongAlert("Updated");
                GlobalValue.IsPopupclosed = true;
                await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync();
            }

        }


    }
}
