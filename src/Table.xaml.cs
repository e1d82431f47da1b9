/*
 * Drives a table-selection page that polls the server every three seconds for the restaurant's
 * active tables and shows them in a grid, booked tables in maroon and free ones in green. Tapping
 * a table first asks the server to release it; if it is not released, the page books it for the
 * current user, or updates its existing booking, and records its number in lstTablenos. The Next
 * button checks the chosen tables, guest count and bill type, then either opens the home screen
 * directly or first sends a prepare request. Several values pass through GlobalValue: the refresh
 * writes table lists and Tablenumber, and the pickers and text box write the bill type and guest
 * count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.InputKit.Shared.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Table : ContentPage
    {
        /// <summary>
        /// One serializer is shared by the table-list refresh and the Next-button lookup; both read
        /// JSON straight from the response stream.
        /// </summary>
        Newtonsoft.Json.JsonSerializer _serializer = new Newtonsoft.Json.JsonSerializer();
        /// <summary>
        /// Holds the last bill type picked in drpBilltype; the same text is copied to
        /// GlobalValue.strglobalbilltype, which is the value the prepare request actually sends.
        /// </summary>
        public string strbillselection = string.Empty;
        string strTable = string.Empty;
        string strGuests = string.Empty;
        /// <summary>
        /// Rebuilt from scratch on every refresh that returns at least one table, then handed to
        /// the grid as its item source.
        /// </summary>
        List<menupage> items2;
        /// <summary>
        /// Table numbers, as strings, that the user has claimed on this page. Repeated taps can add
        /// the same number more than once, so BtnNext_clicked removes duplicates before building
        /// its request.
        /// </summary>
        List<string> lstTablenos = new List<string>();
        /// <summary>
        /// Guest count chosen in the Seatcount picker. It stays 0 until a seat is picked and is
        /// what BtnNext_clicked copies to GlobalValue.GuestCount.
        /// </summary>
        public int lcGuestCount;
        List<string> seat;
        /// <summary>
        /// Generation counter for the refresh timer. Each start or disappearance bumps it, and a
        /// timer callback whose captured value no longer matches stops itself.
        /// </summary>
        int timerRun;

        public Table()
        {
            InitializeComponent();
            // Both this call and OnAppearing start a timer. The OnAppearing call bumps timerRun,
            // so the timer started here ends on its first tick.
            StartTimer();
            lcGuestCount = 0;
            List<string> lstbilltype = new List<string>();
            lstbilltype.Add("Together - One Bill");
            lstbilltype.Add("Together Split Equally");
            lstbilltype.Add("Seperate");
            drpBilltype.ItemsSource = lstbilltype;
            Location.Text = GlobalValue.storeLocation;

            // A guest count typed on an earlier visit is kept in GlobalValue.Tablestoatalseats and
            // restored here; 0 means none was stored.
            if (GlobalValue.Tablestoatalseats != 0)
            {
                txtNoofGuests.Text = Convert.ToString(GlobalValue.Tablestoatalseats);
                lblGuestDetails.Text = "Guest Nos : " + Convert.ToString(txtNoofGuests.Text);
            }
            else
                lblGuestDetails.Text = "";

        }

        public void SideMenu_Clicked(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns before the menu page has finished
            // opening.
            Navigation.PushModalAsync(new MasterDetailMenuMaster());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Restarts polling after OnDisappearing has stopped it, for example when the user
            // returns from a modal page.
            StartTimer();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Bumping the counter, without starting a new timer, makes the running callback see a
            // mismatch and return false, which stops Device.StartTimer.
            timerRun++;
        }

        // only the latest timer runs, and only while the page is shown
        private async void StartTimer()
        {
            // Example: if the constructor's timer captured 1 and OnAppearing's captured 2, the
            // first timer finds timerRun == 2 on its next tick and ends, while the second keeps
            // running.
            int run = ++timerRun;
            Device.StartTimer(TimeSpan.FromSeconds(3), () =>
            {
                if (run != timerRun)
                    return false;
                Device.BeginInvokeOnMainThread(() =>
                {


                    // Runs on the main thread because GetTableDetail writes to labels and the
                    // grid.
                    GetTableDetail();
                });
                return true;
            });
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Xamarin.Forms the back press was handled, so the hardware back
            // button cannot leave this page.
            return true;
        }

        /// <summary>
        /// Called every three seconds by the timer. It fetches the restaurant's active tables and
        /// rebuilds the grid, the table and guest labels, and the two GlobalValue lookup lists.
        /// </summary>
        public async void GetTableDetail()
        {

            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<RalneLio.Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }

            string strcon = "Active";
            int RestuarantId = GlobalValue.RestuarantId;
            try
            {
                string strURL = string.Empty;
                // Both strings are cleared before the request, so a failed call leaves them empty.
                strGuests = string.Empty;
                strTable = string.Empty;
                using (var _httpClient = new HttpClient())
                {
                    strURL = WebApi.Apiurl() + "Table/TableApp?Active=" + strcon + "&RestaurantId=" + RestuarantId;
                    strURL = strURL.Trim().Trim('"');

                    var response = await _httpClient.GetAsync(strURL);
                    response.EnsureSuccessStatusCode();
                    using (var strm = await response.Content.ReadAsStreamAsync())

                    using (var sr = new System.IO.StreamReader(strm))
                    using (var strJSON = new JsonTextReader(sr))
                    {
                        List<TableDetails> _data = _serializer.Deserialize<List<TableDetails>>(strJSON);
                        // Both global lists are replaced before the count check. An empty reply
                        // therefore leaves them empty, while the grid and labels keep showing the
                        // previous data.
                        GlobalValue.lstTablenoseatnos = new List<clTablenosBookedseats>();
                        GlobalValue.lstTablenoTableIds = new List<clTablenoTableIds>();

                        if (_data.Count > 0)
                        {
                            items2 = new List<menupage>();
                            strTable = string.Empty;
                            strGuests = string.Empty;
                            // Clearing the labels here means every refresh overwrites whatever
                            // SelectedTable or the guest text box last put in them.
                            lblTableDetails.Text = string.Empty;
                            lblGuestDetails.Text = string.Empty;

                            for (int i = 0; i < _data.Count; i++)
                            {
                                TableDetails dataa = _data[i];
                                bool imgadded = false, imgRemoved = false;
                                string backroundcolor = "";
                                // A table counts as booked when its bookedseat1 list has at least
                                // one entry; only the first entry's seats and booked id are used.
                                if (dataa.bookedseat1.Count > 0)
                                {

                                    imgadded = false;
                                    imgRemoved = true;
                                    backroundcolor = "#800000";
                                    // After the loop, GlobalValue.Tablenumber holds the number of
                                    // the last booked table in the server's order. This is why
                                    // SelectedTable copies the value into a local before it
                                    // awaits.
                                    strTable = Convert.ToString(dataa.tableNo);
                                    GlobalValue.Tablenumber = Convert.ToInt32(strTable);
                                    if (lblTableDetails.Text.Length == 0)
                                    {
                                        lblTableDetails.Text = "Table Nos : " + strTable;
                                    }
                                    else
                                    {
                                        // Booked tables build up as a comma-separated list, e.g.
                                        // tables 3 and 8 booked gives "Table Nos : 3,8".
                                        lblTableDetails.Text += "," + Convert.ToString(strTable);
                                    }
                                    // The guest label repeats the text-box value for every booked
                                    // table. It is only filled when at least one table is booked.
                                    strGuests = Convert.ToString(txtNoofGuests.Text?.Trim());
                                    lblGuestDetails.Text = "Guest Nos : " + Convert.ToString(strGuests);

                                    // The first record for a table number wins; later records with
                                    // the same number are ignored in both global lists.
                                    if (!(GlobalValue.lstTablenoseatnos.Any(x => x.tableno == dataa.tableNo)))
                                    {
                                        GlobalValue.lstTablenoseatnos.Add(new clTablenosBookedseats
                                        {
                                            bookedseats = dataa.bookedseat1.Count > 0 ? dataa.bookedseat1[0].bookedseat : 0,
                                            tableno = dataa.tableNo
                                        });
                                    }

                                }
                                else
                                {
                                    imgadded = true;
                                    imgRemoved = false;
                                    backroundcolor = "#19ba46";
                                }

                                // The grid caption is the table number followed by its seat count
                                // in brackets, e.g. table 4 with 6 seats gives "4 (6) ".
                                // SelectedTable parses the number back out of this text.
                                string strtablename = dataa.tableNo.ToString() + " (" + dataa.noofSeat.ToString() + ") ";
                                // bookedTableId is 0 for a free table; SelectedTable sends it only
                                // when updating a booked one.
                                items2.Add(new menupage { tableId = dataa.tableId, tablenum = strtablename, SeatCount = dataa.noofSeat, imgaddedproduct = imgadded, imgremovedproduct = imgRemoved, bookedTableId = dataa.bookedseat1.Count > 0 ? dataa.bookedseat1[0].bookedTableId : 0, backroundcolor = backroundcolor });
                                if (!(GlobalValue.lstTablenoTableIds.Any(x => x.tableno == dataa.tableNo)))
                                {
                                    GlobalValue.lstTablenoTableIds.Add(new clTablenoTableIds
                                    {
                                        tableid = dataa.tableId,
                                        tableno = dataa.tableNo
                                    });
                                }


                            }
                            // Setting the source once, after the loop, swaps the whole grid in a
                            // single step instead of adding items one by one.
                            Ctgry.FlowItemsSource = items2;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a non-success status from EnsureSuccessStatusCode or bad
                // JSON, is reduced to this generic alert; the grid keeps its previous contents.
                DependencyService.Get<RalneLio.Imessage>().LongAlert("Network Failure Please Try Again.");

            }

        }

        /// <summary>
        /// Handles a tap on a grid table. The first server call releases the table; a reply of
        /// "Deleted" ends the tap there, so tapping a claimed table again works as a toggle. Any
        /// other reply continues to claim the table, with the request chosen by its booked state.
        /// </summary>
        async void SelectedTable(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null) return;

            menupage selectedTable = e.Item as menupage;
            int selectedseatcount = selectedTable.SeatCount;
            // Example: caption "12 (8) " splits at '(' into "12 ", which trims to "12" and
            // converts to 12.
            GlobalValue.Tablenumber = Convert.ToInt32(selectedTable.tablenum.ToString().Split('(')[0].Trim());
            int tablenumber = GlobalValue.Tablenumber; // the refresh timer sets GlobalValue.Tablenumber while this awaits
            // The seat picker offers one choice per seat, capped between 5 and 8. A 3-seat table
            // still gets 1 to 5, and a 10-seat table gets 1 to 8.
            if (selectedseatcount <= 5)
            {
                seat = new List<string>() { "1", "2", "3", "4", "5" };
                Seatcount.ItemsSource = seat;
            }
            else if (selectedseatcount == 6)
            {
                seat = new List<string>() { "1", "2", "3", "4", "5", "6" };
                Seatcount.ItemsSource = seat;
            }
            else if (selectedseatcount == 7)
            {
                seat = new List<string>() { "1", "2", "3", "4", "5", "6", "7" };
                Seatcount.ItemsSource = seat;
            }
            else if (selectedseatcount >= 8)
            {
                seat = new List<string>() { "1", "2", "3", "4", "5", "6", "7", "8" };
                Seatcount.ItemsSource = seat;
            }

            string strURL = string.Empty;
            LoaderPage loadingPage = new LoaderPage();
            // The loader popup stays up across all the requests below, and every exit path removes
            // it before returning.
            await PopupNavigation.PushAsync(loadingPage);

            try
            {
                using (var _httpClient = new HttpClient())
                {
                    // The reply has its quotes stripped before it is compared; only the exact text
                    // Deleted counts as a release.
                    strURL = WebApi.Apiurl() + "WaiterOrder/api/WaiterOrder/WaiterDeselect?UserId=" + GlobalValue.UserId.ToString() + "&tableno=" + tablenumber.ToString() + "&Tableid=" + selectedTable.tableId.ToString();
                    strURL = strURL.Trim().Trim('"');

                    var response = await _httpClient.GetAsync(strURL);
                    response.EnsureSuccessStatusCode();
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        string _result = (await response.Content.ReadAsStringAsync()).ToString().Replace("\"", "");
                        if (_result == "Deleted")
                        {
                            // List.Remove drops only the first matching entry, so a number added
                            // twice stays in lstTablenos once more.
                            lstTablenos.Remove(Convert.ToString(tablenumber));
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await Task.Delay(50);
                await PopupNavigation.RemovePageAsync(loadingPage);
                DependencyService.Get<RalneLio.Imessage>().LongAlert(ex.Message.ToString());
                return;
            }


            // Checked only after the release call, so an empty guest box still lets a tap release
            // a table but not claim one.
            if (txtNoofGuests.Text == null || txtNoofGuests.Text.Trim() == string.Empty)
            {
                await Task.Delay(50);
                await PopupNavigation.RemovePageAsync(loadingPage);
                DependencyService.Get<RalneLio.Imessage>().LongAlert("Please Enter the number of Guests");
                return;
            }


            strTable = Convert.ToString(tablenumber);
            // Both labels are reset to this single table and the current guest text; the next
            // timer refresh rebuilds them from server data.
            lblTableDetails.Text = string.Empty;
            lblGuestDetails.Text = string.Empty;
            if (lblTableDetails.Text.Length == 0)
            {
                lblTableDetails.Text = "Table Nos : " + strTable;
            }
            else
            {
                lblTableDetails.Text += "," + Convert.ToString(strTable);
            }
            strGuests = Convert.ToString(txtNoofGuests.Text.Trim());
            lblGuestDetails.Text = "Guest Nos : " + Convert.ToString(strGuests);
            // The number is recorded before the server confirms the booking, so a failed request
            // below still leaves it in lstTablenos.
            lstTablenos.Add(tablenumber.ToString());

            // imgremovedproduct is true only for tables the refresh marked as booked, so those get
            // an update request and free tables get an insert.
            if (selectedTable.imgremovedproduct == true)
            {
                using (var _httpClient = new HttpClient())
                {
                    try
                    {
                        // The tableno parameter carries the table's id rather than its displayed
                        // number, and seatno takes the raw guest text.
                        strURL = WebApi.Apiurl() + "Table/UpdateWaiter?Active=Active&RestaurantId=" + GlobalValue.RestuarantId.ToString() + "&reason=" + string.Empty + "&waiterid=" + GlobalValue.UserId.ToString() + "&tableno=" + selectedTable.tableId.ToString() + "&seatno=" + txtNoofGuests.Text.Trim() + "&Bookedtableid=" + selectedTable.bookedTableId.ToString();
                        strURL = strURL.Trim().Trim('"');
                        var response = await _httpClient.GetAsync(strURL);
                        response.EnsureSuccessStatusCode();
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            string _result = (await response.Content.ReadAsStringAsync()).ToString().Replace("\"", "");
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        await Task.Delay(50);
                        await PopupNavigation.RemovePageAsync(loadingPage);
                        DependencyService.Get<RalneLio.Imessage>().LongAlert(ex.Message.ToString());
                        return;
                    }
                }
            }
            else
            {
                using (var _httpClient = new HttpClient())
                {
                    try
                    {
                        // The insert sends the guest text as the seat count and, as with the
                        // update, the table id under the tableno parameter.
                        strURL = WebApi.Apiurl() + "Table/InsertWaiter?Active=Active&RestaurantId=" + GlobalValue.RestuarantId.ToString() + "&Bookseat=" + txtNoofGuests.Text.Trim() + "&waiterid=" + GlobalValue.UserId.ToString() + "&tableno=" + selectedTable.tableId.ToString();
                        strURL = strURL.Trim().Trim('"');
                        var response = await _httpClient.GetAsync(strURL);
                        response.EnsureSuccessStatusCode();
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            string _result = (await response.Content.ReadAsStringAsync()).ToString().Replace("\"", "");
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        await Task.Delay(50);
                        await PopupNavigation.RemovePageAsync(loadingPage);
                        DependencyService.Get<RalneLio.Imessage>().LongAlert(ex.Message.ToString());
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Moves from table selection to the home screen. Before navigating it either finds that
        /// one of the chosen tables already appears in this user's server table data, or sends a
        /// prepare request with the combined table list.
        /// </summary>
        public async void BtnNext_clicked(object sender, System.EventArgs e)
        {
            // Reads the dropdown at index 1 inside the third child of the button's grandparent
            // layout, so changes to the XAML layout around the button will break this cast chain.
            int selectedSeatCount = Convert.ToInt32(((Plugin.InputKit.Shared.Controls.Dropdown)((StackLayout)((StackLayout)((Button)sender).Parent).Children[2]).Children[1]).SelectedItem);
            string strURL = string.Empty;
            if (lstTablenos == null || lstTablenos.Count == 0)
            {
                DependencyService.Get<RalneLio.Imessage>().LongAlert("Please select the Table number");
                return;
            }
            if (txtNoofGuests.Text == null || txtNoofGuests.Text.Trim() == string.Empty)
            {
                DependencyService.Get<RalneLio.Imessage>().LongAlert("Please Enter the No Of Guests");
                return;
            }
            if (drpBilltype.SelectedItem == null || drpBilltype.SelectedItem.ToString() == string.Empty)
            {
                DependencyService.Get<RalneLio.Imessage>().LongAlert("Please select the Bill Type");
                return;
            }


            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage);
            string strTables = string.Empty;
            if (lstTablenos != null && lstTablenos.Count > 0)
            {
                for (int i = 0; i < lstTablenos.Count; i++)
                {
                    // Splitting the string built so far removes duplicates. Example: lstTablenos
                    // of "4","7","4" gives "4,7". On the first pass "".Split(',') yields one empty
                    // entry, so no real number matches.
                    if (!strTables.Split(',').Contains(lstTablenos[i]))
                    {
                        if (strTables.Length == 0)
                        {
                            strTables += lstTablenos[i].ToString();
                        }
                        else
                        {
                            strTables += "," + lstTablenos[i].ToString();
                        }
                    }
                }

            }



            try
            {
                using (var _httpClient = new HttpClient())
                {
                    // Fetches the table data already held for this user; each record's tableNo may
                    // list several tables separated by commas.
                    strURL = WebApi.Apiurl() + "WaiterOrder/api/WaiterOrder/WaiterTabledata?UserID=" + GlobalValue.UserId.ToString();
                    strURL = strURL.Trim().Trim('"');

                    var response = await _httpClient.GetAsync(strURL);
                    response.EnsureSuccessStatusCode();
                    using (var strm = await response.Content.ReadAsStreamAsync())
                    using (var sr = new System.IO.StreamReader(strm))
                    using (var strJSON = new JsonTextReader(sr))
                    {
                        List<clTablebilltypeprepare> pdata = _serializer.Deserialize<List<clTablebilltypeprepare>>(strJSON);
                        if (pdata.Count > 0)
                        {
                            for (int i = 0; i < pdata.Count; i++)
                            {
                                var strArrTablenos = pdata[i].tableNo.Split(',');
                                for (int y = 0; y < strArrTablenos.Length; y++)
                                {
                                    // Any overlap between a stored record and the current
                                    // selection skips the prepare request and goes straight to the
                                    // home screen, leaving lstTablenos as it is.
                                    if (lstTablenos.Contains(strArrTablenos[y]))
                                    {
                                        await Task.Delay(50);
                                        await PopupNavigation.RemovePageAsync(loadingPage);
                                        await Navigation.PushModalAsync(new MasterDetailMenuDetail("home"));
                                        return;
                                    }
                                }

                            }

                            using (var _httpClient1 = new HttpClient())
                            {
                                try
                                {
                                    // The bill type comes from GlobalValue, which
                                    // drpBilltype_SelectedItemChanged sets, and the guest count
                                    // sent is the text-box value.
                                    strURL = WebApi.Apiurl() + "WaiterOrder/api/WaiterOrder/Waiterprepare?UserId=" + GlobalValue.UserId.ToString() + "&tableno=" + strTables + "&billtype=" + GlobalValue.strglobalbilltype + "&Gustcount=" + txtNoofGuests.Text.Trim();
                                    strURL = strURL.Trim().Trim('"');

                                    var response1 = await _httpClient1.GetAsync(strURL);
                                    response1.EnsureSuccessStatusCode();

                                    if (response1.StatusCode == System.Net.HttpStatusCode.OK)
                                    {
                                        string _result = (await response1.Content.ReadAsStringAsync()).ToString().Replace("\"", "");
                                        await Task.Delay(50);
                                        await PopupNavigation.RemovePageAsync(loadingPage);
                                        lstTablenos = new List<string>();
                                        // The guest count stored for later pages comes from the
                                        // seat picker, not from the text box sent to the server,
                                        // so the two can differ.
                                        GlobalValue.GuestCount = lcGuestCount;
                                        await Navigation.PushModalAsync(new MasterDetailMenuDetail("home"));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    await Task.Delay(50);
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                    DependencyService.Get<RalneLio.Imessage>().LongAlert(ex.Message.ToString());
                                }
                            }
                            // Stops here so the request below, meant for an empty reply, is not
                            // sent a second time.
                            return;
                        }
                        // Reached only when the server returns no table data for this user; it
                        // sends the same prepare request as above.
                        using (var _httpClients = new HttpClient())
                        {
                            try
                            {
                                strURL = WebApi.Apiurl() + "WaiterOrder/api/WaiterOrder/Waiterprepare?UserId=" + GlobalValue.UserId.ToString() + "&tableno=" + strTables + "&billtype=" + GlobalValue.strglobalbilltype + "&Gustcount=" + txtNoofGuests.Text.Trim();
                                strURL = strURL.Trim().Trim('"');

                                var responses2 = await _httpClients.GetAsync(strURL);
                                responses2.EnsureSuccessStatusCode();

                                if (responses2.StatusCode == System.Net.HttpStatusCode.OK)
                                {
                                    string _result = (await responses2.Content.ReadAsStringAsync()).ToString().Replace("\"", "");
                                    await Task.Delay(50);
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                    lstTablenos = new List<string>();
                                    GlobalValue.GuestCount = lcGuestCount;
                                    await Navigation.PushModalAsync(new MasterDetailMenuDetail("home"));
                                }
                            }
                            catch (Exception ex)
                            {
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                                DependencyService.Get<RalneLio.Imessage>().LongAlert(ex.Message.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures in the WaiterTabledata request or its parsing; the nested
                // prepare requests handle their own errors.
                await Task.Delay(50);
                await PopupNavigation.RemovePageAsync(loadingPage);
                DependencyService.Get<RalneLio.Imessage>().LongAlert(ex.Message.ToString());
            }
        }

        private void Seatcount_SelectedItemChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {
            // Stores the picked seat number as an int; the picker offers only the digit strings
            // built in SelectedTable.
            lcGuestCount = Convert.ToInt32((e.NewItem).ToString());
        }

        private void drpBilltype_SelectedItemChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {
            strbillselection = Convert.ToString((e.NewItem).ToString());
            // Mirroring the choice into GlobalValue lets the prepare request in BtnNext_clicked
            // read it.
            GlobalValue.strglobalbilltype = strbillselection;
        }

        private void txtNoofGuests_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text that does not parse as a whole number leaves both the stored total and the
            // label unchanged.
            if (txtNoofGuests.Text != null && txtNoofGuests.Text.Trim() != string.Empty && int.TryParse(txtNoofGuests.Text.Trim(), out int guests))
            {
                // Saved so the constructor can refill the text box the next time this page is
                // created.
                GlobalValue.Tablestoatalseats = guests;
                // Shows the bare number without the "Guest Nos : " prefix until the next refresh
                // or tap rewrites the label.
                lblGuestDetails.Text = txtNoofGuests.Text.Trim();
            }
        }
    }
}
