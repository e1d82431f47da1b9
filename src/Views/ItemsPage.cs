/*
 * Builds the waiter's ordering screen. GetAllItems flattens the fetched menu into one card per
 * variance and collects every customisation, and GetTableDetailbyWaiterid fills the table picker.
 * GetCartCount shows how many grouped cart rows the local database holds, refreshed every five
 * seconds. LoadItems fires these async loaders without awaiting them, after setting the restId and
 * waiterId they read. Card handlers reach their data through fixed child indexes of the card's
 * Grid, so they depend on the item template layout. Adding to the cart needs a table and guest
 * from the pickers and saves a row locally. Subclasses pick the visible cards through ShowItem.
 */
using Newtonsoft.Json;
using Plugin.InputKit.Shared.Controls;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using RalneLio.Controls;
using RalneLio.Model;

namespace RalneLio
{
    // what Home, Multiproduct and Filterproduct share: item cards and their handlers, table and guest pickers, cart count
    public class ItemsPage : ContentPage
    {
        /// <summary>
        /// Tables the waiter serves, filled by GetTableDetailbyWaiterid.
        /// drpTable_SelectedItemChanged reads a table's guest count from here, so the list holds
        /// nothing until that request returns.
        /// </summary>
        List<clTablebilltypeprepare> itemstab;
        /// <summary>
        /// Cart entries merged by GetCartCount. The list is rebuilt from scratch on every call, and
        /// its entry count is what the badge shows.
        /// </summary>
        List<ProductDetails> addcartcount;
        /// <summary>
        /// Cards bound to ProductsList1: one per menu variance from the last GetAllItems run,
        /// already filtered by ShowItem.
        /// </summary>
        protected List<ImgURLlst> items1;
        /// <summary>
        /// Sent as Cus_Id in the menu request; starts at 1.
        /// </summary>
        public int memId = 1;
        public int guestId;
        public int restId;
        /// <summary>
        /// Sent as the System parameter of the menu request.
        /// </summary>
        public string systm = "Waiter";
        public string MemberId;
        /// <summary>
        /// Sent as GustId in the menu request; while null, it adds nothing after the equals sign.
        /// </summary>
        public string GuestId;
        public int waiterId;
        /// <summary>
        /// The table and guest chosen in the pickers, kept as text. While either is empty, adding
        /// to the cart and opening extras stop with an alert.
        /// </summary>
        protected string strselguest = string.Empty;
        protected string strseltable = string.Empty;
        /// <summary>
        /// Table numbers bound to drpTable, in the order the API returned them.
        /// </summary>
        List<string> lstTablenumbers;
        /// <summary>
        /// Guest numbers from 1 up to the chosen table's guest count, bound to drpGuestno.
        /// </summary>
        List<int> lsguestnumber;
        /// <summary>
        /// Customisations collected by GetAllItems, each with its item id, variance id and price.
        /// imgAddvariance_Clicked passes the ones for a single variance to the Extras popup.
        /// </summary>
        protected List<MenuCustomwithprice> lstmenuCustomization;
        /// <summary>
        /// Shared by every request here to read JSON straight from the response stream.
        /// </summary>
        protected JsonSerializer _serializer = new JsonSerializer();
        // the page's named controls, found in its name scope (the pages' own fields of these names hide them)
        Dropdown drpTable => (Dropdown)FindByName("drpTable");
        Dropdown drpGuestno => (Dropdown)FindByName("drpGuestno");
        Span lblcount => (Span)FindByName("lblcount");
        ListView ProductsList1 => (ListView)FindByName("ProductsList1");
        RoundedEditor txtSearch => (RoundedEditor)FindByName("txtSearch");

        // which items the page shows: Home shows them all
        protected virtual bool ShowItem(ImgURLlst item)
        {
            // GetAllItems filters items1 through this method after marking the cards that have
            // customisations, so an override sees imgaddedproduct already set.
            return true;
        }

        /// <summary>
        /// Opens a new home detail page modally rather than popping this one.
        /// </summary>
        public void Back_Click(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new MasterDetailMenuDetail("home"));
        }

        /// <summary>
        /// Both cart buttons end in Mycart_clicked, which opens a new Addtocart page modally.
        /// </summary>
        public void Cart_Clicked(object sender, EventArgs e)
        {
            Mycart_clicked(sender, e);
        }

