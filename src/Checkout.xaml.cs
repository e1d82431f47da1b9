/*
 * Loads one order for checkout and shows it on a page that has eight guest sections. The
 * constructor gives each section's list an item template and chooses a loader from the bill type.
 * For a single bill, GetOrderDetailssingle checks the connection and shows a loader popup while it
 * requests the order from the web API. It then turns every ordered item into a row with its line
 * price, tax, extras and customization text. It also builds a table label, counts distinct guests
 * and totals the bill, then shows everything in the first section. intorderid,
 * strBilltypeCheckout, itemsunorder and lstTableNos are the state shared between the constructor
 * and the loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.IO;
namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        /// <summary>
        /// One serializer instance is reused to read each response stream directly, so the JSON
        /// body is never first copied into a string.
        /// </summary>
        JsonSerializer _serializer = new JsonSerializer();
        /// <summary>
        /// The order id passed to the constructor, sent as the OrderId query parameter of the
        /// details request.
        /// </summary>
        int intorderid = 0;
        /// <summary>
        /// Starts as the constructor's bill type; GetOrderDetailssingle replaces it with the
        /// billtype of the first loaded row.
        /// </summary>
        string strBilltypeCheckout = string.Empty;
        /// <summary>
        /// Flattened rows, one per ordered item across every returned order; bound to the first
        /// guest list.
        /// </summary>
        List<Orderlist1> itemsunorder;
        List<Orderlist1> items1, items2, items3, items4, items5, items6, items7, items8;
        List<Orderlist> itemsper;
        decimal? npay;
        decimal Couponamt;
        /// <summary>
        /// Loading is started but not awaited: GetOrderDetailssingle is async void, so only its
        /// code before the first await runs before the rest of this constructor continues.
        /// </summary>
        public Checkout(int orderid, string strBilltype)
        {
            InitializeComponent();
            // Each of the eight guest lists gets its item template before any ItemsSource is set,
            // so rows bound later render with it.
            chckoutguest1.ItemTemplate = new DataTemplate(new TableOneItemTemplate { root = this }.LoadDataTemplate);
            chckoutguest2.ItemTemplate = new DataTemplate(CreateTableTwoGuestCell);
            chckoutguest3.ItemTemplate = CreateGuestItemTemplate();
            chckoutguest4.ItemTemplate = new DataTemplate(CreateOrderItemCell);
            chckoutguest5.ItemTemplate = CreateTableFiveGuestTemplate();
            chckoutguest6.ItemTemplate = LoadDataTemplate();
            chckoutguest7.ItemTemplate = CreateOrderItemTemplate();
            chckoutguest8.ItemTemplate = new DataTemplate(LoadOrderItemCell);
            intorderid = orderid;
            strBilltypeCheckout = strBilltype;
            Location.Text = GlobalValue.storeLocation;
            Tips();
            // Only these two exact strings select the split loader; any other value, including
            // null or an empty string, loads the order as a single bill.
            if (strBilltype == "Seperate" || strBilltype == "Together Split Equally")
            {
                GetOrderDetailssplit();
            }
            else
            {
                GetOrderDetailssingle();
            }
            // Each of the eight sections starts with its total and pay panels hidden, its
            // per-person panel shown and its amount cleared.
            stTotal.IsVisible = false;
            stEachPerson.IsVisible = true;
            lblEachPersonAmount.Text = "";
            stPay.IsVisible = false;
            stTotal2.IsVisible = false;
            stEachPerson2.IsVisible = true;
            lblEachPersonAmount2.Text = "";
            stPay2.IsVisible = false;
            stTotal3.IsVisible = false;
            stEachPerson3.IsVisible = true;
            lblEachPersonAmount3.Text = "";
            stPay3.IsVisible = false;
            stTotal4.IsVisible = false;
            stEachPerson4.IsVisible = true;
            lblEachPersonAmount4.Text = "";
            stPay4.IsVisible = false;
            stTotal5.IsVisible = false;
            stEachPerson5.IsVisible = true;
            lblEachPersonAmount5.Text = "";
            stPay5.IsVisible = false;
            stTotal6.IsVisible = false;
            stEachPerson6.IsVisible = true;
            lblEachPersonAmount6.Text = "";
            stPay6.IsVisible = false;
            stTotal7.IsVisible = false;
            stEachPerson7.IsVisible = true;
            lblEachPersonAmount7.Text = "";
            stPay7.IsVisible = false;
            stTotal8.IsVisible = false;
            stEachPerson8.IsVisible = true;
            lblEachPersonAmount8.Text = "";
            stPay8.IsVisible = false;
        }

        /// <summary>
        /// Receives one table number per loaded item and is only used to keep a table from being
        /// appended to the label twice; as a field it keeps its entries across calls.
        /// </summary>
        List<string> lstTableNos = new List<string>();
        public async void GetOrderDetailssingle()
        {
            // Without a connection the method shows a message and returns before any section is
            // hidden or the loader is shown.
            if (!NetworkCheck.IsInternet())
            {

                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");

                return;
            }
            // All eight sections are hidden first; only the first is shown again, and only when at
            // least one item was loaded.
            tableguest1.IsVisible = false;
            tableguest2.IsVisible = false;
            tableguest3.IsVisible = false;
            tableguest4.IsVisible = false;
            tableguest5.IsVisible = false;
            tableguest6.IsVisible = false;
            tableguest7.IsVisible = false;
            tableguest8.IsVisible = false;

            LoaderPage loadingPage = new LoaderPage();
            // After this point the popup is removed on each path: after the rows are bound, when
            // no rows were built, or in the catch.
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(loadingPage);
            string url = string.Empty;

            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    url = WebApi.Apiurl() + "WaiterOrder/api/Myorder/WaiterOrderDetails?OrderId=" + intorderid.ToString();
                    // Strips surrounding whitespace and double-quote characters from the finished
                    // URL string.
                    url = url.Trim().Trim(new char[] { '"' });
                    HttpResponseMessage responce = await _httpClient.GetAsync(url);
                    // A non-success status throws here and lands in the catch, which removes the
                    // loader and shows the network failure message.
                    responce.EnsureSuccessStatusCode();
                    using (var stream = await responce.Content.ReadAsStreamAsync())
                    using (var reader = new StreamReader(stream))
                    using (var strJSON = new JsonTextReader(reader))
                    {
                        List<Orderdetails> _emp = _serializer.Deserialize<List<Orderdetails>>(strJSON);
                        if (_emp.Count > 0)
                        {
                            itemsunorder = new List<Orderlist1>();
                            for (int f = 0; f < _emp.Count; f++)
                            {
                                var orderitems = _emp[f];
                                for (int i = 0; i < orderitems.orderitem.Count; i++)
                                {
                                    var orderItem = orderitems.orderitem[i];
                                    string customizeitem = string.Empty;
                                    decimal extrasamt = 0;
                                    // The null check inside the loop condition makes an item
                                    // without customizations skip the loop, so its text stays
                                    // empty and its extras stay zero.
                                    for (int j = 0; orderItem.splitem != null && j < orderItem.splitem.Count; j++)
                                    {
                                        var customs = orderItem.splitem[j];
                                        // Example: customization "Cheese" at 1.50 for guest 2 adds
                                        // "Cheese-$1.50- (G 2)  "; the two trailing spaces
                                        // separate entries within the single string.
                                        customizeitem = customizeitem + customs.customize + "-$" + customs.prize.ToString() + "- (G " + customs.gusitid + ")  ";
                                        extrasamt += customs.prize;
                                    }
                                    // This check runs for every item, so the buttons and prompt
                                    // end up matching the type of the last order processed.
                                    if (orderitems.type == "Delivered")
                                    {
                                        btnCash.IsVisible = false;
                                        btnPayOnline.IsVisible = false;
                                        lblhowpayorders.Text = "Delivered";
                                        btnSubmit.IsVisible = false;
                                    }
                                    else
                                    {
                                        btnSubmit.IsVisible = true;
                                        btnCash.IsVisible = true;
                                        btnPayOnline.IsVisible = true;
                                        lblhowpayorders.Text = "How do you Pay your Orders ? ";
                                    }
                                    // price1 is unit price times quantity, e.g. 4.50 x 2 = 9.00.
                                    // Tax1 applies the three percentages to that line amount
                                    // separately and adds them: with sales 8, hospitality 2 and
                                    // other 0 it is 0.72 + 0.18 + 0 = 0.90. Extras are kept apart
                                    // in exras and are not taxed here.
                                    itemsunorder.Add(new Orderlist1
                                    {
                                        Itemname1 = orderItem.itemName,
                                        Qty1 = orderItem.qty,
                                        price1 = Convert.ToString(Convert.ToDecimal(orderItem.iTEMprice) * Convert.ToDecimal(orderItem.qty)),
                                        GustId = orderItem.gustId,
                                        TableNo = orderitems.TableNo,
                                        hospitalitytax = orderItem.hospitalitytax,
                                        othertax = orderItem.othertax,
                                        salestax = orderItem.salestax,
                                        Tax1 = Convert.ToString((((Convert.ToDecimal(orderItem.iTEMprice) * Convert.ToDecimal(orderItem.qty)) * Convert.ToDecimal(orderItem.salestax)) / 100) + ((Convert.ToDecimal(orderItem.iTEMprice) * Convert.ToDecimal(orderItem.qty) * Convert.ToDecimal(orderItem.hospitalitytax)) / 100) + ((Convert.ToDecimal(orderItem.iTEMprice) * Convert.ToDecimal(orderItem.qty) * Convert.ToDecimal(orderItem.othertax)) / 100)),
                                        billtype = orderitems.billtype,
                                        DiscAmt = orderitems.disAmt,
                                        splItem = customizeitem,
                                        isvisible = orderItem.splitem == null ? false : true,
                                        SplCmnts1 = orderitems.SplCmnts1,
                                        exras = extrasamt
                                    });
                                    // The first item starts the label, e.g. "Table No: 5"; later
                                    // items append ",7" only when table 7 is not yet in
                                    // lstTableNos, so tables 5, 5, 7 give "Table No: 5,7".
                                    if (lblTableNo1.Text == null || lblTableNo1.Text.Length == 0)
                                    {
                                        lblTableNo1.Text = "Table No: " + orderitems.TableNo;
                                    }
                                    else
                                    {
                                        if (!lstTableNos.Contains(Convert.ToString(orderitems.TableNo)))
                                        {
                                            lblTableNo1.Text = lblTableNo1.Text + "," + orderitems.TableNo;
                                        }
                                    }
                                    lstTableNos.Add(Convert.ToString(orderitems.TableNo));
                                    // While f is 0 every item of the first order re-reads
                                    // itemsunorder[0], so the bill type comes from the first row
                                    // added.
                                    if (f == 0)
                                    {
                                        strBilltypeCheckout = itemsunorder[f].billtype;
                                    }
                                }
                            }
                            if (itemsunorder.Count > 0)
                            {
                                tableguest1.IsVisible = true;
                                tableguest2.IsVisible = false;
                                tableguest3.IsVisible = false;
                                tableguest4.IsVisible = false;
                                tableguest5.IsVisible = false;
                                tableguest6.IsVisible = false;
                                tableguest7.IsVisible = false;
                                tableguest8.IsVisible = false;
                                List<clTablenosGuestnos> ltsgustids = new List<clTablenosGuestnos>();
                                int cnt = 0;
                                // Counts distinct table and guest pairs. Comma lists are split and
                                // trimmed, and a pair is added only if the same table and guest
                                // are not already listed. With rows "1, 2" and "2" on the same
                                // table, the count is 2.
                                while (cnt < itemsunorder.Count)
                                {
                                    if (itemsunorder[cnt].GustId.ToLower().Contains("guest"))
                                    {
                                        // Rewrites GustId on the row itself, removing "Guest" in
                                        // any letter case, so "Guest 1,Guest 2" becomes "1, 2" and
                                        // the bound list shows the stripped value.
                                        itemsunorder[cnt].GustId = itemsunorder[cnt].GustId.Replace("Guest", "", StringComparison.OrdinalIgnoreCase).Trim();
                                    }
                                    if (itemsunorder[cnt].GustId.Contains(","))
                                    {
                                        string[] strsplit = itemsunorder[cnt].GustId.Split(',');
                                        for (int d = 0; d < strsplit.Length; d++)
                                        {
                                            if (!ltsgustids.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == strsplit[d].ToString().Trim()))
                                            {
                                                ltsgustids.Add(new clTablenosGuestnos
                                                {
                                                    tableno = Convert.ToString(itemsunorder[cnt].TableNo),
                                                    Guestnos = strsplit[d].ToString().Trim()
                                                });
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!ltsgustids.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == itemsunorder[cnt].GustId))
                                        {
                                            ltsgustids.Add(new clTablenosGuestnos
                                            {
                                                tableno = Convert.ToString(itemsunorder[cnt].TableNo),
                                                Guestnos = itemsunorder[cnt].GustId
                                            });
                                        }
                                    }
                                    cnt = cnt + 1;
                                }
                                lblGuestNo1.Text = "Guest Count : " + Convert.ToString(ltsgustids.Count);
                                decimal total = 0;
                                decimal salestax = 0;
                                decimal Extras = 0;
                                decimal discount = 0;
                                // Sums line prices, taxes and extras over all rows; the values are
                                // parsed back from the strings stored on each row.
                                for (int i = 0; i < itemsunorder.Count; i++)
                                {
                                    total += Convert.ToDecimal(itemsunorder[i].price1);
                                    salestax += Convert.ToDecimal(itemsunorder[i].Tax1);
                                    // This is an assignment, not a sum, so discount ends as the
                                    // last row's DiscAmt; each row carries its whole order's
                                    // disAmt.
                                    discount = Convert.ToDecimal(itemsunorder[i].DiscAmt);
                                    Extras += Convert.ToDecimal(itemsunorder[i].exras);
                                }
                                // Discount and tax are rounded to two places before display, and
                                // the net pay below reuses these rounded texts.
                                tableonediscountamt.Text = Math.Round(Convert.ToDouble(discount), 2).ToString("0.00");
                                tableoneTax.Text = Math.Round(Convert.ToDouble(salestax), 2).ToString("0.00");
                                // Subtotal is item totals plus all extras, e.g. 9.00 + 1.50 =
                                // 10.50.
                                tableoneSubtotal.Text = Convert.ToDouble(Convert.ToDouble(total) + Convert.ToDouble(Extras)).ToString("0.00");
                                // Net pay is parsed back from the displayed texts: subtotal plus
                                // tax minus discount, e.g. 10.50 + 0.90 - 1.00 = 10.40.
                                tableonenetpay.Text = Math.Round(Convert.ToDouble(Convert.ToDouble(tableoneSubtotal.Text) + Convert.ToDouble(tableoneTax.Text) - Convert.ToDouble(tableonediscountamt.Text)), 2).ToString("0.00");

                                // Rows are bound only after every GustId has been rewritten, so
                                // the list shows the stripped guest numbers.
                                chckoutguest1.ItemsSource = itemsunorder;

                                // A short pause after binding the rows, before the loader popup is
                                // removed.
                                await Task.Delay(50);
                                await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(loadingPage);
                            }
                        }
                        // Covers an empty response or orders without items; in that case the
                        // branch above never removes the loader, so it is removed here.
                        if (itemsunorder == null || itemsunorder.Count == 0)
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(loadingPage);
                        }

                    }
                }

                catch (Exception)
                {
                    // Any exception from the request, status check or parsing ends here; the
                    // loader is removed before the failure message is shown.
                    await Task.Delay(50);
                    await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(loadingPage);
                    {
                        DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                    }
                }
            }

        }

    }
}
