/*
 * Builds and manages a waiter's cart page from the rows stored in the local database, where each
 * row is one guest's order of one dish at one table. OnLoadMember groups rows of the same dish
 * into one line and keeps two lists in step: the displayed addcart and
 * GlobalValue.lstclientsalesorderitems, which is later sent as the order. Quantity buttons, the
 * update button and the remove button change the stored rows and these lists. Checkout runs
 * BtnCheckout_Click, then restime, then waiterCheckout, then waiterPayoutDelivery. waiterCheckout
 * writes the subtotal, tax and net totals into GlobalValue, and waiterPayoutDelivery reads them
 * back when it posts the order and then deletes the sent rows and extras.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalneLio.Model;


namespace RalneLio
{
    public partial class Addtocart : ContentPage
    {
        /// <summary>
        /// Rebuilds both cart lists from the waiter's stored rows. A row merges into an existing
        /// line when the dish, customization and table match. The variance must also match, but
        /// only when there is no customization.
        /// </summary>
        async void OnLoadMember()
        {
            var getlistproduct = await App.Database.GetItemsguestuserAsync(waiterId);

            // Both lists start empty on each load. A merge later finds its line in each list with
            // the same keys, so the two lists must be built together to stay in step.
            addcart = new List<ProductDetails>();
            GlobalValue.lstclientsalesorderitems = new List<clientSalesOrderItems>();

            foreach (var data in getlistproduct)
            {
                bool ismodifier = false;

                // A non-zero CustomizeId identifies the line on its own, so the variance is left
                // out of the match.
                if (data.CustomizeId != 0)
                {
                    // The stored guestUID holds a "Guest " label while data.guestuserId is the
                    // bare id, so the guest condition compares the label with the id.
                    ismodifier = addcart.Any(x => x.menuItemId == data.menuItemId && x.CustId == data.CustomizeId && x.guestUID != data.guestuserId && x.Tableno == data.Tableno);
                }
                else
                {
                    ismodifier = addcart.Any(x => x.menuItemId == data.menuItemId && x.menuVarianceId == data.MenuvarianceId && x.CustId == data.CustomizeId && x.guestUID != data.guestuserId && x.Tableno == data.Tableno);
                }

                // dqty is never changed, so a new line's quantity is just the row's quantity.
                var dqty = 0;

                if (ismodifier)
                {
                    var intindex = 0;
                    var intindexc = 0;

                    var previousguest = Convert.ToInt32(data.guestuserId);
                    if (data.CustomizeId != 0)
                    {
                        // These lookups use the same keys as the match check but drop the guest
                        // test, so they land on the line that made ismodifier true.
                        intindex = addcart.FindIndex(x => x.menuItemId == data.menuItemId && x.CustId == data.CustomizeId && x.Tableno == data.Tableno);
                        intindexc = GlobalValue.lstclientsalesorderitems.FindIndex(x => x.menuItemId == data.menuItemId && x.CustId == data.CustomizeId && x.tableno == data.Tableno);
                    }
                    else
                    {
                        intindex = addcart.FindIndex(x => x.menuItemId == data.menuItemId && x.menuVarianceId == data.MenuvarianceId && x.CustId == data.CustomizeId && x.Tableno == data.Tableno);
                        intindexc = GlobalValue.lstclientsalesorderitems.FindIndex(x => x.menuItemId == data.menuItemId && x.MenuVarianceId == data.MenuvarianceId && x.CustId == data.CustomizeId && x.tableno == data.Tableno);
                    }

                    /// Check Extras is Available

                    var getListExtras = await App.Database.GetItemsextrasbywaiter(data.menuItemId, data.MenuvarianceId, data.Tableno, data.guestuserId);

                    // The merging guest's extras are added to the line's unit price. For example,
                    // a line priced 10 with extras of 1.50 and 0.50 becomes 12.
                    if (getListExtras != null && getListExtras.Count > 0)
                    {
                        decimal? getextraprice = 0;
                        foreach (var extra in getListExtras)
                        {
                            getextraprice += extra.price;
                        }
                        // isExtras is set from this guest's extras total alone, so it overwrites
                        // the value from earlier guests.
                        addcart[intindex].isExtras = getextraprice == 0 ? false : true;
                        GlobalValue.lstclientsalesorderitems[intindexc].isExtras = getextraprice == 0 ? false : true;

                        addcart[intindex].price = Convert.ToString(Convert.ToDecimal(addcart[intindex].price) + getextraprice);
                        GlobalValue.lstclientsalesorderitems[intindexc].Price = Convert.ToDecimal(GlobalValue.lstclientsalesorderitems[intindexc].Price + getextraprice);
                    }

                    // Quantities are stored as strings and summed as integers, e.g. "2" plus "1"
                    // gives "3".
                    var cartQty = Convert.ToInt32(addcart[intindex].Qty) + Convert.ToInt32(data.quantity);
                    var orderItemQty = Convert.ToInt32(GlobalValue.lstclientsalesorderitems[intindexc].Qty) + Convert.ToInt32(data.quantity);

                    addcart[intindex].Qty = Convert.ToString(cartQty);
                    GlobalValue.lstclientsalesorderitems[intindexc].Qty = Convert.ToString(orderItemQty);
                    // A percentage discount is recomputed on the merged quantity with this row's
                    // price: price 10, quantity 3 and discount 15 give 4.5. A flat discount keeps
                    // the value of the line's first row.
                    if (data.discounttype == "P")
                        GlobalValue.lstclientsalesorderitems[intindexc].Discount = Convert.ToString(Convert.ToDecimal(data.price) * orderItemQty * Convert.ToDecimal(data.discount) / 100);

                    var currentguest = string.Empty;
                    var currentguest_s = string.Empty;


                    //Addcart
                    if (!HasGuest(addcart[intindex].guestUID, data.guestuserId))
                    {
                        // The guest id is appended with " , " as the separator, giving for example
                        // "Guest 1 , 2". waiterPayoutDelivery later strips "Guest" and splits this
                        // text on commas.
                        currentguest = addcart[intindex].guestUID + " , " + data.guestuserId;
                    }
                    //GlobalValue.lstclientsalesorderitems

                    if (currentguest != string.Empty)
                    {
                        //AddcartUpdate
                        addcart[intindex].guestUID = currentguest;
                    }
                    // The order-item line gets the same append, checked against its own guest
                    // string.
                    if (!HasGuest(GlobalValue.lstclientsalesorderitems[intindexc].guestUID, data.guestuserId))
                    {
                        currentguest_s = GlobalValue.lstclientsalesorderitems[intindexc].guestUID + " , " + data.guestuserId;
                    }

                    if (currentguest_s != string.Empty)
                    {
                        GlobalValue.lstclientsalesorderitems[intindexc].guestUID = currentguest_s;
                    }

                }
                else
                {
                    // No matching line exists yet, so a new line is added to both lists. Its price
                    // already includes this guest's extras.
                    var getextra = await App.Database.GetItemsextrasbywaiter(data.menuItemId, data.MenuvarianceId, data.Tableno, data.guestuserId);

                    // The total starts at zero, so a row without extras gets isExtras false and
                    // its base price.
                    decimal? getextraprice = Convert.ToDecimal(0);

                    if (getextra != null && getextra.Count > 0)
                    {
                        foreach (var extra in getextra)
                        {
                            getextraprice += extra.price;
                        }
                    }

                    addcart.Add(new ProductDetails
                    {
                        itemName = data.itemName,
                        VarianceName = data.varianceName,
                        CustomizeName = data.CustmizeName,
                        CustId = data.CustomizeId,
                        menuItemId = data.menuItemId,
                        description = data.description,
                        imageUrl = data.imageUrl,
                        SplCmnts = data.splcmnts,
                        price = Convert.ToString(data.price + getextraprice),
                        discount = Convert.ToString(data.discount),
                        menuVarianceId = data.MenuvarianceId,
                        guestUID = "Guest " + data.guestuserId,
                        Qty = Convert.ToString(Convert.ToDecimal(dqty) + Convert.ToDecimal(data.quantity)),
                        Tableno = data.Tableno,
                        isExtras = getextraprice == 0 ? false : true
                    });

                    // A type "P" discount is a percentage of price times quantity: price 8,
                    // quantity 2 and discount 10 give 1.6. Any other type uses the discount value
                    // as a flat amount.
                    var totaldiscount = 0.0M;

                    if (data.discounttype == "P")
                        totaldiscount = ((Convert.ToDecimal(data.price) * Convert.ToDecimal(data.quantity)) * Convert.ToDecimal(data.discount) / 100);
                    else
                        totaldiscount = Convert.ToDecimal(data.discount);

                    // saveclient check out arg

                    GlobalValue.lstclientsalesorderitems.Add(new clientSalesOrderItems
                    {
                        ImageURL = data.imageUrl,
                        itemName = data.itemName,
                        VarianceName = data.varianceName,
                        CustomizeName = data.CustmizeName,
                        CustId = data.CustomizeId,
                        menuItemId = data.menuItemId,
                        MenuVarianceId = data.MenuvarianceId,
                        description = data.description,
                        SplCmnts = data.splcmnts,
                        Discount = Convert.ToString(totaldiscount),
                        Price = Convert.ToDecimal(data.price + getextraprice),
                        guestUID = "Guest " + data.guestuserId,
                        Qty = Convert.ToString(Convert.ToDecimal(dqty) + Convert.ToDecimal(data.quantity)),
                        tableno = data.Tableno,
                        isExtras = getextraprice == 0 ? false : true,
                        salestax = data.saleTax,
                        hospitalitytax = data.hospitaltytax,
                        othertax = data.OtherTax
                    });
                }

            }

            // The count in the label is the number of merged lines, not the total quantity.
            BtnCheckOut.Text = "Place Order (" + Convert.ToString(addcart.Count) + ")";

            // Binding the list fills the cart view. Each cell's buttons read their line back
            // through BindingContext.
            atc.ItemsSource = addcart;

        }
        /// <summary>
        /// Opens the menu page as a modal. The call is not awaited.
        /// </summary>
        public void Continueshop_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new MasterDetailMenuDetail("menu"));
        }

        /// <summary>
        /// Deletes every stored row behind one cart line, for all guests on it, then reloads the
        /// cart. The loader popup is closed on each path, including errors.
        /// </summary>
        async void Removeitemselect(object sender, EventArgs e)
        {
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            try
            {
                var clickDynamicButton = (Button)sender;

                // The button's CommandParameter carries the menu item id, and the bound cart line
                // supplies the variance, customization and table.
                var pid = clickDynamicButton.CommandParameter;
                var intProductid = Convert.ToInt64(pid);


                if (await DisplayAlert("", "Do you want to remove the cart item ? ", "Yes", "No"))
                {
                    var getlistproduct = await App.Database.GetItemsguestuserAsync(waiterId);
                    var cartline = (ProductDetails)clickDynamicButton.BindingContext;

                    // The filter has no guest condition, so the rows of all guests merged into
                    // this line are removed.
                    foreach (var data in getlistproduct.Where(x => x.menuItemId == intProductid && x.MenuvarianceId == cartline.menuVarianceId && x.CustomizeId == cartline.CustId && x.Tableno == cartline.Tableno))
                    {
                        var getListExtras = await App.Database.GetItemsextrasbywaiter(data.menuItemId, data.MenuvarianceId, data.Tableno, data.guestuserId);
                        // Each row's extras are deleted before the row itself, matched by dish,
                        // variance, table and guest.
                        foreach (var extra in getListExtras)
                        {
                            await App.Database.DeleteExtrs(extra);
                        }

                        await App.Database.DeleteProduct(data);
                    }

                    // OnLoadCart rebuilds the page from what is left in the database.
                    OnLoadCart();

                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);

                }
                else
                {
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                }
            }
            catch (Exception ex)
            {
                // The cart is reloaded even after a failure, so the view shows whatever deletions
                // did complete.
                OnLoadCart();

                await Task.Delay(50);
                await PopupNavigation.RemovePageAsync(loadingPage, true);
                DependencyService.Get<Imessage>().LongAlert(ex.Message);
            }

        }
        #region Plus minus Quantity
        public void OnminusqtyClicked(object sender, EventArgs e)
        {
            // The quantity Entry is found by position as child 8 of the cell's Grid. Reordering
            // the cell layout breaks this cast.
            var objEntry = (Entry)((Grid)((ImageButton)sender).Parent).Children[8];
            // An empty field resets to 1, and any other value goes down by one but never below 1.
            // Text that is not a number throws in Convert.ToInt32.
            if (objEntry.Text == null || objEntry.Text.Trim() == string.Empty)
            {
                objEntry.Text = Convert.ToString(1);
            }
            else
            {
                if (objEntry.Text != null && Convert.ToInt32(objEntry.Text) > 1)
                {
                    objEntry.Text = (Convert.ToInt32(objEntry.Text) - 1).ToString();
                }
            }
        }

        public void OnplusqtyClicked(object sender, EventArgs e)
        {
            var objEntry = (Entry)((Grid)((ImageButton)sender).Parent).Children[8];

            // This check does not trim, so a field holding only spaces goes to Convert.ToInt32 and
            // throws.
            if (objEntry.Text == null || objEntry.Text == string.Empty)
            {
                objEntry.Text = Convert.ToString(1);
            }
            else
            {
                objEntry.Text = Convert.ToString(Convert.ToInt32(objEntry.Text) + 1);
            }


        }


        #endregion
        public void back_clicked(object sender, EventArgs e)
        {
            try
            {
                // The navigation call is not awaited.
                Navigation.PushModalAsync(new MasterDetailMenuDetail("menu"));
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
            }

        }

        /// <summary>
        /// Saves the quantity and comments from one cart cell. The new quantity is spread across
        /// the stored rows of the line's guests, and each in-memory line holds the total.
        /// </summary>
        public async void btnUpdate_click(object sender, EventArgs e)
        {
            try
            {

                var clickDynamicButton = (Button)sender;

                var pid = clickDynamicButton.CommandParameter;
                var intProductid = Convert.ToInt64(pid);



                var prodctid = await App.Database.GetItemsprodctAsync(intProductid);

                var prodid = prodctid.proId;
                // Children 6, 8 and 11 of the cell's Grid are taken as the price label, the
                // quantity Entry and the comments Entry.
                var parentGrid = (Grid)clickDynamicButton.Parent;
                var cartline = (ProductDetails)clickDynamicButton.BindingContext;
                var entryComments = (Entry)parentGrid.Children[11];
                var entryQuantity = (Entry)parentGrid.Children[8];

                var labelpriceformat = ((Label)parentGrid.Children[6]).FormattedText.Spans[1];



                // Empty, blank or zero quantities are rejected. The alert is not awaited before
                // returning.
                if (entryQuantity.Text == null || entryQuantity.Text.Trim() == string.Empty || Convert.ToInt32(entryQuantity.Text) == 0)
                {
                    DisplayAlert("Alert", "Please Enter the Valid Quantity", "OK");
                    return;
                }


                // Only commas, dots and minus signs at the ends are trimmed, so "-3" becomes "3"
                // and "5." becomes "5".
                var DefaultQty = entryQuantity.Text.Trim(new Char[] { ',', '.', '-' });
                var splCmnts = entryComments.Text.Trim();





                var formattedprice = labelpriceformat.Text.Trim();

                var apiurl = string.Empty;

                using (HttpClient _httpClient = new HttpClient())
                {
                    // Fetches the item's current details from the web API by menu item id.
                    // EnsureSuccessStatusCode throws on an error status, and the outer catch
                    // reports it.
                    apiurl = WebApi.Apiurl() + "food/GetItemDetails?ItemID=" + intProductid;
                    apiurl = apiurl.Trim().Trim('"');
                    HttpResponseMessage response = await _httpClient.GetAsync(apiurl);
                    response.EnsureSuccessStatusCode();



                    using (var stream = await response.Content.ReadAsStreamAsync())


                    using (var reader = new StreamReader(stream))

                    using (var strJSON = new JsonTextReader(reader))
                    {


                        // Only the first returned item is used. An empty list throws, which the
                        // outer catch reports.
                        var list = _serializer.Deserialize<List<ProductDetails>>(strJSON);
                        ProductDetails vproduct = list[0];

                        // The table comes from the dropdown when it is visible, otherwise from the
                        // table number field.
                        var listproduct = await App.Database.GetItemsguestuseridtolist(drpTable.IsVisible ? drpTable.SelectedItem.ToString() : tablenumber.Text.ToString(), waiterId, vproduct.menuItemId);
                        // Only the rows behind this cart line are kept, one per guest.
                        listproduct = listproduct.Where(x => x.MenuvarianceId == cartline.menuVarianceId && x.CustomizeId == cartline.CustId).ToList();

                        foreach (var data in listproduct)
                        {
                            ProductDetail objProductdetail = new ProductDetail();

                            objProductdetail.menuItemId = vproduct.menuItemId;
                            objProductdetail.MenuvarianceId = data.MenuvarianceId;
                            objProductdetail.CustomizeId = data.CustomizeId;
                            objProductdetail.itemName = vproduct.itemName;
                            objProductdetail.varianceName = data.varianceName;
                            objProductdetail.CustmizeName = data.CustmizeName;
                            objProductdetail.subCategoryId = data.subCategoryId;
                            objProductdetail.description = vproduct.description;
                            objProductdetail.discount = Convert.ToDecimal(vproduct.couponAmt);
                            objProductdetail.discounttype = Convert.ToString(vproduct.couponType);
                            objProductdetail.discountqty = Convert.ToInt32(vproduct.discountQuan);
                            objProductdetail.couponAmt = Convert.ToInt32(vproduct.couponAmt);
                            objProductdetail.couponType = vproduct.couponType;
                            objProductdetail.price = data.price;
                            objProductdetail.imageUrl = vproduct.imageUrl;
                            // The total is split evenly, and the remainder goes to the first rows:
                            // 7 across 3 rows gives 3, 2 and 2.
                            objProductdetail.quantity = Convert.ToString(Convert.ToInt32(DefaultQty) / listproduct.Count + (listproduct.IndexOf(data) < Convert.ToInt32(DefaultQty) % listproduct.Count ? 1 : 0));
                            objProductdetail.splcmnts = splCmnts;
                            objProductdetail.WaiterId = waiterId;
                            objProductdetail.proId = data.proId;

                            objProductdetail.saleTax = vproduct.salestax;
                            objProductdetail.hospitaltytax = vproduct.hospitalitytax;
                            objProductdetail.OtherTax = vproduct.othertax;

                            if (drpTable.IsVisible)
                            {
                                objProductdetail.Tableno = drpTable.SelectedItem.ToString();
                            }
                            else
                            {

                                objProductdetail.Tableno = tablenumber.Text.Trim();

                            }

                            objProductdetail.guestuserId = Convert.ToString(data.guestuserId);

                            // Each stored row gets API values for name, discount and taxes, and
                            // keeps its own price, ids and guest.
                            await App.Database.UpdateProductDetailsItemAsync(objProductdetail);


                            //update the above rows to datatabe and public list

                            var intindex = 0;
                            var intindexc = 0;

                            // The same key rule as OnLoadMember locates the line in both in-memory
                            // lists.
                            if (objProductdetail.CustomizeId != 0)
                            {
                                intindex = addcart.FindIndex(x => x.menuItemId == vproduct.menuItemId && x.CustId == objProductdetail.CustomizeId && x.Tableno == objProductdetail.Tableno);
                                intindexc = GlobalValue.lstclientsalesorderitems.FindIndex(x => x.menuItemId == vproduct.menuItemId && x.CustId == objProductdetail.CustomizeId && x.tableno == objProductdetail.Tableno);
                            }
                            else
                            {
                                intindex = addcart.FindIndex(x => x.menuItemId == vproduct.menuItemId && x.menuVarianceId == objProductdetail.MenuvarianceId && x.CustId == objProductdetail.CustomizeId && x.Tableno == objProductdetail.Tableno);
                                intindexc = GlobalValue.lstclientsalesorderitems.FindIndex(x => x.menuItemId == vproduct.menuItemId && x.MenuVarianceId == objProductdetail.MenuvarianceId && x.CustId == objProductdetail.CustomizeId && x.tableno == objProductdetail.Tableno);
                            }


                            // The in-memory line stores the full quantity, not the guest's share,
                            // because it represents all merged guests.
                            addcart[intindex].Qty = Convert.ToString(DefaultQty);
                            GlobalValue.lstclientsalesorderitems[intindexc].Qty = Convert.ToString(DefaultQty);
                            // Price 10, quantity 4 and discount 5 with type "P" give a discount of
                            // 2.
                            if (objProductdetail.discounttype == "P")
                                GlobalValue.lstclientsalesorderitems[intindexc].Discount = Convert.ToString(objProductdetail.price * Convert.ToDecimal(DefaultQty) * objProductdetail.discount / 100);
                            addcart[intindex].SplCmnts = Convert.ToString(splCmnts);
                            GlobalValue.lstclientsalesorderitems[intindexc].SplCmnts = Convert.ToString(splCmnts);


                        }

                        // The toast appears after the loop, even when no stored row matched.
                        DependencyService.Get<Imessage>().LongAlert("Item Updated");

                    }
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message);

            }
        }

        /// <summary>
        /// With the table dropdown visible, a table must be chosen before checkout.
        /// </summary>
        public async void BtnCheckout_Click(object sender, EventArgs e)
        {

            if (drpTable.IsVisible)
            {
                if (drpTable.SelectedItem == null || drpTable.SelectedItem.ToString() == string.Empty)
                {
                    DependencyService.Get<Imessage>().LongAlert("Please Select the Table");
                    return;
                }
            }


            // Only "Yes" continues to restime. "No" only closes the dialog.
            var placeOrder = await DisplayAlert("", "Do you want Continue Ordering or Checkout item from the cart ? ", "Yes", "No");
            countd = 0;
            if (placeOrder)
            {
                restime();
            }



        }

        /// <summary>
        /// Checks connectivity, a non-empty cart and the restaurant's opening window before
        /// waiterCheckout.
        /// </summary>
        public void restime()
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }

            if (addcart.Count <= 0)
            {
                DisplayAlert("Alert", "Please Add the Product in cart", "Ok");
                return;
            }

            try
            {
                // An empty start or end time skips the opening-hours check entirely.
                if (GlobalValue.EndTime != string.Empty && GlobalValue.startTime != string.Empty)
                {
                    var resEndTime = Convert.ToDateTime(GlobalValue.EndTime);
                    var resStart = Convert.ToDateTime(GlobalValue.startTime);
                    // The current time is cut to whole minutes, so 21:59:40 is compared as 21:59.
                    var systemTime = TimeSpan.FromMinutes(Math.Floor(DateTime.Now.TimeOfDay.TotalMinutes));
                    // When start is after end, the window crosses midnight. With 22:00 to 02:00,
                    // 03:00 is rejected because it is before 22:00 and after 02:00, while 23:30
                    // passes.
                    if (resStart.TimeOfDay <= resEndTime.TimeOfDay ? (systemTime < resStart.TimeOfDay || systemTime > resEndTime.TimeOfDay) : (systemTime < resStart.TimeOfDay && systemTime > resEndTime.TimeOfDay))
                    {
                        DependencyService.Get<Imessage>().LongAlert("Please place the Order during restaurant time");
                        return;
                    }
                }

                waiterCheckout();
            }
            catch (Exception e)
            {
                // Any exception here, including an unparseable time string, is shown as a network
                // failure.
                DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
            }
        }

        /// <summary>
        /// Computes subtotal, tax and net totals into GlobalValue from the stored rows, then starts
        /// waiterPayoutDelivery.
        /// </summary>
        public async void waiterCheckout()
        {

            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }

            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            try
            {
                var getlistproduct = await App.Database.GetItemsguestuserAsync(waiterId);
                // Only rows whose table appears in the current order items are counted.
                getlistproduct = getlistproduct.Where(x => GlobalValue.lstclientsalesorderitems.Any(y => y.tableno == x.Tableno)).ToList();

                // This local list only drives the totals. The displayed addcart field stays
                // unchanged.
                var addcart = new List<ProductDetails>();

                var totalamt = 0.0M;
                var taxpercent = 0.0M;

                if (getlistproduct.Count > 0)
                {
                    foreach (var data in getlistproduct)
                    {
                        var ismenucontains = false;

                        // A variance id of 0 means the item is matched by menu item alone.
                        if (data.MenuvarianceId != 0)
                        {
                            ismenucontains = addcart.Any(x => x.menuItemId == data.menuItemId && x.menuVarianceId == data.MenuvarianceId && x.guestUID != data.guestuserId);
                        }
                        else
                        {
                            ismenucontains = addcart.Any(x => x.menuItemId == data.menuItemId && x.guestUID != data.guestuserId);
                        }

                        var previousQty = string.Empty;

                        if (ismenucontains)
                        {
                            var intindex = 0;
                            var previousguest = Convert.ToInt32(data.guestuserId);
                            if (data.MenuvarianceId != 0)
                            {
                                intindex = addcart.FindIndex(x => x.menuItemId == data.menuItemId && x.menuVarianceId == data.MenuvarianceId);
                            }
                            else
                            {
                                intindex = addcart.FindIndex(x => x.menuItemId == data.menuItemId);

                            }

                            // A merged row adds its quantity and guest to the line, and the line
                            // price becomes quantity times this row's unit price.
                            var cartQty = Convert.ToInt32(addcart[intindex].Qty) + Convert.ToInt32(data.quantity);
                            addcart[intindex].Qty = Convert.ToString(cartQty);

                            var currentguest = addcart[intindex].guestUID + " , " + data.guestuserId;

                            addcart[intindex].guestUID = currentguest;

                            var itemtax = 0.0M;

                            itemtax = data.saleTax + data.hospitaltytax + data.OtherTax;


                            var Amount = Math.Round((Convert.ToDecimal(addcart[intindex].Qty) * data.price), 2);

                            addcart[intindex].price = Convert.ToString(Amount);
                            // Tax is each row's quantity times price times the summed tax rates,
                            // divided by 100 and rounded to 2 places per row, then added to the
                            // running total.
                            taxpercent += Math.Round(Convert.ToDecimal(data.quantity) * data.price * itemtax / 100, 2);
                            GlobalValue.taxpercent = taxpercent;
                            totalamt += Math.Round(Convert.ToDecimal(data.quantity) * data.price, 2);
                            GlobalValue.Subtotal = totalamt;

                        }
                        else
                        {

                            var itemtax = 0.0M;

                            itemtax = data.saleTax + data.hospitaltytax + data.OtherTax;

                            // previousQty is always empty here, so Amount is just quantity times
                            // price, rounded to 2 places.
                            var Amount = Math.Round((Convert.ToDecimal(previousQty == string.Empty ? data.quantity : Convert.ToString(Convert.ToDecimal(previousQty) + Convert.ToDecimal(data.quantity))) * data.price), 2);

                            addcart.Add(new ProductDetails
                            {
                                itemName = data.itemName,
                                VarianceName = data.varianceName,
                                CustomizeName = data.CustmizeName,
                                menuItemId = data.menuItemId,
                                menuVarianceId = data.MenuvarianceId,
                                price = Convert.ToString(Amount),
                                Qty = previousQty == string.Empty ? data.quantity : Convert.ToString(Convert.ToDecimal(previousQty) + Convert.ToDecimal(data.quantity)),
                                SplCmnts = data.splcmnts
                            });
                            taxpercent += Math.Round(Convert.ToDecimal(data.quantity) * data.price * itemtax / 100, 2);
                            GlobalValue.taxpercent = taxpercent;
                            totalamt += (Amount);
                            GlobalValue.Subtotal = totalamt;
                        }
                    }
                    // Extras are added once for each distinct dish, variance, table and guest
                    // combination, so duplicate rows do not count them twice.
                    foreach (var guestitem in getlistproduct.Select(x => new { x.menuItemId, x.MenuvarianceId, x.Tableno, x.guestuserId }).Distinct())
                    {
                        foreach (var extra in await App.Database.GetItemsextrasbywaiter(guestitem.menuItemId, guestitem.MenuvarianceId, guestitem.Tableno, guestitem.guestuserId))
                        {
                            // A null extra price counts as 0. Extras raise the subtotal but are
                            // not taxed.
                            totalamt += extra.price ?? 0;
                        }
                    }
                    GlobalValue.Subtotal = totalamt;

                    // Example: 2 × 12.50 at 8% tax gives 25.00 and 2.00, and a 1.50 extra makes
                    // the subtotal 26.50 and the net 28.50.
                    Ordertotal = GlobalValue.Subtotal + taxpercent;
                    npay = Ordertotal;
                    GlobalValue.NetAmount = npay;

                    // waiterPayoutDelivery is not awaited and opens its own loader, so this loader
                    // can close while the order is still being posted.
                    waiterPayoutDelivery();

                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);


                }
                else
                {
                    // With nothing stored for the order's tables, the waiter is sent back to the
                    // home page.
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                    DependencyService.Get<Imessage>().LongAlert("Please add the Items in Cart");
                    Navigation.PushModalAsync(new MasterDetailMenuDetail("home"));
                }


            }
            catch (Exception exc)
            {
                await Task.Delay(50);
                await PopupNavigation.RemovePageAsync(loadingPage, true);
                DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
            }
        }

        /// <summary>
        /// A cleared selection is ignored. A new table reloads the cart for that table.
        /// </summary>
        private void drpTable_SelectedItemChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {
            if (e.NewItem == null)
            {
                return;
            }
            else
            {
                OnLoadcartUpdate(e.NewItem.ToString());
            }
        }

        private void imgAddvariance_Clicked(object sender, EventArgs e)
        {
            // The bound cart line gives the variance and table, and the CommandParameter gives the
            // menu item id.
            var cartline = (ProductDetails)((ImageButton)sender).BindingContext;
            var menuitemid = Convert.ToInt32(((ImageButton)sender).CommandParameter);
            // Only the word "Guest" is removed, so a merged line passes text such as "1 , 2" as
            // the guest.
            var strguest = cartline.guestUID.Replace("Guest", string.Empty).Trim();

            // Opens the extras popup with the customizations listed for this item and variance.
            // The push is fire-and-forget.
            _ = PopupNavigation.PushAsync(new Extras(GlobalValue.lstGlobalmenuCustomization.Where(x => x.menuItemId == menuitemid && x.menuvVarianceId == cartline.menuVarianceId).ToList(), cartline.Tableno, strguest, waiterId), true);
        }

        // Sends the cart (GlobalValue.lstclientsalesorderitems and the totals of waiterCheckout) as the table's order.
        public async void waiterPayoutDelivery()
        {
            // Every failure path, and an empty or "[]" reply, closes the loader and shows the same
            // failure toast.
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            try
            {
                // The table is read the same way as in btnUpdate_click, from the dropdown or the
                // table field.
                var strtableno = drpTable.IsVisible ? drpTable.SelectedItem.ToString() : tablenumber.Text.Trim();
                // With no entry for this table, the bill type comes from GlobalValue and the guest
                // count is 0.
                var tablebilltype = itemstab.Where(x => x.tableNo == strtableno).FirstOrDefault();
                var lstsentproduct = new List<ProductDetail>();
                var lstsentextras = new List<clExtras>();
                var lstorderitems = new List<object>();

                foreach (var item in GlobalValue.lstclientsalesorderitems)
                {
                    var lstitemextras = new List<object>();
                    // The guest text becomes separate ids: "Guest 1 , 2" yields "1" and "2", and
                    // duplicates are dropped.
                    foreach (var guest in item.guestUID.Replace("Guest", string.Empty).Split(',').Select(x => x.Trim()).Distinct())
                    {
                        // Each extra is added to the item's payload and also kept, so it can be
                        // deleted after a successful post.
                        var getListExtras = await App.Database.GetItemsextrasbywaiter(Convert.ToInt32(item.menuItemId), Convert.ToInt32(item.MenuVarianceId), item.tableno, guest);
                        foreach (var extra in getListExtras)
                        {
                            lstitemextras.Add(new { ShortName = extra.shortName, Price = extra.price ?? 0, GuestuserId = extra.guestuserId });
                            lstsentextras.Add(extra);
                        }
                    }

                    // The stored rows are matched by table, waiter, item and variance, without the
                    // customization.
                    var listproduct = (await App.Database.GetItemsguestuseridtolist(item.tableno, waiterId, Convert.ToInt32(item.menuItemId))).Where(x => x.MenuvarianceId == item.MenuVarianceId).ToList();
                    lstsentproduct.AddRange(listproduct);

                    // The unit price sent is the first stored row's price. If no row is found, the
                    // index throws and the catch reports a failure.
                    lstorderitems.Add(new
                    {
                        ItemName = item.itemName,
                        VarianceName = item.VarianceName,
                        MenuItemId = item.menuItemId,
                        MenuVarianceId = item.MenuVarianceId,
                        Price = listproduct[0].price,
                        Qty = item.Qty,
                        SplCmnts = item.SplCmnts,
                        GuestUID = item.guestUID,
                        Tableno = item.tableno,
                        Salestax = item.salestax,
                        Hospitalitytax = item.hospitalitytax,
                        Othertax = item.othertax,
                        Discount = item.Discount,
                        Extras = lstitemextras
                    });
                }

                // The totals come from GlobalValue as written by waiterCheckout, so this must run
                // after that computation.
                var objorder = new
                {
                    UserId = waiterId,
                    RestaurantId = RestId,
                    TableNo = strtableno,
                    Billtype = tablebilltype == null ? GlobalValue.strglobalbilltype : tablebilltype.billtype,
                    GustCount = tablebilltype == null ? 0 : tablebilltype.gustCount,
                    Subtotal = GlobalValue.Subtotal,
                    Tax = GlobalValue.taxpercent,
                    NetAmount = GlobalValue.NetAmount,
                    Items = lstorderitems
                };

                string myApiUrl = string.Empty;
                using (var _httpClient = new HttpClient())
                {
                    myApiUrl = WebApi.Apiurl() + "WaiterOrder/api/WaiterOrder/WaiterPayoutDelivery";
                    myApiUrl = myApiUrl.Trim().Trim('"');
                    var content = new StringContent(JsonConvert.SerializeObject(objorder), Encoding.UTF8, "application/json");
                    HttpResponseMessage _response = await _httpClient.PostAsync(myApiUrl, content);
                    _response.EnsureSuccessStatusCode();
                    // Quotes are stripped from the reply before it is checked.
                    var strresult = (await _response.Content.ReadAsStringAsync()).Replace("\"", "");

                    // An empty reply or "[]" counts as failure, so nothing is deleted and the cart
                    // stays intact.
                    if (strresult.Trim() == string.Empty || strresult.Trim() == "[]")
                    {
                        await Task.Delay(50);
                        await PopupNavigation.RemovePageAsync(loadingPage, true);
                        DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                        return;
                    }

                    // Stored rows and extras are deleted only after the server accepted the order.
                    foreach (var data in lstsentproduct)
                    {
                        await App.Database.DeleteProduct(data);
                    }
                    foreach (var extra in lstsentextras)
                    {
                        await App.Database.DeleteExtrs(extra);
                    }
                    // The global order list is cleared so the next cart starts empty, and the app
                    // then moves to the orders page.
                    GlobalValue.lstclientsalesorderitems = new List<clientSalesOrderItems>();

                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                    DependencyService.Get<Imessage>().LongAlert("Order Placed Successfully.");
                    await Navigation.PushModalAsync(new MasterDetailMenuDetail("Myord"));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including an HTTP error status, closes the loader and leaves
                // local data untouched.
                await Task.Delay(50);
                await PopupNavigation.RemovePageAsync(loadingPage, true);
                DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
            }
        }
    }
}
