/*
 * Runs a menu search for the waiter app and lets the waiter add a found item to the local cart for
 * a chosen table and guest. The constructor fills the search boxes and copies the user, restaurant
 * and guest ids from GlobalValue, then starts the search, which fetches results from the web API
 * and binds one row per menu variance to ProductsList1. Each row's add-to-cart button reads its
 * values back out of the row's visual tree, fetches the item's details, and saves the merged
 * record to App.Database. Both requests show a LoaderPage popup and take it down again on success,
 * on an empty result and on any exception.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalneLio.Model;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ItemsPage
    {
        public int guestuserId = 1;
        List<ProductDetails> addcart;
        /// <summary>
        /// Restaurant id copied from GlobalValue.RestuarantId in the constructor and sent as the
        /// ResId query parameter of the search.
        /// </summary>
        public int RestId;
        /// <summary>
        /// Guest member id copied from GlobalValue.GuestMemberId and sent as the Gust query
        /// parameter; zero leaves Guestid null.
        /// </summary>
        public int guestid;
        /// <summary>
        /// Sent as the User query parameter of the search; null in a string concatenation adds
        /// nothing, so the parameter goes out empty.
        /// </summary>
        public string memberId;
        public string Guestid;

        public SearchPage(string text)
        {
            InitializeComponent();
            // The template must be set before results arrive, because the add-to-cart handler
            // depends on the exact child order of the cell it creates.
            ProductsList1.ItemTemplate = new DataTemplate(CreateSearchItemCell);
            txtSearch.Text = text;
            Searchtext.Text = text;
            this.waiterId = GlobalValue.UserId;
            this.RestId = GlobalValue.RestuarantId;
            this.guestid = GlobalValue.GuestMemberId;
            lblUserName.Text = GlobalValue.MemberName;

            // Runs after txtSearch, RestId and guestid are set, because the search reads all
            // three; it is async void and not awaited, so the constructor carries on while the
            // request runs.
            GetSearchDetails();
            GetTableDetailbyWaiterid();
            StartCartTimer();
            Location.Text = GlobalValue.storeLocation;

        }

        public void SideMenu_Clicked(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns before the menu page finishes
            // opening.
            Navigation.PushModalAsync(new MasterDetailMenuMaster());
        }

        public new async void AddtoCart_Clicked(object sender, EventArgs e)
        {

            // The row's values are found by position in the cell layout, not by name: the button's
            // parent grid holds a StackLayout whose first child is a header grid, and the header's
            // second child holds the name label; changing the template's child order breaks every
            // cast and index below.
            Grid cardGrid = (Grid)((Button)sender).Parent;
            Grid headerGrid = (Grid)((StackLayout)cardGrid.Children[0]).Children[0];
            Label nameLabel = (Label)((StackLayout)headerGrid.Children[1]).Children[0];




            // The name label's formatted text holds the variance name in span 2 and the
            // customisation name in span 4; a null customisation is set to empty so later trims do
            // not throw.
            var varianceSpan = nameLabel.FormattedText.Spans[2];
            var customisationSpan = nameLabel.FormattedText.Spans[4];
            if (customisationSpan.Text == null)
            {
                customisationSpan.Text = string.Empty;
            }
            // Price is span 1 of the second label inside the AbsoluteLayout in the header's first
            // StackLayout, and is later parsed with Convert.ToDecimal.
            var priceSpan = ((Label)((AbsoluteLayout)((StackLayout)headerGrid.Children[0]).Children[0]).Children[1]).FormattedText.Spans[1];
            // In the card grid, child 4 is the comments entry, 7 the quantity entry, 10 the
            // variance id, 11 the customisation id and 12 the subcategory id.
            Entry commentsEntry = (Entry)cardGrid.Children[4];
            Label lblMenuVariance = (Label)cardGrid.Children[10];
            Label lblCustomId = (Label)cardGrid.Children[11];

            Label lblsub = (Label)cardGrid.Children[12];
            // This conversion runs before any validation and outside the try block.
            int intsubcat = Convert.ToInt32(lblsub.Text);

            if (lblCustomId.Text == null)
            {
                lblCustomId.Text = string.Empty;
            }
            Entry Quan = (Entry)cardGrid.Children[7];
            // Rejects null, blank, non-integer and zero quantities; int.TryParse accepts a leading
            // sign, so "-2" passes this check.
            if (Quan.Text == null || Quan.Text.Trim() == string.Empty || !int.TryParse(Quan.Text, out int qty) || qty == 0)
            {
                await DisplayAlert("Alert", "Please Enter the Valid Quantity", "OK");
                return;
            }

            char[] charsToTrim = { ',', '.', '-' };//Trim special symbols
            // Strips commas, dots and dashes from both ends, so a quantity typed as "-2" is stored
            // as "2".
            string DefaultQty = Quan.Text.Trim(charsToTrim);
            string splCmnts = commentsEntry.Text.Trim();
            // A table and then a guest must both be selected before anything is fetched; each
            // missing selection shows a toast and stops the add.
            if (strseltable == null || strseltable == string.Empty)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Table");
                return;
            }
            if (strselguest == null || strselguest == string.Empty)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Guest");
                return;
            }

            int menuVarianceId= Convert.ToInt32(lblMenuVariance.Text.Trim());
            // A blank customisation id means no customisation and becomes 0.
            int CusId = lblCustomId.Text.Trim() == string.Empty ? 0 : Convert.ToInt32(lblCustomId.Text.Trim());
            var varianceName = varianceSpan.Text != null ? varianceSpan.Text.Trim() : string.Empty;
            string Customname = customisationSpan.Text == null ? string.Empty : customisationSpan.Text.Trim();
            var price = Convert.ToDecimal(priceSpan.Text.Trim());

            LoaderPage loadingPage = new LoaderPage();
            // The loader goes up only after all checks pass, so an early return never leaves a
            // popup open.
            await PopupNavigation.PushAsync(loadingPage, true);

            try
            {
                // The button's CommandParameter carries the menu item id used to fetch the item's
                // details.
                string itemid = Convert.ToString(((Button)sender).CommandParameter);
                var apicall = string.Empty;

                using (var _httpClient = new HttpClient())
                {
                    apicall = WebApi.Apiurl() + "Food/GetItemDetails?ItemID=" + itemid;
                    apicall = apicall.Trim().Trim(new Char[] { '"' });
                    HttpResponseMessage response = await _httpClient.GetAsync(apicall);
                    response.EnsureSuccessStatusCode();

                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    using (JsonTextReader strJSON = new JsonTextReader(reader))
                    {
                        ProductDetail objProductdetail = new ProductDetail();
                        var _result_contents = _serializer.Deserialize<List<ProductDetails>>(strJSON);
                        // Only the first element of the response is used; an empty list throws
                        // here and ends in the network-failure toast.
                        ProductDetails pdm = _result_contents[0];
                        // Names, description, coupon and tax fields come from the server, while
                        // the variance, customisation, price, quantity and comments come from the
                        // card and the selections, so the saved price is the one shown in the row.
                        objProductdetail.menuItemId = pdm.menuItemId;
                        objProductdetail.MenuvarianceId = menuVarianceId;
                        objProductdetail.CustomizeId = CusId;
                        objProductdetail.itemName = pdm.itemName;
                        objProductdetail.CustmizeName = Customname;
                        objProductdetail.varianceName = varianceName;
                        objProductdetail.description = pdm.description;
                        objProductdetail.discount = Convert.ToDecimal(pdm.couponAmt);
                        objProductdetail.discounttype = Convert.ToString(pdm.couponType);
                        objProductdetail.discountqty = Convert.ToInt32(pdm.discountQuan);
                        objProductdetail.couponAmt = Convert.ToInt32(pdm.couponAmt);
                        objProductdetail.couponType = pdm.couponType;
                        objProductdetail.price = price;
                        objProductdetail.imageUrl = pdm.imageUrl;
                        objProductdetail.saleTax = pdm.salestax;
                        objProductdetail.hospitaltytax = pdm.hospitalitytax;
                        objProductdetail.OtherTax = pdm.othertax;
                        objProductdetail.quantity = DefaultQty;
                        objProductdetail.splcmnts = splCmnts;
                        objProductdetail.guestuserId = Convert.ToString(strselguest);
                        objProductdetail.WaiterId = waiterId;
                        objProductdetail.Tableno = Convert.ToString(strseltable);
                        objProductdetail.subCategoryId = intsubcat;

                        //Get the GuestNo sequences for Tableno
                        if (!GlobalValue.lsttabenoGuestno.Any(x => x.tableno == Convert.ToString(strseltable)))
                        {
                            GlobalValue.lsttabenoGuestno.Add(new clTablenosGuestnos()
                            {
                                tableno = Convert.ToString(strseltable),
                                Guestnos = "Guests" + strselguest
                            });
                        }
                        else
                        {
                            int indexOfGuestTableno = GlobalValue.lsttabenoGuestno.FindIndex(x => x.tableno == Convert.ToString(strseltable));
                            // The prefix is removed before splitting, so the first guest number
                            // compares as "2" and not as "Guests2".
                            if (!GlobalValue.lsttabenoGuestno[indexOfGuestTableno].Guestnos.Replace("Guests", "").Split(',').Contains(strselguest))
                            {
                                GlobalValue.lsttabenoGuestno[indexOfGuestTableno].Guestnos =  GlobalValue.lsttabenoGuestno[indexOfGuestTableno].Guestnos + ',' + strselguest;
                            }

                        }
                        await Task.Delay(50);

                        // The record is written to the local database only after the table and
                        // guest bookkeeping above has been done.
                        await App.Database.SaveProductDetailsItemAsync(objProductdetail);
                        DependencyService.Get<Imessage>().LongAlert("Item Added to the Cart");
                        await PopupNavigation.RemovePageAsync(loadingPage, true);
                    }

                }

            }
            catch (Exception ex)
            {
                // Any failure in the request, parsing or save lands here: the loader is removed
                // and a generic network-failure toast is shown.
                await Task.Delay(50);
                await PopupNavigation.RemovePageAsync(loadingPage, true);
                DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
            }
        }
        public async void GetSearchDetails()
        {
            // The customisation list is rebuilt on every search, so flags from an earlier search
            // cannot mark rows in this one.
            lstmenuCustomization = new List<MenuCustomwithprice>();
            // Without internet the method returns before the loader is pushed, so there is no
            // popup to remove.
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            var apicall = string.Empty;
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            // Guestid keeps a string copy of the guest id, or null when no guest is set; the query
            // below sends guestid itself.
            if (guestid == 0)
            {
                Guestid = null;
            }
            else
            {
                Guestid = Convert.ToString(GlobalValue.GuestMemberId);
            }
            using (var _httpClient = new HttpClient())
            {
                JsonSerializer _serializer = new JsonSerializer();
                try
                {
                    // Only the search text is URL-escaped; the ids are added as they are, and
                    // System=Waiter is always sent.
                    apicall = WebApi.Apiurl() + "Menuitem/Searchresult?search=" + Uri.EscapeDataString(txtSearch.Text.Trim()) + "&ResId=" + RestId.ToString() + "&User=" + memberId + "&Gust=" + guestid.ToString() + "&System=Waiter";
                    apicall = apicall.Trim().Trim(new Char[] { '"' });
                    HttpResponseMessage response = await _httpClient.GetAsync(apicall);
                    response.EnsureSuccessStatusCode();

                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    using (JsonTextReader json = new JsonTextReader(reader))
                    {
                        var _result_contents = _serializer.Deserialize<List<items>>(json);
                        // An empty result leaves the earlier ItemsSource in place and shows a "No
                        // Records Found" alert.
                        if (_result_contents.Count > 0)
                        {
                            items1 = new List<ImgURLlst>();
                            for (var index = 0; index < _result_contents.Count; index++)
                            {
                                var _result = _result_contents[index];
                                // Each variance of each item becomes its own row, so an item with
                                // three variances shows as three rows sharing the item's name,
                                // taxes and discount fields.
                                for (int i = 0; i < _result.menuvariance.Count; i++)
                                {
                                    // Either branch collects the variance's customisations and
                                    // adds one row for the variance; subcategoryId -1 and an empty
                                    // subcategory name mark rows that came from a search.
                                    if (_result.menuvariance.Count > 1)
                                    {
                                        var variance = _result.menuvariance[i];
                                        for (int j = 0; j < variance.customization.Count; j++)
                                        {
                                            var customisation = variance.customization[j];
                                            if (variance.customization.Count > 0)
                                            {
                                                { lstmenuCustomization.Add(new MenuCustomwithprice { customization = (customisation).customization, menuCustomizationId = (customisation).menuCustomizationId, price = ((customisation).price == null) ? (decimal?)0.00 : (customisation).price, menuItemId = _result.menuItemId, menuvVarianceId = (customisation).menuvVarianceId, Itemname = _result.itemName }); }
                                            }
                                        }

                                        items1.Add(new ImgURLlst { imgaddedproduct = false, Price = Convert.ToString(variance.price), Menuvarincename = variance.menuvarianceName, ImageUrl = variance.imageUrl, MenuVariance = variance.menuVariance, Description = variance.description, Subcategoryname = string.Empty, subcategoryId = -1, menuItem = null, Itemname = _result.itemName, Menuvariance = _result.menuvariance, RestId = (_result).restaurantId, MenuitemId = (_result).menuItemId, Qauntity = (_result).quan, Discountamt = (_result).discountAmt, Discounttype = (_result).discountType, Discountquan = (_result).discountQuan, Saletax = (_result).salestax, Hospitaltax = (_result).hospitalitytax, Othertax = (_result).othertax, TaxId = (_result).taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime, Extrasdesc = "" });
                                    }
                                    else
                                    {
                                        var variance = _result.menuvariance[i];
                                        for (int j = 0; j < variance.customization.Count; j++)
                                        {
                                            var customisation = variance.customization[j];
                                            if (variance.customization.Count > 0)
                                            {
                                                { lstmenuCustomization.Add(new MenuCustomwithprice { customization = (customisation).customization, menuCustomizationId = (customisation).menuCustomizationId, price = ((customisation).price == null) ? (decimal?)0.00 : (customisation).price, menuItemId = _result.menuItemId, menuvVarianceId = (customisation).menuvVarianceId, Itemname = _result.itemName }); }
                                            }
                                        }

                                        items1.Add(new ImgURLlst { imgaddedproduct = false, Price = Convert.ToString(variance.price), Menuvarincename = variance.menuvarianceName, ImageUrl = variance.imageUrl, MenuVariance = variance.menuVariance, Description = variance.description, Subcategoryname = string.Empty, subcategoryId = -1, menuItem = null, Itemname = _result.itemName, Menuvariance = _result.menuvariance, RestId = (_result).restaurantId, MenuitemId = (_result).menuItemId, Qauntity = (_result).quan, Discountamt = (_result).discountAmt, Discounttype = (_result).discountType, Discountquan = (_result).discountQuan, Saletax = (_result).salestax, Hospitaltax = (_result).hospitalitytax, Othertax = (_result).othertax, TaxId = (_result).taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime, Extrasdesc = "" });
                                    }
                                }


                            }
                            // Flags each row whose variance has at least one customisation; for
                            // example, customisations for variance id 7 set imgaddedproduct on the
                            // row with MenuVariance 7, and FindIndex flags only the first such
                            // row.
                            if (lstmenuCustomization.Count > 0)
                            {
                                for (int i = 0; i < lstmenuCustomization.Count; i++)
                                {
                                    var varianceId = lstmenuCustomization[i].menuvVarianceId;
                                    int indexOfitem = items1.FindIndex(x => x.MenuVariance == varianceId);
                                    if (indexOfitem >= 0)
                                    {
                                        items1[indexOfitem].imgaddedproduct = true;
                                    }
                                }
                            }
                            // The list is bound only after the flags are set, so the cells see
                            // their final values.
                            ProductsList1.ItemsSource = items1;
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage, true);
                        }
                        else
                        {
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage, true);
                            await DisplayAlert("Alert", "No Records Found", "OK");
                        }
                    }


                }
                catch (Exception ex)
                {
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                    // The exception's own message is shown as the toast, unlike the fixed message
                    // in the add-to-cart handler.
                    DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
                }


            }
        }
       
    }
   
}