        // what a page of item cards loads for the logged-in waiter: its items, the waiter's tables, the cart count
        protected void LoadItems()
        {
            // The ids are copied from GlobalValue before the loaders start, because GetAllItems
            // sends restId and GetCartCount queries by waiterId. The loaders are async void and
            // not awaited, so they run side by side and finish in any order.
            restId = GlobalValue.RestuarantId;
            waiterId = GlobalValue.UserId;
            GetAllItems();
            GetTableDetailbyWaiterid();
            GetCartCount();
            StartCartTimer();
        }

        protected void StartCartTimer()
        {
            // Returning true keeps the timer firing every five seconds; each call of this method
            // starts its own timer.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                // GetCartCount writes to the badge label, so it is queued onto the main thread.
                Device.BeginInvokeOnMainThread(GetCartCount);
                return true;
            });
        }

        public void Search_clicked(object sender, EventArgs e)
        {
            // Only null or empty text is refused; text made of spaces still opens the search page.
            if (txtSearch.Text == null || txtSearch.Text == "" || txtSearch.Text == string.Empty)
            {
                return;
            }
            else
            {
                Navigation.PushModalAsync(new SearchPage(txtSearch.Text), true);
            }
        }

        public void Mycart_clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Addtocart());
        }

        public async void GetAllItems()
        {
            // The global list is reset before the connectivity check. An offline run therefore
            // leaves it empty, while lstmenuCustomization keeps the previous load.
            GlobalValue.lstGlobalmenuCustomization = new List<MenuCustomwithprice>();
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            lstmenuCustomization = new List<MenuCustomwithprice>();
            LoaderPage loadingPage = new LoaderPage();
            // Every path after this point (success, empty menu or exception) removes the loader
            // again.
            await PopupNavigation.PushAsync(loadingPage, true);
            try
            {
                string urlPath = string.Empty;
                using (HttpClient _httpClient = new HttpClient())
                {
                    //api call for all menu details
                    urlPath = WebApi.Apiurl() + "Menuitem/Allitemstest?Cus_Id=" + memId + "&GustId=" + GuestId + "&res=" + restId + "&System=" + systm;
                    // Trimming strips surrounding whitespace and double quotes from the built
                    // address.
                    urlPath = urlPath.Trim().Trim('\"');
                    HttpResponseMessage highscoresResponse = await _httpClient.GetAsync(urlPath);
                    // A non-success status throws here and ends in the catch below.
                    highscoresResponse.EnsureSuccessStatusCode();
                    using (var stream = await highscoresResponse.Content.ReadAsStreamAsync())
                    {
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            using (JsonTextReader strJSON = new JsonTextReader(reader))
                            {
                                List<ProductDetails> objects_json = _serializer.Deserialize<List<ProductDetails>>(strJSON);
                                // An empty menu only removes the loader, leaving the previous
                                // cards on screen. A null result throws into the catch.
                                if (objects_json.Count > 0)
                                {
                                    items1 = new List<ImgURLlst>();
                                    // The menu nests four levels: category, item, variance,
                                    // customisation. Cards are built per variance and carry fields
                                    // from the category, item and variance.
                                    for (var i = 0; i < objects_json.Count; i++)
                                    {
                                        ProductDetails _objects = objects_json[i];
                                        for (var j = 0; j < _objects.menuitem.Count; j++)
                                        {
                                            items _objects1 = _objects.menuitem[j];
                                            for (var k = 0; k < _objects1.menuvariance.Count; k++)
                                            {
                                                // Items with several variances and items with one
                                                // take the same steps here and in the else below.
                                                // Each customisation of the variance is recorded,
                                                // then the variance gets its card.
                                                if (_objects1.menuvariance.Count > 1)
                                                {
                                                    menuitems _objects2 = _objects1.menuvariance[k];
                                                    for (var m = 0; m < _objects2.customization.Count; m++)
                                                    {
                                                        MenuCustom _objects4 = _objects2.customization[m];
                                                        if (_objects2.customization.Count > 0)
                                                        {
                                                            // Each customisation goes into both the page list
                                                            // and GlobalValue.lstGlobalmenuCustomization, tagged
                                                            // with the owning item's id and name; a null price
                                                            // becomes 0.
                                                            lstmenuCustomization.Add(new MenuCustomwithprice
                                                            {
                                                                customization = _objects4.customization,
                                                                menuCustomizationId = _objects4.menuCustomizationId,
                                                                menuvVarianceId = _objects4.menuvVarianceId,
                                                                price = _objects4.price ?? 0,
                                                                menuItemId = _objects1.menuItemId,
                                                                Itemname = _objects1.itemName,
                                                            });
                                                            GlobalValue.lstGlobalmenuCustomization.Add(new MenuCustomwithprice
                                                            {
                                                                customization = _objects4.customization,
                                                                menuCustomizationId = _objects4.menuCustomizationId,
                                                                menuvVarianceId = _objects4.menuvVarianceId,
                                                                price = _objects4.price ?? 0,
                                                                menuItemId = _objects1.menuItemId,
                                                                Itemname = _objects1.itemName,
                                                            });
                                                        }
                                                        else
                                                        {
                                                            items1.Add(new ImgURLlst { imgaddedproduct = false, Price = Convert.ToString(_objects2.price), Menuvarincename = _objects2.menuvarianceName, ImageUrl = _objects2.imageUrl, MenuVariance = _objects2.menuVariance, Description = _objects2.description, Subcategoryname = _objects.subCategoryName, Categoryname = _objects.categoryName, subcategoryId = _objects.subCategoryId, menuItem = _objects.menuitem, Itemname = _objects1.itemName, Menuvariance = _objects1.menuvariance, RestId = _objects1.restaurantId, MenuitemId = _objects1.menuItemId, Qauntity = _objects1.quan, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan, Saletax = _objects1.salestax, Hospitaltax = _objects1.hospitalitytax, Othertax = _objects1.othertax, TaxId = _objects1.taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime, Extrasdesc = "" });
                                                        }
                                                    }
                                                    // The card for this variance. The price (as text),
                                                    // variance name, image and description come from the
                                                    // variance; the category names come from the
                                                    // category. Tax, discount and quantity come from the
                                                    // item, and the start and end times from
                                                    // GlobalValue. imgaddedproduct starts false.
                                                    items1.Add(new ImgURLlst { imgaddedproduct = false, Price = Convert.ToString(_objects2.price), Menuvarincename = _objects2.menuvarianceName, ImageUrl = _objects2.imageUrl, MenuVariance = _objects2.menuVariance, Description = _objects2.description, Subcategoryname = _objects.subCategoryName, Categoryname = _objects.categoryName, subcategoryId = _objects.subCategoryId, menuItem = _objects.menuitem, Itemname = _objects1.itemName, Menuvariance = _objects1.menuvariance, RestId = _objects1.restaurantId, MenuitemId = _objects1.menuItemId, Qauntity = _objects1.quan, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan, Saletax = _objects1.salestax, Hospitaltax = _objects1.hospitalitytax, Othertax = _objects1.othertax, TaxId = _objects1.taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime, Extrasdesc = "" });
                                                }
                                                else
                                                {
                                                    menuitems _objects2 = _objects1.menuvariance[k];
                                                    for (var m = 0; m < _objects2.customization.Count; m++)
                                                    {
                                                        MenuCustom _objects4 = _objects2.customization[m];
                                                        if (_objects2.customization.Count > 0)
                                                        {
                                                            lstmenuCustomization.Add(new MenuCustomwithprice
                                                            {
                                                                customization = _objects4.customization,
                                                                menuCustomizationId = _objects4.menuCustomizationId,
                                                                menuvVarianceId = _objects4.menuvVarianceId,
                                                                price = _objects4.price ?? 0,
                                                                menuItemId = _objects1.menuItemId,
                                                                Itemname = _objects1.itemName,
                                                            });
                                                            GlobalValue.lstGlobalmenuCustomization.Add(new MenuCustomwithprice
                                                            {
                                                                customization = _objects4.customization,
                                                                menuCustomizationId = _objects4.menuCustomizationId,
                                                                menuvVarianceId = _objects4.menuvVarianceId,
                                                                price = _objects4.price ?? 0,
                                                                menuItemId = _objects1.menuItemId,
                                                                Itemname = _objects1.itemName,
                                                            });
                                                        }
                                                        else
                                                        {
                                                            items1.Add(new ImgURLlst { imgaddedproduct = false, Price = Convert.ToString(_objects2.price), Menuvarincename = _objects2.menuvarianceName, ImageUrl = _objects2.imageUrl, MenuVariance = _objects2.menuVariance, Description = _objects2.description, Subcategoryname = _objects.subCategoryName, Categoryname = _objects.categoryName, subcategoryId = _objects.subCategoryId, menuItem = _objects.menuitem, Itemname = _objects1.itemName, Menuvariance = _objects1.menuvariance, RestId = _objects1.restaurantId, MenuitemId = _objects1.menuItemId, Qauntity = _objects1.quan, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan, Saletax = _objects1.salestax, Hospitaltax = _objects1.hospitalitytax, Othertax = _objects1.othertax, TaxId = _objects1.taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime, Extrasdesc = "" });
                                                        }
                                                    }
                                                    items1.Add(new ImgURLlst { imgaddedproduct = false, Price = Convert.ToString(_objects2.price), Menuvarincename = _objects2.menuvarianceName, ImageUrl = _objects2.imageUrl, MenuVariance = _objects2.menuVariance, Description = _objects2.description, Subcategoryname = _objects.subCategoryName, Categoryname = _objects.categoryName, subcategoryId = _objects.subCategoryId, menuItem = _objects.menuitem, Itemname = _objects1.itemName, Menuvariance = _objects1.menuvariance, RestId = _objects1.restaurantId, MenuitemId = _objects1.menuItemId, Qauntity = _objects1.quan, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan, Saletax = _objects1.salestax, Hospitaltax = _objects1.hospitalitytax, Othertax = _objects1.othertax, TaxId = _objects1.taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime, Extrasdesc = "" });
                                                }
                                            }
                                        }
                                    }
                                    // Marks the first card whose MenuVariance matches each
                                    // customisation's variance id. Example: customisations 31 and
                                    // 32, both on variance 7, flag the card for variance 7 twice,
                                    // and a variance with no customisations stays false.
                                    if (lstmenuCustomization.Count > 0)
                                    {
                                        for (var i = 0; i < lstmenuCustomization.Count; i++)
                                        {
                                            var index = items1.FindIndex(x => x.MenuVariance == lstmenuCustomization[i].menuvVarianceId);
                                            if (index >= 0)
                                            {
                                                items1[index].imgaddedproduct = true;
                                            }
                                        }
                                    }
                                    // Filtering comes after flagging, so the FindIndex above
                                    // searched the full card list.
                                    items1 = items1.FindAll(ShowItem);
                                    // Cleared first; filldata then binds the new list once the
                                    // loader is gone.
                                    ProductsList1.ItemsSource = null;
                                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                                    filldata();
                                }
                                else
                                {
                                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
               // Any failure, including a bad status or unreadable JSON, shows the same network
               // alert.
               DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
               await PopupNavigation.RemovePageAsync(loadingPage, true);
            }
        }

        public async void filldata()
        {
            // items1 is a plain List, so the ListView shows later edits to it only after
            // ItemsSource is assigned again.
            ProductsList1.ItemsSource = items1;
        }

        /// <summary>
        /// Builds a cart row from the tapped card and the item detail request, registers the guest
        /// under its table and saves the row to the local database. The badge picks up the new row
        /// on the next timer tick.
        /// </summary>
        public async void AddtoCart_Clicked(object sender, EventArgs e)
        {
            // The button sits in the card's outer Grid. Children 4 and 7 are the comments and
            // quantity entries, and children 10, 11 and 12 are the labels holding the variance,
            // customisation and sub category ids. Child 0 leads to the inner grid with the name
            // and price labels. Reordering the item template breaks these casts.
            var grid_grandfather = (Grid)((Button)sender).Parent;

            var grid_father = (Grid)((StackLayout)grid_grandfather.Children[0]).Children[0];

            var lbl_top = (Label)((StackLayout)grid_father.Children[1]).Children[0];
            // In the title label, span 2 holds the variance name and span 4 the customisation
            // name; span 1 of the price label holds the price.
            var varianceSpan = lbl_top.FormattedText.Spans[2];
            var customisationSpan = lbl_top.FormattedText.Spans[4];
            // A card without a customisation gets empty text here, so the span and the label below
            // read as empty rather than null.
            if (customisationSpan.Text == null) { customisationSpan.Text = string.Empty; }
            var priceLabel = (Label)((AbsoluteLayout)((StackLayout)grid_father.Children[0]).Children[0]).Children[1];
            var priceSpan = priceLabel.FormattedText.Spans[1];
            var commentsEntry = (Entry)grid_grandfather.Children[4];
            var lblMenuVariance = (Label)grid_grandfather.Children[10];
            var lblCus = (Label)grid_grandfather.Children[11];

            var lblsubcat = (Label)grid_grandfather.Children[12];
            int intsubcat = Convert.ToInt32(lblsubcat.Text);
            if (lblCus.Text == null) { lblCus.Text = string.Empty; }

            var entqty = (Entry)grid_grandfather.Children[7];
            // Null, blank, non-numeric or zero quantities are refused. Example: "0" or "abc" shows
            // the alert, while "-3" parses to -3 and passes.
            if (entqty.Text == null || entqty.Text.Trim() == string.Empty || !int.TryParse(entqty.Text, out int qty) || qty == 0)
            {
                DisplayAlert("Alert", "Please Enter the Valid Quantity", "OK");
                return;
            }
            char[] MyChar = { ',', '.', '-' };
            // Trimming drops leading and trailing commas, dots and minus signs, so "-3" is stored
            // as "3".
            string DefaultQty = entqty.Text.Trim(MyChar);
            string splCmnts = commentsEntry.Text.Trim();
            // Table and guest are checked before the loader appears, so a refusal leaves no popup
            // behind.
            if (strseltable == null || strseltable == String.Empty)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Table");
                return;
            }
            if (strselguest == null || strselguest == String.Empty)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Guest");
                return;
            }

            int menuvar= Convert.ToInt32(lblMenuVariance.Text.Trim());
            // An empty customisation label means no customisation and becomes id 0, the value
            // GetCartCount treats as uncustomised.
            int CusId = lblCus.Text.Trim() == string.Empty ? 0 : Convert.ToInt32(lblCus.Text.Trim());
            string varncename = varianceSpan.Text == null ? string.Empty : varianceSpan.Text.Trim();
            string Customname = customisationSpan.Text == null ? string.Empty : customisationSpan.Text.Trim();
            // Convert.ToDecimal reads the displayed price using the current culture's number
            // format.
            var Price = Convert.ToDecimal(priceSpan.Text.Trim());
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            try
            {          
                // The button's CommandParameter carries the item id used in the detail request.
                string itemid = Convert.ToString(((Button)sender).CommandParameter);
                string Api = string.Empty;
                using (var _httpClient = new HttpClient())
                {

                    Api = WebApi.Apiurl() + "food/GetItemDetails?ItemID=" + itemid;
                    Api = Api.Trim().Trim('\"');
                    HttpResponseMessage response = await _httpClient.GetAsync(Api);
                    response.EnsureSuccessStatusCode();
                    using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var reader = new System.IO.StreamReader(stream))
                        using (var strJSON = new Newtonsoft.Json.JsonTextReader(reader))
                        {
                            ProductDetail cartItem = new ProductDetail();
                            // Item-wide fields come from the first element of the response; an
                            // empty list throws and ends in the catch with the network alert.
                            // Variance, customisation, price and quantity come from the card
                            // instead.
                            List<ProductDetails> lstItemDetails = _serializer.Deserialize<List<ProductDetails>>(strJSON);
                            cartItem.menuItemId = lstItemDetails[0].menuItemId;
                            cartItem.MenuvarianceId = menuvar;
                            cartItem.CustomizeId = CusId;
                            cartItem.itemName = lstItemDetails[0].itemName;
                            cartItem.CustmizeName = Customname;
                            cartItem.varianceName = varncename;
                            cartItem.description = lstItemDetails[0].description;
                            cartItem.discount = Convert.ToDecimal(lstItemDetails[0].couponAmt);
                            cartItem.discounttype = Convert.ToString(lstItemDetails[0].couponType);
                            cartItem.discountqty = Convert.ToInt32(lstItemDetails[0].discountQuan);
                            cartItem.couponAmt = Convert.ToInt32(lstItemDetails[0].couponAmt);
                            cartItem.couponType = lstItemDetails[0].couponType;
                            cartItem.price = Price;
                            cartItem.imageUrl = lstItemDetails[0].imageUrl;
                            cartItem.saleTax = lstItemDetails[0].salestax;
                            cartItem.hospitaltytax = lstItemDetails[0].hospitalitytax;
                            cartItem.OtherTax = lstItemDetails[0].othertax;
                            // Quantity, comments, guest and table are stored as text, and
                            // GetCartCount later parses the quantity and guest back.
                            cartItem.quantity = DefaultQty;
                            cartItem.splcmnts = splCmnts;
                            cartItem.guestuserId = Convert.ToString(strselguest);
                            cartItem.WaiterId = waiterId;
                            cartItem.Tableno = Convert.ToString(strseltable);
                            cartItem.subCategoryId = intsubcat;

                            // GlobalValue.lsttabenoGuestno keeps one entry per table listing its
                            // guests. Example: guest 2 at table "T4" creates "Guests2", and guest
                            // 3 then makes it "Guests2,3". Guest 2 again is found after removing
                            // "Guests" and splitting on commas, so nothing changes.
                            if (!GlobalValue.lsttabenoGuestno.Any(x => x.tableno == Convert.ToString(strseltable)))
                            {
                                GlobalValue.lsttabenoGuestno.Add(new clTablenosGuestnos { tableno = Convert.ToString(strseltable), Guestnos = "Guests" + strselguest });
                            }
                            else
                            {
                                int Index = GlobalValue.lsttabenoGuestno.FindIndex(x => x.tableno == Convert.ToString(strseltable));
                                if (!GlobalValue.lsttabenoGuestno[Index].Guestnos.Replace("Guests", "").Split(',').Contains(strselguest))
                                {
                                    GlobalValue.lsttabenoGuestno[Index].Guestnos = GlobalValue.lsttabenoGuestno[Index].Guestnos + "," + strselguest;
                                }
                            }
                            await Task.Delay(50);
                            await App.Database.SaveProductDetailsItemAsync(cartItem);
                            DependencyService.Get<Imessage>().LongAlert("Item Added to the Cart");
                            // Only the comments entry is cleared; the quantity and the pickers
                            // keep their values for the next add.
                            commentsEntry.Text = string.Empty;
                            await PopupNavigation.RemovePageAsync(loadingPage, true);
                            return;
                        }
                }
            }
            catch (Exception)
            {
                // Any failure from the request, the parsing or the database write ends here, with
                // the loader removed and a network alert shown.
                await Task.Delay(50);
                await PopupNavigation.RemovePageAsync(loadingPage, true);
                DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
            }
        }

        /// <summary>
        /// The quantity entry is child 7 of the card Grid, the same one AddtoCart_Clicked reads.
        /// </summary>
        public void OnminusqtyClicked(object sender, EventArgs e)
        {
            var grid_father = (Grid)((ImageButton)sender).Parent;
            var quantityEntry = (Entry)grid_father.Children[7];
            // Invalid or zero text is reset to 1 first; then values above 1 drop by one, so 1 is
            // the floor. Example: "3" becomes "2", "1" stays, and "abc" becomes "1".
            if (quantityEntry.Text == null || quantityEntry.Text.Trim() == string.Empty || !int.TryParse(quantityEntry.Text, out int qty) || qty == 0)
            {
                quantityEntry.Text = Convert.ToString(1);
            }

            if (quantityEntry.Text != null && Convert.ToInt32(quantityEntry.Text) > 1)
            {
                quantityEntry.Text = Convert.ToString(Convert.ToInt32(quantityEntry.Text) - 1);
            }
        }
        public void OnplusqtyClicked(object sender, EventArgs e)
        {
            var grid_father = (Grid)((ImageButton)sender).Parent;
            var quantityEntry = (Entry)grid_father.Children[7];
            // Invalid or zero text becomes 1 without incrementing; a valid number goes up by one.
            // Example: "" becomes "1", and "5" becomes "6".
            if (quantityEntry.Text == null || quantityEntry.Text == String.Empty || !int.TryParse(quantityEntry.Text, out int qty) || qty == 0)
            {
                quantityEntry.Text = Convert.ToString(1);
                return;
            }
            quantityEntry.Text = Convert.ToString(Convert.ToInt32(quantityEntry.Text) + 1);
        }
        /// <summary>
        /// Counts the waiter's cart from the local database. Rows for the same menu item and table
        /// (and customisation, when set) merge into one entry, summing quantities and listing
        /// guests. The badge shows the number of entries, not the total quantity.
        /// </summary>
        public async void GetCartCount()
        {
            List<ProductDetail> lstlocalcart = await App.Database.GetItemsguestuserAsync(waiterId);
            addcartcount = new List<ProductDetails>();
            foreach (ProductDetail data in lstlocalcart)
            {
                bool ItemPresent = false;
               
                // A row with a customisation must also match the entry's customisation id to
                // merge.
                if (data.CustomizeId != 0)
                {
                    ItemPresent = addcartcount.Any(x => x.menuItemId == data.menuItemId && x.CustId == data.CustomizeId && x.guestUID != data.guestuserId && x.Tableno == data.Tableno);
                }
                else
                {
                    ItemPresent = addcartcount.Any(x => x.menuItemId == data.menuItemId  && x.guestUID != data.guestuserId && x.Tableno == data.Tableno);
                }
                var itemqty = 0;
                if (ItemPresent)
                {
                    int menualreadyPresentindex=0;
                    var GuestIDexist = Convert.ToInt32(data.guestuserId);
                        if (data.CustomizeId != 0)
                        {
                            // The entry to merge into is found by item and table and, for
                            // customised rows, by variance id as well.
                            menualreadyPresentindex = addcartcount.FindIndex(x => x.menuItemId == data.menuItemId  && x.menuVarianceId == data.MenuvarianceId && x.Tableno == data.Tableno);
                        }
                        else
                        {
                            menualreadyPresentindex = addcartcount.FindIndex(x => x.menuItemId == data.menuItemId  && x.Tableno == data.Tableno);
                        }
                        // Quantities are summed as integers. Example: an entry with Qty "2" plus a
                        // row with quantity "1" becomes "3".
                        var cartQty = Convert.ToInt32(addcartcount[menualreadyPresentindex].Qty);
                        var addedQty = Convert.ToInt32(data.quantity);
                        var Totalqty = addedQty + cartQty;
                        addcartcount[menualreadyPresentindex].Qty = Convert.ToString(Totalqty);

                    string mergedGuests = string.Empty;
                    // The guest is appended only if missing. Example: "Guest 1" becomes "Guest 1 ,
                    // 2" for guest 2. Another row for guest 1 strips "Guest ", splits on commas
                    // and trims, finds "1" and leaves the text unchanged.
                    if (!addcartcount[menualreadyPresentindex].guestUID.Replace("Guest ", "").Split(',').Any(x => x.Trim() == data.guestuserId))
                    {
                        mergedGuests =addcartcount[menualreadyPresentindex].guestUID + " , " + data.guestuserId;
                    }
                    if (mergedGuests!= string.Empty)
                    {
                        addcartcount[menualreadyPresentindex].guestUID = mergedGuests;
                    }
                }
                else
                {
                    // A new entry's Qty is the row's quantity as a decimal string, and its guest
                    // text starts with "Guest ".
                    addcartcount.Add(new ProductDetails()
                    {
                        itemName = data.itemName,
                       VarianceName=data.varianceName,
                        CustomizeName=data.CustmizeName,
                        CustId=data.CustomizeId,
                        menuItemId = data.menuItemId,
                        description = data.description,
                        imageUrl = data.imageUrl,
                        SplCmnts = data.splcmnts,
                        price = Convert.ToString(data.price),
                        discount = Convert.ToString(data.discount),
                        menuVarianceId = data.MenuvarianceId,
                        guestUID = "Guest " + data.guestuserId,
                        Qty = Convert.ToString(Convert.ToDecimal(itemqty) + Convert.ToDecimal(data.quantity)),
                        Tableno = data.Tableno
                    });
                }
            }
            // With zero entries the badge is blanked instead of showing 0.
            if (addcartcount.Count > 0)
            {
                lblcount.Text = Convert.ToString(addcartcount.Count);
            }
            else
            {
                lblcount.Text = string.Empty;
            }
        }
        /// <summary>
        /// Fetches the tables served by GlobalValue.UserId and fills itemstab and the table picker.
        /// When offline, it alerts and leaves both as they were.
        /// </summary>
        public async void GetTableDetailbyWaiterid()
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            try
            {
                string Api = string.Empty;
                // itemstab is reset before the request, so a failed request leaves it empty while
                // the picker keeps its old list.
                itemstab = new List<clTablebilltypeprepare>();
                using (var _httpClient = new HttpClient())
                {
                   
                        Api = WebApi.Apiurl() + "WaiterOrder/api/WaiterOrder/WaiterTabledata?UserID=" + GlobalValue.UserId.ToString();
                    Api = Api.Trim().Trim('\"');
                        HttpResponseMessage response = await _httpClient.GetAsync(Api);
                        response.EnsureSuccessStatusCode();
                        using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var reader = new System.IO.StreamReader(stream))
                        using (var strJSON = new Newtonsoft.Json.JsonTextReader(reader))
                        {
                            List<clTablebilltypeprepare> tables = _serializer.Deserialize<List<clTablebilltypeprepare>>(strJSON);
                            lstTablenumbers = new List<string>();
                            // With no tables returned, the picker keeps its previous list.
                            if (tables.Count > 0)
                            {                               
                                for (int i = 0; i < tables.Count; i++)
                                {
                                    // Only the table number, bill type, guest count and
                                    // preparation order id are kept.
                                    itemstab.Add(new clTablebilltypeprepare
                                    {
                                        tableNo = tables[i].tableNo,
                                        billtype = tables[i].billtype,
                                        gustCount = tables[i].gustCount,
                                        prepareorderid = tables[i].prepareorderid
                                    });
                                    
                                    lstTablenumbers.Add(tables[i].tableNo);
                                }
                                drpTable.ItemsSource = lstTablenumbers;                                
                            }
                        }
                }
            }
            catch (Exception)
            {
                // Any failure, including a bad status, gives the same network alert.
                DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
            }
        }
       
        /// <summary>
        /// Stores the chosen table and rebuilds the guest picker from that table's guest count; a
        /// null item changes nothing.
        /// </summary>
        protected void drpTable_SelectedItemChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {
            if (e.NewItem == null)
            {
                return;
            }
            else
            {
                strseltable = e.NewItem.ToString();
                // Takes the guest count of the first matching table. A table missing from itemstab
                // gives the default value, which builds no guests.
                var guestCount = itemstab.Where(x => x.tableNo == e.NewItem.ToString()).Select(x => x.gustCount).FirstOrDefault();
                int y = 0;
                lsguestnumber = new List<int>();
                // Guest numbers run from 1. Example: a guest count of 3 gives 1, 2, 3.
                for (int i = 0; i < guestCount; i++)
                {
                    y = i + 1;
                    lsguestnumber.Add(y);
                }
                // When a guest list is already bound, its selection is cleared before the new list
                // replaces it.
                if (drpGuestno.ItemsSource != null)
                {
                    drpGuestno.SelectedItem = string.Empty;
                }

                drpGuestno.ItemsSource = lsguestnumber;
            }
        }

        /// <summary>
        /// Stores the chosen guest number as text; a null item keeps the previous choice.
        /// </summary>
        protected void drpGuestno_SelectedItemChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {
            if (e.NewItem == null)
            {
                return;
            }
            else
            {
                strselguest = Convert.ToString(e.NewItem.ToString());
            }
        }

        /// <summary>
        /// Opens the Extras popup for the card's variance, but only once a table, a guest and a
        /// positive waiterId are set.
        /// </summary>
        protected void imgAddvariance_Clicked(object sender, EventArgs e)
        {
            if (strseltable == null || strseltable == String.Empty)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Table");
                return;
            }
            if (strselguest == null || strselguest == String.Empty)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Guest");
                return;
            }
            if (waiterId<=0)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Waiter");
                return;
            }

            // Same card Grid walk as AddtoCart_Clicked; the popup needs the variance id from child
            // 10.
            var grid_grandfather = (Grid)((View)sender).Parent;

            var grid_father = (Grid)((StackLayout)grid_grandfather.Children[0]).Children[0];

            var lbl_top = (Label)((StackLayout)grid_father.Children[1]).Children[0];
            var varianceSpan = lbl_top.FormattedText.Spans[2];
            var customisationSpan = lbl_top.FormattedText.Spans[4];
            if (customisationSpan.Text == null) { customisationSpan.Text = string.Empty; }
            var priceLabel = (Label)((AbsoluteLayout)((StackLayout)grid_father.Children[0]).Children[0]).Children[1];
            var priceSpan = priceLabel.FormattedText.Spans[1];
            var commentsEntry = (Entry)grid_grandfather.Children[4];
            var lblMenuVariance = (Label)grid_grandfather.Children[10];
            var lblCus = (Label)grid_grandfather.Children[11];
            var lblsubcat = (Label)grid_grandfather.Children[12];

            var varianceid = Convert.ToInt32(lblMenuVariance.Text);
            // Passes the customisations of that variance from the last menu load, together with
            // the table, guest and waiter. The push is not awaited, so the handler returns at
            // once.
            _ = PopupNavigation.PushAsync(new Extras(lstmenuCustomization.Where(x => x.menuvVarianceId == varianceid).ToList(), strseltable, strselguest, waiterId), true);
        }
    }
}
