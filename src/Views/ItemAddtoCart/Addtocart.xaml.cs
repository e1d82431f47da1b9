/*
 * Shows a waiter's cart for one or more tables and keeps two parallel lists in step: the rows
 * bound to the page's list view and the shared GlobalValue.lstclientsalesorderitems order lines.
 * The constructor labels the tables from global state and starts GetTableDetailbyWaiterid, which
 * fetches the waiter's tables from the web API, shows either a picker or a single label, and then
 * rebuilds the cart. Each rebuild reads per-guest rows for a table from the local database and
 * merges rows for the same dish, variance or customization, and table into one line. A merge adds
 * up quantities, adds extras to the unit price and collects the guest ids. StartTimer can repeat
 * the rebuild every 12 seconds.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using System.Net.Http;
using Xamarin.Forms.Xaml;
using RalneLio;
using Newtonsoft.Json;
using System.IO;
using Rg.Plugins.Popup.Services;
using RalneLio.Model;
using Plugin.Connectivity;
using System.Linq;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Addtocart : ContentPage
    {

        /// <summary>
        /// Cart lines bound to the list view. Each rebuild replaces this list and builds it in the
        /// same order as GlobalValue.lstclientsalesorderitems, so a line here and its order line
        /// describe the same dish.
        /// </summary>
        private List<ProductDetails> addcart;

        /// <summary>
        /// These ids are copied from GlobalValue once, in the constructor; later changes to the
        /// globals are not seen here.
        /// </summary>
        public long memberid;
        public long guestId;
        public long guestuserId;
        public decimal? Ordertotal;
        public decimal? npay;
        public int waiterId;
        private List<menupage> items1;
        public string vholiday;
        public int RestId;
        public string url1;
        /// <summary>
        /// Table rows copied from the WaiterTabledata response, keeping only table number, bill
        /// type, guest count and prepare order id.
        /// </summary>
        private List<clTablebilltypeprepare> itemstab;
        /// <summary>
        /// Table numbers in response order; these feed the picker and, when there is just one, the
        /// single table label.
        /// </summary>
        private List<string> lstTablenumbers;

        string strorderid = string.Empty, strPrevious = string.Empty;
        int countd = 0;
        /// <summary>
        /// One serializer reused for every response; it reads the JSON straight from the stream
        /// rather than from a buffered string.
        /// </summary>
        Newtonsoft.Json.JsonSerializer _serializer = new Newtonsoft.Json.JsonSerializer();
        // whether a line's guest list ("Guest 1 , 2") holds this guest: whole ids, not substrings
        static bool HasGuest(string guestUID, string guest) => guestUID.Replace("Guest", string.Empty).Split(',').Select(x => x.Trim()).Contains(guest);
        /// <summary>
        /// The table label is filled here from global state first. GetTableDetailbyWaiterid may
        /// replace it later, once the server answers.
        /// </summary>
        public Addtocart()
        {

            InitializeComponent();
            atc.ItemTemplate = CreateCartItemTemplate();
            memberid = GlobalValue.MemberId;
            guestId = GlobalValue.GuestMemberId;
            RestId = GlobalValue.RestuarantId;
            waiterId = GlobalValue.UserId;
            // Joins the table numbers with commas, with no separator before the first, e.g. tables
            // 4 and 7 give "4,7".
            for (int j = 0; j < GlobalValue.lsttabenoGuestno.Count; j++)
            {
                if (j == 0)
                {
                    tablenumber.Text = System.Convert.ToString(GlobalValue.lsttabenoGuestno[j].tableno);
                }
                else
                {
                    tablenumber.Text = tablenumber.Text + "," + System.Convert.ToString(GlobalValue.lsttabenoGuestno[j].tableno); ;
                }
            }
            // This is async void, so the constructor returns before the tables arrive; the picker,
            // label and cart are filled in later, when the call completes.
            GetTableDetailbyWaiterid();
        }
        /// <summary>
        /// Chooses the reload method once, from the picker's visibility at the time of the call,
        /// and never switches while the timer runs.
        /// </summary>
        private async void StartTimer()
        {

            if (drpTable.IsVisible)
            {
                // The callback hands the reload to the main thread because it touches controls;
                // returning true keeps the 12-second timer repeating.
                Device.StartTimer(TimeSpan.FromSeconds(12), () =>
                {
                    Device.BeginInvokeOnMainThread(OnLoadcartUpdatetimer);
                    return true;
                });

            }
            else
            {
                Device.StartTimer(TimeSpan.FromSeconds(12), () =>
                {
                    Device.BeginInvokeOnMainThread(OnLoadMember);
                    return true;
                });
            }

        }
        /// <summary>
        /// Rebuilds the cart for the table chosen in the picker. With no selection nothing is
        /// loaded, and both the cart and the shared order list keep their previous contents.
        /// </summary>
        private async void OnLoadcartUpdatetimer()
        {

            if (drpTable.SelectedItem != null && drpTable.SelectedItem.ToString() != string.Empty)
            {
                var itemsguestusertable = await App.Database.GetItemsguestusertablenoAsync(waiterId, drpTable.SelectedItem.ToString());
                // Both lists start empty on each pass, so lines never pile up across reloads.
                // Because the global list is replaced, any code still holding the old list keeps
                // the stale one.
                addcart = new List<ProductDetails>();
                GlobalValue.lstclientsalesorderitems = new List<clientSalesOrderItems>();
                foreach (var data in itemsguestusertable)
                {
                    // A row joins an existing line when menu item, customization and table match;
                    // the variance must also match only when the row has no customization, so
                    // customized rows of one dish merge across variances.
                    bool bfound = false;
                    if (data.CustomizeId != 0)
                        bfound = addcart.Any(x => x.menuItemId == data.menuItemId && x.CustId == data.CustomizeId && x.guestUID != data.guestuserId && x.Tableno == data.Tableno);
                    else
                        bfound = addcart.Any(x => x.menuItemId == data.menuItemId && x.menuVarianceId == data.MenuvarianceId && x.CustId == data.CustomizeId && x.guestUID != data.guestuserId && x.Tableno == data.Tableno);

                    // cartQty and cartGuests hold the new values for the bound cart line;
                    // orderItemQty and orderItemGuests hold those for the global order line.
                    string cartQty = string.Empty;
                    string orderItemQty = string.Empty;
                    string cartGuests = string.Empty;
                    string orderItemGuests = string.Empty;
                    int dqty = 0;
                    // Merge branch: FindIndex below uses the same keys as the test above, minus
                    // the guest check. It therefore finds the first matching line in each list,
                    // and these sit at the same position because both lists are appended together.
                    if (bfound)
                    {
                        var itemsguestexta = await App.Database.GetItemsextras(waiterId);
                        int intindex = 0;
                        int intindexc = 0;
                        int mappingid = System.Convert.ToInt32(data.guestuserId);
                        if (data.CustomizeId != 0)
                        {
                            intindex = addcart.FindIndex(x => x.menuItemId == data.menuItemId && x.CustId == data.CustomizeId && x.Tableno == data.Tableno);
                            intindexc = GlobalValue.lstclientsalesorderitems.FindIndex(x => x.menuItemId == data.menuItemId && x.CustId == data.CustomizeId && x.tableno == data.Tableno);
                        }
                        else
                        {
                            intindex = addcart.FindIndex(x => x.menuItemId == data.menuItemId && x.menuVarianceId == data.MenuvarianceId && x.CustId == data.CustomizeId && x.Tableno == data.Tableno);
                            intindexc = GlobalValue.lstclientsalesorderitems.FindIndex(x => x.menuItemId == data.menuItemId && x.MenuVarianceId == data.MenuvarianceId && x.CustId == data.CustomizeId && x.tableno == data.Tableno);
                        }
                        // Extras are looked up for this row's dish, variance, table and guest, so
                        // each guest's extras are added to the shared line's unit price as their
                        // row is merged.
                        var dishextras = await App.Database.GetItemsextrasbywaiter(data.menuItemId, data.MenuvarianceId, data.Tableno, data.guestuserId);
                        if (dishextras != null && dishextras.Count > 0)
                        {
                            decimal? extrasamt = 0;
                            foreach (var itemdishextras in dishextras)
                            {
                                extrasamt = extrasamt + itemdishextras.price;
                            }
                            addcart[intindex].isExtras = extrasamt == 0 ? false : true;
                            GlobalValue.lstclientsalesorderitems[intindexc].isExtras = extrasamt == 0 ? false : true;
                            // Worked example: a line priced 10 whose guest row has extras of 1.5
                            // and 0.5 becomes 12. The cart keeps its price as text and is parsed
                            // and re-written on each addition.
                            addcart[intindex].price = System.Convert.ToString(System.Convert.ToDecimal(addcart[intindex].price) + extrasamt);
                            // The null check keeps Price a number if the extras sum came out null
                            // because one extra had no price.
                            GlobalValue.lstclientsalesorderitems[intindexc].Price = System.Convert.ToDecimal(System.Convert.ToDecimal(GlobalValue.lstclientsalesorderitems[intindexc].Price) + (extrasamt == null ? 0 : extrasamt));
                        }
                        // Quantities are stored as text and parsed with Convert.ToInt32, so they
                        // must be whole-number strings; e.g. "2" plus a row quantity of 3 gives
                        // "5".
                        cartQty = System.Convert.ToString(System.Convert.ToInt32(addcart[intindex].Qty) + System.Convert.ToInt32(data.quantity));
                        orderItemQty = System.Convert.ToString(System.Convert.ToInt32(GlobalValue.lstclientsalesorderitems[intindexc].Qty) + System.Convert.ToInt32(data.quantity));
                        addcart[intindex].Qty = cartQty;
                        GlobalValue.lstclientsalesorderitems[intindexc].Qty = orderItemQty;
                        // A percentage discount is recomputed on the merged quantity from the
                        // row's base price, without extras: price 10, quantity 5 and discount 5
                        // give 2.5. A flat discount keeps the amount set when the line was first
                        // added.
                        if (data.discounttype == "P")
                        {
                            GlobalValue.lstclientsalesorderitems[intindexc].Discount = System.Convert.ToString(System.Convert.ToDecimal(data.price) * System.Convert.ToDecimal(orderItemQty) * System.Convert.ToDecimal(data.discount) / 100);
                        }
                        cartGuests = string.Empty; orderItemGuests = string.Empty;
                        // Adds the guest only if the list does not hold it yet. For example,
                        // "Guest 1" plus guest 2 becomes "Guest 1 , 2"; a later row for guest 2
                        // changes nothing, and guest 12 is not mistaken for 1 or 2.
                        if (!HasGuest(addcart[intindex].guestUID, data.guestuserId))
                        {
                            cartGuests = addcart[intindex].guestUID + " , " + data.guestuserId;
                        }
                        if (cartGuests != string.Empty)
                        {
                            addcart[intindex].guestUID = cartGuests;
                        }
                        // The order line's guest list is checked on its own and updated the same
                        // way, so the two lists end up with matching guest text.
                        if (!HasGuest(GlobalValue.lstclientsalesorderitems[intindexc].guestUID, data.guestuserId))
                        {
                            orderItemGuests = GlobalValue.lstclientsalesorderitems[intindexc].guestUID + " , " + data.guestuserId; ;
                        }
                        if (orderItemGuests != string.Empty)
                        {
                            GlobalValue.lstclientsalesorderitems[intindexc].guestUID = orderItemGuests;
                        }
                    }
                    else
                    {
                        // New-line branch: extras for this guest row are summed first and added
                        // into the line's starting price, so isExtras is true whenever that sum is
                        // not zero.
                        decimal? extrasamt = 0;
                        var dishextras = await App.Database.GetItemsextrasbywaiter(data.menuItemId, data.MenuvarianceId, data.Tableno, data.guestuserId);
                        if (dishextras != null && dishextras.Count > 0)
                        {
                            foreach (var itemdishextras in dishextras)
                            {
                                extrasamt = extrasamt + itemdishextras.price;
                            }
                        }
                        // The line's quantity starts at the row quantity, because dqty is always
                        // 0; its guest list starts as "Guest " plus this row's guest id.
                        addcart.Add(new ProductDetails
                        {
                            itemName = data.itemName,
                            VarianceName = data.varianceName,
                            CustomizeName = data.CustmizeName,
                            CustId = data.CustomizeId,
                            menuItemId = data.menuItemId,
                            description = data.description,
                            imageUrl = data.imageUrl,
                            price = System.Convert.ToString(data.price + extrasamt),
                            discount = System.Convert.ToString(data.discount),
                            menuVarianceId = data.MenuvarianceId,
                            guestUID = "Guest " + data.guestuserId,
                            Qty = System.Convert.ToString(System.Convert.ToDecimal(dqty) + System.Convert.ToDecimal(data.quantity)),
                            Tableno = data.Tableno,
                            SplCmnts = data.splcmnts,
                            subCategoryId = data.subCategoryId,
                            isExtras = extrasamt == 0 ? false : true
                        });
                        // Percent type P gives price × quantity × rate / 100, e.g. 8 × 2 × 10 /
                        // 100 = 1.6. Any other type uses the discount value as a flat amount.
                        decimal discountamt = 0;
                        if (data.discounttype == "P")
                        {
                            discountamt = System.Convert.ToDecimal(data.price) * System.Convert.ToDecimal(data.quantity) * System.Convert.ToDecimal(data.discount) / 100;
                        }
                        else
                        {
                            discountamt = System.Convert.ToDecimal(data.discount);
                        }

                        // The order line also carries the row's sales, hospitality and other tax
                        // values, which the cart line does not hold.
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
                            Price = System.Convert.ToDecimal(data.price + extrasamt),
                            Discount = System.Convert.ToString(discountamt),
                            guestUID = "Guest " + data.guestuserId,
                            Qty = System.Convert.ToString(System.Convert.ToDecimal(dqty) + System.Convert.ToDecimal(data.quantity)),
                            tableno = data.Tableno,
                            salestax = data.saleTax,
                            hospitalitytax = data.hospitaltytax,
                            othertax = data.OtherTax,
                            SplCmnts = data.splcmnts,
                            subCategoryId = data.subCategoryId,
                            isExtras = extrasamt == 0 ? false : true

                        });
                    }
                }
                // The button count is the number of merged lines, not the total quantity: three
                // guest rows of one dish show as 1.
                BtnCheckOut.Text = "Place Order (" + System.Convert.ToString(addcart.Count) + ")";
                atc.ItemsSource = addcart;
            }
        }
        /// <summary>
        /// Does the same rebuild as OnLoadcartUpdatetimer, but for a table passed in. It does not
        /// check the selection for null or empty and does not make the per-waiter extras query.
        /// </summary>
        private async void OnLoadcartUpdate(string strSelectedItem)
        {
            // An empty table string is sent to the database query as it is.
            var itemsguestusertable = await App.Database.GetItemsguestusertablenoAsync(waiterId, strSelectedItem);
            addcart = new List<ProductDetails>();
            GlobalValue.lstclientsalesorderitems = new List<clientSalesOrderItems>();
            foreach (var data in itemsguestusertable)
            {
                // Same merge keys as in the timer version: the variance counts only when there is
                // no customization.
                bool bfound = false;
                if (data.CustomizeId != 0)
                    bfound = addcart.Any(x => x.menuItemId == data.menuItemId && x.CustId == data.CustomizeId && x.guestUID != data.guestuserId && x.Tableno == data.Tableno);
                else
                    bfound = addcart.Any(x => x.menuItemId == data.menuItemId && x.menuVarianceId == data.MenuvarianceId && x.CustId == data.CustomizeId && x.guestUID != data.guestuserId && x.Tableno == data.Tableno);

                string cartQty = string.Empty;
                string orderItemQty = string.Empty;
                string cartGuests = string.Empty;
                string orderItemGuests = string.Empty;
                int dqty = 0;
                // The indexes found in both lists must point to the same dish; this holds because
                // both lists grow in step in the branch below.
                if (bfound)
                {
                    int intindex = 0;
                    int intindexc = 0;
                    int mappingid = System.Convert.ToInt32(data.guestuserId);
                    if (data.CustomizeId != 0)
                    {
                        intindex = addcart.FindIndex(x => x.menuItemId == data.menuItemId && x.CustId == data.CustomizeId && x.Tableno == data.Tableno);
                        intindexc = GlobalValue.lstclientsalesorderitems.FindIndex(x => x.menuItemId == data.menuItemId && x.CustId == data.CustomizeId && x.tableno == data.Tableno);
                    }
                    else
                    {
                        intindex = addcart.FindIndex(x => x.menuItemId == data.menuItemId && x.menuVarianceId == data.MenuvarianceId && x.CustId == data.CustomizeId && x.Tableno == data.Tableno);
                        intindexc = GlobalValue.lstclientsalesorderitems.FindIndex(x => x.menuItemId == data.menuItemId && x.MenuVarianceId == data.MenuvarianceId && x.CustId == data.CustomizeId && x.tableno == data.Tableno);
                    }
                    // Extras from this guest row are added to the shared line's unit price, as in
                    // the timer version.
                    var dishextras = await App.Database.GetItemsextrasbywaiter(data.menuItemId, data.MenuvarianceId, data.Tableno, data.guestuserId);
                    if (dishextras != null && dishextras.Count > 0)
                    {
                        decimal? extrasamt = 0;
                        foreach (var itemdishextras in dishextras)
                        {
                            extrasamt = extrasamt + itemdishextras.price;
                        }
                        addcart[intindex].isExtras = extrasamt == 0 ? false : true;
                        GlobalValue.lstclientsalesorderitems[intindexc].isExtras = extrasamt == 0 ? false : true;
                        addcart[intindex].price = System.Convert.ToString(System.Convert.ToDecimal(addcart[intindex].price) + extrasamt);
                        GlobalValue.lstclientsalesorderitems[intindexc].Price = System.Convert.ToDecimal(System.Convert.ToDecimal(GlobalValue.lstclientsalesorderitems[intindexc].Price) + (extrasamt == null ? 0 : extrasamt));
                    }
                    // Quantities are parsed as whole numbers and written back as text in both
                    // lists.
                    cartQty = System.Convert.ToString(System.Convert.ToInt32(addcart[intindex].Qty) + System.Convert.ToInt32(data.quantity));
                    orderItemQty = System.Convert.ToString(System.Convert.ToInt32(GlobalValue.lstclientsalesorderitems[intindexc].Qty) + System.Convert.ToInt32(data.quantity));
                    addcart[intindex].Qty = cartQty;
                    GlobalValue.lstclientsalesorderitems[intindexc].Qty = orderItemQty;
                    // Only percentage discounts follow the merged quantity; flat discounts stay at
                    // the first row's amount.
                    if (data.discounttype == "P")
                    {
                        GlobalValue.lstclientsalesorderitems[intindexc].Discount = System.Convert.ToString(System.Convert.ToDecimal(data.price) * System.Convert.ToDecimal(orderItemQty) * System.Convert.ToDecimal(data.discount) / 100);
                    }
                    cartGuests = string.Empty; orderItemGuests = string.Empty;
                    // Guest ids are compared as whole trimmed values after "Guest" is removed, so
                    // a repeated guest is never listed twice.
                    if (!HasGuest(addcart[intindex].guestUID, data.guestuserId))
                    {
                        cartGuests = addcart[intindex].guestUID + " , " + data.guestuserId;
                    }
                    if (cartGuests != string.Empty)
                    {
                        addcart[intindex].guestUID = cartGuests;
                    }
                    if (!HasGuest(GlobalValue.lstclientsalesorderitems[intindexc].guestUID, data.guestuserId))
                    {
                        orderItemGuests = GlobalValue.lstclientsalesorderitems[intindexc].guestUID + " , " + data.guestuserId; ;
                    }
                    if (orderItemGuests != string.Empty)
                    {
                        GlobalValue.lstclientsalesorderitems[intindexc].guestUID = orderItemGuests;
                    }
                }
                else
                {
                    // The first row of a dish creates a new cart line and a new order line, both
                    // priced at base plus this guest's extras.
                    decimal? extrasamt = 0;
                    var dishextras = await App.Database.GetItemsextrasbywaiter(data.menuItemId, data.MenuvarianceId, data.Tableno, data.guestuserId);
                    if (dishextras != null && dishextras.Count > 0)
                    {
                        foreach (var itemdishextras in dishextras)
                        {
                            extrasamt = extrasamt + itemdishextras.price;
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
                        price = System.Convert.ToString(data.price + extrasamt),
                        discount = System.Convert.ToString(data.discount),
                        menuVarianceId = data.MenuvarianceId,
                        guestUID = "Guest " + data.guestuserId,
                        Qty = System.Convert.ToString(System.Convert.ToDecimal(dqty) + System.Convert.ToDecimal(data.quantity)),
                        Tableno = data.Tableno,
                        SplCmnts = data.splcmnts,
                        subCategoryId = data.subCategoryId,
                        isExtras = extrasamt == 0 ? false : true
                    });
                    // The discount is worked out per row: P means a percentage of price times
                    // quantity, and anything else is a flat amount.
                    decimal discountamt = 0;
                    if (data.discounttype == "P")
                    {
                        discountamt = System.Convert.ToDecimal(data.price) * System.Convert.ToDecimal(data.quantity) * System.Convert.ToDecimal(data.discount) / 100;
                    }
                    else
                    {
                        discountamt = System.Convert.ToDecimal(data.discount);
                    }

                    // Pushing into the global list keeps it at the same length and order as
                    // addcart.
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
                        Price = System.Convert.ToDecimal(data.price + extrasamt),
                        Discount = System.Convert.ToString(discountamt),
                        guestUID = "Guest " + data.guestuserId,
                        Qty = System.Convert.ToString(System.Convert.ToDecimal(dqty) + System.Convert.ToDecimal(data.quantity)),
                        tableno = data.Tableno,
                        salestax = data.saleTax,
                        hospitalitytax = data.hospitaltytax,
                        othertax = data.OtherTax,
                        SplCmnts = data.splcmnts,
                        subCategoryId = data.subCategoryId,
                        isExtras = extrasamt == 0 ? false : true

                    });
                }
            }
            // The cart is bound only after the whole loop, so the view never shows a half-merged
            // list.
            BtnCheckOut.Text = "Place Order (" + System.Convert.ToString(addcart.Count) + ")";
            atc.ItemsSource = addcart;
        }
        /// <summary>
        /// Loads the cart only for a positive waiter id, and picks the picker-based or member-based
        /// load from the picker's visibility.
        /// </summary>
        private void OnLoadCart()
        {
            // The called loaders are async void, so this catch sees only what they throw before
            // their first await.
            try
            {
                if (waiterId > 0)
                {
                    if (drpTable.IsVisible)
                    {
                        OnLoadcartUpdatetimer();
                    }
                    else
                    {
                        OnLoadMember();
                    }
                }


            }
            catch (Exception ex)
            {

                DependencyService.Get<Imessage>(DependencyFetchTarget.GlobalInstance).LongAlert(ex.Message);
            }

        }
        /// <summary>
        /// Fetches the waiter's tables and then decides how the page shows them. With no internet,
        /// or an empty table list, the page keeps the constructor's label and loads no cart.
        /// </summary>
        public async void GetTableDetailbyWaiterid()
        {
            // With no connection a toast is shown and no request is made.
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>(DependencyFetchTarget.GlobalInstance).LongAlert("Please check your Internet Connection");
            }
            else
            {
                try
                {
                    string myApiUrl = string.Empty;
                    itemstab = new List<clTablebilltypeprepare>();
                    using (var _httpClient = new HttpClient())

                    {
                        // The current GlobalValue.UserId is read here rather than the waiterId
                        // copied in the constructor.
                        myApiUrl = WebApi.Apiurl() + "WaiterOrder/api/WaiterOrder/WaiterTabledata?UserID=" + GlobalValue.UserId.ToString();
                        // Strips surrounding whitespace and double quotes from the assembled
                        // address before the request.
                        myApiUrl = myApiUrl.Trim().Trim('"');
                        HttpResponseMessage _response = await _httpClient.GetAsync(myApiUrl);
                        // A non-success status throws here and ends in the catch below, which
                        // shows the generic network failure toast.
                        _response.EnsureSuccessStatusCode();
                        using (Stream stream = await _response.Content.ReadAsStreamAsync())
                        using (StreamReader reader = new StreamReader(stream))
                        using (JsonTextReader jsonReader = new JsonTextReader(reader))
                        {
                            // A body of JSON null yields a null list, and the Count check below
                            // then throws into the same catch.
                            var items = _serializer.Deserialize<List<clTablebilltypeprepare>>(jsonReader);
                            lstTablenumbers = new List<string>();
                            // An empty response leaves the picker, label and cart untouched.
                            if (items.Count > 0)
                            {
                                for (int i = 0; i < items.Count; i++)
                                {
                                    itemstab.Add(new clTablebilltypeprepare
                                    {
                                        tableNo = items[i].tableNo,
                                        billtype = items[i].billtype,
                                        gustCount = items[i].gustCount,
                                        prepareorderid = items[i].prepareorderid
                                    });
                                    lstTablenumbers.Add(items[i].tableNo);

                                }
                                drpTable.ItemsSource = lstTablenumbers;
                                // Two or more tables switch the page to the picker; exactly one
                                // shows that table in the label instead.
                                if (lstTablenumbers.Count > 1)
                                {
                                    drpTable.IsVisible = true;
                                    tablenumber.IsVisible = false;

                                }
                                else
                                {
                                    drpTable.IsVisible = false;
                                    tablenumber.IsVisible = true;
                                    // This overwrites the comma-joined label set in the
                                    // constructor with the single table returned by the server.
                                    tablenumber.Text = lstTablenumbers[0];
                                }
                                // In picker mode the first load finds no selection yet, so the
                                // cart fills only once a table is picked and a later reload runs.
                                if (drpTable.IsVisible)
                                {
                                    OnLoadcartUpdatetimer();
                                }
                                else
                                {
                                    OnLoadMember();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                    // Every failure, including a bad status, bad JSON or an error during the cart
                    // load that follows, shows this one message.
                    DependencyService.Get<Imessage>(DependencyFetchTarget.GlobalInstance).LongAlert("Network Failure Please Try Again.");
                }
            }
        }
    }

}
