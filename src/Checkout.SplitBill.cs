/*
 * Loads one order's details from the web API and splits the bill by guest and table for the
 * checkout page. GetOrderDetailssplit checks connectivity, hides the eight guest panels, shows a
 * loader popup, fetches the JSON for intorderid and deserializes it with the shared _serializer.
 * Each ordered item becomes one row per guest it is assigned to, with the quantity divided among
 * the sharing guests and extras and taxes worked out per row, all gathered in itemsunorder.
 * Distinct table and guest pairs, in order of first appearance, then fill panels one to eight with
 * their rows and totals, and the loader is removed on both the success and the error path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        /// <summary>
        /// Rebuilds the split-bill panels from the server's current order state, reading the order
        /// id from the intorderid field, which must be set before the call. Being async void,
        /// callers cannot await it or see its exceptions, so every failure inside the try block
        /// ends in the catch below.
        /// </summary>
        public async void GetOrderDetailssplit()
        {
            // Without a connection the method returns before touching any panel or showing the
            // loader, so whatever the page showed before stays as it was.
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }

            // All eight panels start hidden and are shown again at the end only if they receive at
            // least one row. A reload with fewer guests therefore leaves no stale panel visible.
            tableguest1.IsVisible = false;
            tableguest2.IsVisible = false;
            tableguest3.IsVisible = false;
            tableguest4.IsVisible = false;
            tableguest5.IsVisible = false;
            tableguest6.IsVisible = false;
            tableguest7.IsVisible = false;
            tableguest8.IsVisible = false;

            // The loader instance is kept in a local so the same popup can be removed later, both
            // after a normal response and inside the catch.
            var loadingPage = new LoaderPage();

            await PopupNavigation.PushAsync(loadingPage);

            var url = "";
            // A fresh HttpClient is created for this request and disposed when the using block
            // ends.
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    // The order id is passed as a query-string value appended to the base address
                    // returned by WebApi.Apiurl().
                    url = WebApi.Apiurl() + "WaiterOrder/api/Myorder/WaiterOrderDetails?OrderId=" + intorderid;
                    // Surrounding whitespace is trimmed first and then any leading or trailing
                    // double-quote characters, so a base address that comes back wrapped in quotes
                    // still forms a usable URL.
                    url = url.Trim().Trim(new Char[] { '"' });
                    HttpResponseMessage response = await _httpClient.GetAsync(url);
                    // A non-success status code throws here, which sends control to the catch
                    // block: the loader is removed and the network-failure alert is shown.
                    response.EnsureSuccessStatusCode();

                    // The body is read as a stream and fed straight to the JSON reader, so the
                    // whole response is never held as one string.
                    using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var reader = new StreamReader(stream))
                        using (var strJSON = new JsonTextReader(reader))
                        {
                            // The response is a JSON array of order records. Each record carries a
                            // table number, a type, a bill type, a discount amount, special
                            // comments and its list of ordered items.
                            List<Orderdetails> objResponse = _serializer.Deserialize<List<Orderdetails>>(strJSON);
                            // Collects distinct table and guest pairs in order of first
                            // appearance. The position of a pair in this list decides which of the
                            // eight panels that guest is shown in.
                            List<clTablenosGuestnos> lstclTablenosGuestnos = new List<clTablenosGuestnos>();

                            // An empty array skips all row and panel work, so itemsunorder and
                            // items1 to items8 keep their previous contents while every panel
                            // stays hidden from the step above.
                            if (objResponse.Count > 0)
                            {
                                // The flat row list is recreated here so rows from an earlier load
                                // are not counted again.
                                itemsunorder = new List<Orderlist1>();

                                for (int i = 0; i < objResponse.Count; i++)
                                {
                                    Orderdetails data = objResponse[i];

                                    for (int j = 0; j < data.orderitem.Count; j++)
                                    {
                                        orderitem dataitem = data.orderitem[j];

                                        // The payment controls are set again for every item, so
                                        // once the loops finish they reflect the type of the last
                                        // order record that has at least one item. With no items
                                        // at all, they keep their previous state.
                                        if (data.type == "Delivered")
                                        {
                                            // For a delivered order, the cash and online-payment
                                            // buttons of all eight panels are hidden, every
                                            // payment label reads Delivered, and the submit button
                                            // is hidden too.
                                            btnCash.IsVisible = false;
                                            btnPayOnline.IsVisible = false;
                                            lblhowpayorders.Text = "Delivered";

                                            btnCash2.IsVisible = false;
                                            btnPayOnline2.IsVisible = false;
                                            lblhowpayorders2.Text = "Delivered";

                                            btnCash3.IsVisible = false;
                                            btnPayOnline3.IsVisible = false;
                                            lblhowpayorders3.Text = "Delivered";

                                            btnCash4.IsVisible = false;
                                            btnPayOnline4.IsVisible = false;
                                            lblhowpayorders4.Text = "Delivered";

                                            btnCash5.IsVisible = false;
                                            btnPayOnline5.IsVisible = false;
                                            lblhowpayorders5.Text = "Delivered";

                                            btnCash6.IsVisible = false;
                                            btnPayOnline6.IsVisible = false;
                                            lblhowpayorders6.Text = "Delivered";

                                            btnCash7.IsVisible = false;
                                            btnPayOnline7.IsVisible = false;
                                            lblhowpayorders7.Text = "Delivered";

                                            btnCash8.IsVisible = false;
                                            btnPayOnline8.IsVisible = false;
                                            lblhowpayorders8.Text = "Delivered";

                                            btnSubmit.IsVisible = false;
                                        }
                                        else
                                        {
                                            // For any other type, the same controls on all eight
                                            // panels are shown again and the labels ask how the
                                            // orders will be paid.
                                            btnCash.IsVisible = true;
                                            btnPayOnline.IsVisible = true;
                                            lblhowpayorders.Text = "How do you Pay your Orders ? ";

                                            btnCash2.IsVisible = true;
                                            btnPayOnline2.IsVisible = true;
                                            lblhowpayorders2.Text = "How do you Pay your Orders ? ";

                                            btnCash3.IsVisible = true;
                                            btnPayOnline3.IsVisible = true;
                                            lblhowpayorders3.Text = "How do you Pay your Orders ? ";


                                            btnCash4.IsVisible = true;
                                            btnPayOnline4.IsVisible = true;
                                            lblhowpayorders4.Text = "How do you Pay your Orders ? ";

                                            btnCash5.IsVisible = true;
                                            btnPayOnline5.IsVisible = true;
                                            lblhowpayorders5.Text = "How do you Pay your Orders ? ";

                                            btnCash6.IsVisible = true;
                                            btnPayOnline6.IsVisible = true;
                                            lblhowpayorders6.Text = "How do you Pay your Orders ? ";

                                            btnCash7.IsVisible = true;
                                            btnPayOnline7.IsVisible = true;
                                            lblhowpayorders7.Text = "How do you Pay your Orders ? ";

                                            btnCash8.IsVisible = true;
                                            btnPayOnline8.IsVisible = true;
                                            lblhowpayorders8.Text = "How do you Pay your Orders ? ";

                                            btnSubmit.IsVisible = true;
                                        }

                                        // A guest id such as "Guest 3" is reduced to its number:
                                        // the check lowercases the text, the removal ignores case,
                                        // and the trim drops the space that is left, giving "3".
                                        // Ids without that word pass through untouched.
                                        if (dataitem.gustId.ToLower().Contains("guest"))
                                        {
                                            dataitem.gustId = dataitem.gustId.Replace("Guest", "", StringComparison.OrdinalIgnoreCase);
                                            dataitem.gustId = dataitem.gustId.Trim();
                                        }

                                        // A comma in the guest id means several guests share the
                                        // item. Each part is trimmed and registered with the
                                        // order's table, so "1, 2" at table 5 adds the pairs (5,
                                        // "1") and (5, "2").
                                        if (dataitem.gustId.Contains(","))
                                        {
                                            string[] strsplit = dataitem.gustId.Split(',');
                                            for (int k = 0; k < strsplit.Length; k++)
                                            {
                                                // The Any check keeps each table and guest pair only
                                                // once. The table number is converted to a string
                                                // because the pair's tableno field is compared as
                                                // text.
                                                if (lstclTablenosGuestnos.Any(x => x.tableno == Convert.ToString(data.TableNo) && x.Guestnos == strsplit[k].ToString().Trim()) == false)
                                                {
                                                    lstclTablenosGuestnos.Add(new clTablenosGuestnos() { tableno = Convert.ToString(data.TableNo), Guestnos = strsplit[k].ToString().Trim() });
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A single guest id is stored as it stands after the
                                            // step above, and here too the Any check keeps the
                                            // pair from being added twice.
                                            if (lstclTablenosGuestnos.Any(x => x.tableno == Convert.ToString(data.TableNo) && x.Guestnos == dataitem.gustId) == false)
                                            {
                                                lstclTablenosGuestnos.Add(new clTablenosGuestnos() { tableno = Convert.ToString(data.TableNo), Guestnos = dataitem.gustId });
                                            }
                                        }

                                        // The id is split again, this time to build rows: one row
                                        // per listed guest, and a single id gives a one-element
                                        // array and therefore one row.
                                        string[] guest = dataitem.gustId.ToString().Trim().Split(',');
                                        for (int k = 0; k < guest.Length; k++)
                                        {
                                            decimal qty = 0;
                                            string extrasText = string.Empty;
                                            decimal extraprice = 0;
                                            // A shared item's quantity is divided equally by
                                            // decimal division, so a quantity of 3 shared by 2
                                            // guests gives each guest 1.5. An unshared item keeps
                                            // its full quantity.
                                            if (guest.Length > 1)
                                            {
                                                qty = Convert.ToDecimal(dataitem.qty) / guest.Length;
                                            }
                                            else
                                            {
                                                qty = Convert.ToDecimal(dataitem.qty);
                                            }
                                            // The loop condition returns false at once when
                                            // splitem is null, so items without customizations add
                                            // no extras text and no extra price.
                                            for (int l = 0; dataitem.splitem != null && l < dataitem.splitem.Count; l++)
                                            {
                                                splitem customization = dataitem.splitem[l];
                                                // A customization counts only for the guest whose
                                                // trimmed id equals its gusitid, so extras on a
                                                // shared item land only on that guest's row. For
                                                // example, "Cheese" at 1.5 for guest "2" adds
                                                // "Cheese-$1.5- (G 2)  " to the text and 1.5 to
                                                // extraprice.
                                                if (guest[k].Trim() == customization.gusitid)
                                                {
                                                    extrasText = extrasText + customization.customize + "-$" + customization.prize.ToString() + "- (G " + customization.gusitid + ")  ";
                                                    extraprice = extraprice + customization.prize;
                                                }
                                            }
                                            // price1 is the unit price times this guest's share,
                                            // and Tax1 applies the sales, hospitality and other
                                            // tax percentages to that same base, without extras.
                                            // For example, price 10, share 1.5, sales 5 and
                                            // hospitality 2 give price1 15 and Tax1 0.75 + 0.3 =
                                            // 1.05. DiscAmt is the whole order's discount, copied
                                            // onto every row. isvisible is true whenever the item
                                            // has a customization list, even when none of it
                                            // matched this guest.
                                            itemsunorder.Add(new Orderlist1
                                            {
                                                Itemname1 = dataitem.itemName,
                                                Qty1 = Convert.ToString(qty),
                                                price1 = Convert.ToString(Convert.ToDecimal(dataitem.iTEMprice) * Convert.ToDecimal(qty)),
                                                GustId = guest[k].ToString().Trim(),
                                                TableNo = data.TableNo,
                                                hospitalitytax = dataitem.hospitalitytax,
                                                othertax = dataitem.othertax,
                                                salestax = dataitem.salestax,
                                                Tax1 = Convert.ToString(Convert.ToDecimal(dataitem.iTEMprice) * Convert.ToDecimal(qty) * Convert.ToDecimal(dataitem.salestax) / 100 + Convert.ToDecimal(dataitem.iTEMprice) * Convert.ToDecimal(qty) * Convert.ToDecimal(dataitem.hospitalitytax) / 100 + Convert.ToDecimal(dataitem.iTEMprice) * Convert.ToDecimal(qty) * Convert.ToDecimal(dataitem.othertax) / 100),
                                                billtype = data.billtype,
                                                DiscAmt = data.disAmt,
                                                splItem = extrasText,
                                                isvisible = dataitem.splitem == null ? false : true,
                                                SplCmnts1 = data.SplCmnts1,
                                                exras = extraprice
                                            });

                                            // While the first order record is processed,
                                            // strBilltypeCheckout is taken from the bill type of
                                            // the first row in itemsunorder and is reassigned
                                            // after each row of that record.
                                            if (i == 0)
                                            {
                                                strBilltypeCheckout = itemsunorder[i].billtype;
                                            }


                                        }
                                    }
                                }
                                // All eight panel lists are recreated so that a panel with no
                                // matching pair ends up with an empty list and stays hidden.
                                items1 = new List<Orderlist1>();
                                items2 = new List<Orderlist1>();
                                items3 = new List<Orderlist1>();
                                items4 = new List<Orderlist1>();
                                items5 = new List<Orderlist1>();
                                items6 = new List<Orderlist1>();
                                items7 = new List<Orderlist1>();
                                items8 = new List<Orderlist1>();

                                // Pair index 0 fills panel one, index 1 fills panel two, and so on
                                // up to index 7. The branches below cover only those eight
                                // indexes, so pairs after the eighth get no panel.
                                if (lstclTablenosGuestnos.Count > 0)
                                {
                                    for (int i = 0; i < lstclTablenosGuestnos.Count; i++)
                                    {
                                        // Guest and table are read as strings so they can be
                                        // compared with the GustId and TableNo values stored on
                                        // each row.
                                        var guestNo = Convert.ToString(lstclTablenosGuestnos[i].Guestnos);
                                        var tableNo = Convert.ToString(lstclTablenosGuestnos[i].tableno);

                                        if (i == 0)
                                        {
                                            // Rows are matched on both guest and table, so the
                                            // same guest number at two different tables ends up in
                                            // two separate panels.
                                            items1 = itemsunorder.Where(x => x.GustId == guestNo.Trim() && x.TableNo == tableNo).ToList();

                                            lblGuestNo1.Text = "Guest No : " + guestNo;
                                            lblTableNo1.Text = "Table No : " + Convert.ToString(tableNo);

                                            // amt, tx and extra are summed over the panel's rows.
                                            // disamt is assigned rather than added, so it holds
                                            // the last row's order discount divided by the number
                                            // of pairs: a discount of 12 across 4 pairs gives 3.00
                                            // for each panel.
                                            decimal amt = 0, tx = 0, disamt = 0, extra = 0;

                                            for (int j = 0; j < items1.Count; j++)
                                            {
                                                amt += Convert.ToDecimal(items1[j].price1);
                                                tx += Convert.ToDecimal(items1[j].Tax1);
                                                disamt = Convert.ToDecimal(items1[j].DiscAmt) / lstclTablenosGuestnos.Count;
                                                extra += Convert.ToDecimal(items1[j].exras);
                                            }
                                            // Net pay is worked out from the already formatted
                                            // two-decimal subtotal and tax texts, minus the
                                            // discount share. For example, amt 15, extra 1.5, tax
                                            // 1.05 and discount 3 give a subtotal of 16.50 and a
                                            // net pay of 14.55.
                                            tableoneTax.Text = Convert.ToDouble(tx).ToString("0.00");
                                            tableoneSubtotal.Text = Convert.ToDouble(Convert.ToDouble(amt) + Convert.ToDouble(extra)).ToString("0.00");
                                            tableonenetpay.Text = Convert.ToDouble(Convert.ToDouble(tableoneSubtotal.Text) + Convert.ToDouble(tableoneTax.Text) - Convert.ToDouble(disamt)).ToString("0.00");
                                            tableonediscountamt.Text = Convert.ToDouble(disamt).ToString("0.00");
                                        }
                                        else if (i == 1)
                                        {
                                            // Panel two repeats the panel-one calculation for the
                                            // second pair and also copies its net pay into
                                            // txttotalamt2.
                                            items2 = itemsunorder.Where(x => x.GustId == guestNo.Trim() && x.TableNo == tableNo).ToList();
                                            lblGuestNo2.Text = "Guest No : " + guestNo;
                                            lblTableNo2.Text = "Table No : " + Convert.ToString(tableNo);
                                            decimal amt = 0, tx = 0, disamt = 0, extra = 0;
                                            for (int j = 0; j < items2.Count; j++)
                                            {
                                                amt += Convert.ToDecimal(items2[j].price1);
                                                tx += Convert.ToDecimal(items2[j].Tax1);
                                                disamt = Convert.ToDecimal(items2[j].DiscAmt) / lstclTablenosGuestnos.Count;
                                                extra += Convert.ToDecimal(items2[j].exras);
                                            }

                                            // Tax, subtotal, net pay and discount are rounded for
                                            // display with the "0.00" format. Net pay is parsed
                                            // back from the subtotal and tax texts, so it adds
                                            // values that are already rounded.
                                            tabletwoTax.Text = Convert.ToDouble(tx).ToString("0.00");
                                            tabletwoSubtotal.Text = Convert.ToDouble(Convert.ToDouble(amt) + Convert.ToDouble(extra)).ToString("0.00");
                                            tabletwonetpay.Text = Convert.ToDouble(Convert.ToDouble(tabletwoSubtotal.Text) + Convert.ToDouble(tabletwoTax.Text) - Convert.ToDouble(disamt)).ToString("0.00");
                                            tabletwodiscountamt.Text = Convert.ToDouble(disamt).ToString("0.00");
                                            txttotalamt2.Text = tabletwonetpay.Text;
                                        }
                                        else if (i == 2)
                                        {
                                            // Panel three uses the same filter and totals for the
                                            // third pair, and its net pay also goes into
                                            // txttotalamt3.
                                            items3 = itemsunorder.Where(x => x.GustId == guestNo.Trim() && x.TableNo == tableNo).ToList();
                                            lblGuestNo3.Text = "Guest No : " + guestNo;
                                            lblTableNo3.Text = "Table No : " + Convert.ToString(tableNo);
                                            decimal amt = 0, tx = 0, disamt = 0, extra = 0;
                                            for (int j = 0; j < items3.Count; j++)
                                            {
                                                amt += Convert.ToDecimal(items3[j].price1);
                                                tx += Convert.ToDecimal(items3[j].Tax1);
                                                disamt = Convert.ToDecimal(items3[j].DiscAmt) / lstclTablenosGuestnos.Count;
                                                extra += Convert.ToDecimal(items3[j].exras);
                                            }

                                            tablethreeTax.Text = Convert.ToDouble(tx).ToString("0.00");
                                            tablethreeSubtotal.Text = Convert.ToDouble(Convert.ToDouble(amt) + Convert.ToDouble(extra)).ToString("0.00");
                                            tablethreenetpay.Text = Convert.ToDouble(Convert.ToDouble(tablethreeSubtotal.Text) + Convert.ToDouble(tablethreeTax.Text) - Convert.ToDouble(disamt)).ToString("0.00");
                                            tablethreediscountamt.Text = Convert.ToDouble(disamt).ToString("0.00");
                                            txttotalamt3.Text = tablethreenetpay.Text;
                                        }
                                        else if (i == 3)
                                        {
                                            // Panel four handles the fourth pair with the same
                                            // per-panel discount share, the order discount divided
                                            // by the total pair count.
                                            items4 = itemsunorder.Where(x => x.GustId == guestNo.Trim() && x.TableNo == tableNo).ToList();
                                            lblGuestNo4.Text = "Guest No : " + guestNo;
                                            lblTableNo4.Text = "Table No : " + Convert.ToString(tableNo);
                                            decimal amt = 0, tx = 0, disamt = 0, extra = 0;
                                            for (int j = 0; j < items4.Count; j++)
                                            {
                                                amt += Convert.ToDecimal(items4[j].price1);
                                                tx += Convert.ToDecimal(items4[j].Tax1);
                                                disamt = Convert.ToDecimal(items4[j].DiscAmt) / lstclTablenosGuestnos.Count;
                                                extra += Convert.ToDecimal(items4[j].exras);
                                            }

                                            tablefourTax.Text = Convert.ToDouble(tx).ToString("0.00");
                                            tablefourSubtotal.Text = Convert.ToDouble(Convert.ToDouble(amt) + Convert.ToDouble(extra)).ToString("0.00");
                                            tablefournetpay.Text = Convert.ToDouble(Convert.ToDouble(tablefourSubtotal.Text) + Convert.ToDouble(tablefourTax.Text) - Convert.ToDouble(disamt)).ToString("0.00");
                                            tablefourdiscountamt.Text = Convert.ToDouble(disamt).ToString("0.00");
                                            txttotalamt4.Text = tablefournetpay.Text;
                                        }
                                        else if (i == 4)
                                        {
                                            // Panel five handles the fifth pair and copies its net
                                            // pay into txttotalamt5.
                                            items5 = itemsunorder.Where(x => x.GustId == guestNo.Trim() && x.TableNo == tableNo).ToList();
                                            lblGuestNo5.Text = "Guest No : " + guestNo;
                                            lblTableNo5.Text = "Table No : " + Convert.ToString(tableNo);
                                            decimal amt = 0, tx = 0, disamt = 0, extra = 0;
                                            for (int j = 0; j < items5.Count; j++)
                                            {
                                                amt += Convert.ToDecimal(items5[j].price1);
                                                tx += Convert.ToDecimal(items5[j].Tax1);
                                                disamt = Convert.ToDecimal(items5[j].DiscAmt) / lstclTablenosGuestnos.Count;
                                                extra += Convert.ToDecimal(items5[j].exras);
                                            }

                                            tablefiveTax.Text = Convert.ToDouble(tx).ToString("0.00");
                                            tablefiveSubtotal.Text = Convert.ToDouble(Convert.ToDouble(amt) + Convert.ToDouble(extra)).ToString("0.00");
                                            tablefivenetpay.Text = Convert.ToDouble(Convert.ToDouble(tablefiveSubtotal.Text) + Convert.ToDouble(tablefiveTax.Text) - Convert.ToDouble(disamt)).ToString("0.00");
                                            tablefivediscountamt.Text = Convert.ToDouble(disamt).ToString("0.00");
                                            txttotalamt5.Text = tablefivenetpay.Text;
                                        }
                                        else if (i == 5)
                                        {
                                            // Panel six handles the sixth pair with the same
                                            // filter on guest and table.
                                            items6 = itemsunorder.Where(x => x.GustId == guestNo.Trim() && x.TableNo == tableNo).ToList();
                                            lblGuestNo6.Text = "Guest No : " + guestNo;
                                            lblTableNo6.Text = "Table No : " + Convert.ToString(tableNo);
                                            decimal amt = 0, tx = 0, disamt = 0, extra = 0;
                                            for (int j = 0; j < items6.Count; j++)
                                            {
                                                amt += Convert.ToDecimal(items6[j].price1);
                                                tx += Convert.ToDecimal(items6[j].Tax1);
                                                disamt = Convert.ToDecimal(items6[j].DiscAmt) / lstclTablenosGuestnos.Count;
                                                extra += Convert.ToDecimal(items6[j].exras);
                                            }

                                            tablesixTax.Text = Convert.ToDouble(tx).ToString("0.00");
                                            tablesixSubtotal.Text = Convert.ToDouble(Convert.ToDouble(amt) + Convert.ToDouble(extra)).ToString("0.00");
                                            tablesixnetpay.Text = Convert.ToDouble(Convert.ToDouble(tablesixSubtotal.Text) + Convert.ToDouble(tablesixTax.Text) - Convert.ToDouble(disamt)).ToString("0.00");
                                            tablesixdiscountamt.Text = Convert.ToDouble(disamt).ToString("0.00");
                                            txttotalamt6.Text = tablesixnetpay.Text;
                                        }
                                        else if (i == 6)
                                        {
                                            // Panel seven handles the seventh pair and copies its
                                            // net pay into txttotalamt7.
                                            items7 = itemsunorder.Where(x => x.GustId == guestNo.Trim() && x.TableNo == tableNo).ToList();
                                            lblGuestNo7.Text = "Guest No : " + guestNo;
                                            lblTableNo7.Text = "Table No : " + Convert.ToString(tableNo);
                                            decimal amt = 0, tx = 0, disamt = 0, extra = 0;
                                            for (int j = 0; j < items7.Count; j++)
                                            {
                                                amt += Convert.ToDecimal(items7[j].price1);
                                                tx += Convert.ToDecimal(items7[j].Tax1);
                                                disamt = Convert.ToDecimal(items7[j].DiscAmt) / lstclTablenosGuestnos.Count;
                                                extra += Convert.ToDecimal(items7[j].exras);
                                            }

                                            tablesevenTax.Text = Convert.ToDouble(tx).ToString("0.00");
                                            tablesevenSubtotal.Text = Convert.ToDouble(Convert.ToDouble(amt) + Convert.ToDouble(extra)).ToString("0.00");
                                            tablesevennetpay.Text = Convert.ToDouble(Convert.ToDouble(tablesevenSubtotal.Text) + Convert.ToDouble(tablesevenTax.Text) - Convert.ToDouble(disamt)).ToString("0.00");
                                            tablesevendiscountamt.Text = Convert.ToDouble(disamt).ToString("0.00");
                                            txttotalamt7.Text = tablesevennetpay.Text;
                                        }
                                        else if (i == 7)
                                        {
                                            // Panel eight handles the eighth and last pair that
                                            // the branches cover.
                                            items8 = itemsunorder.Where(x => x.GustId == guestNo.Trim() && x.TableNo == tableNo).ToList();
                                            lblGuestNo8.Text = "Guest No : " + guestNo;
                                            lblTableNo8.Text = "Table No : " + Convert.ToString(tableNo);
                                            decimal amt = 0, tx = 0, disamt = 0, extra = 0;
                                            for (int j = 0; j < items8.Count; j++)
                                            {
                                                amt += Convert.ToDecimal(items8[j].price1);
                                                tx += Convert.ToDecimal(items8[j].Tax1);
                                                disamt = Convert.ToDecimal(items8[j].DiscAmt) / lstclTablenosGuestnos.Count;
                                                extra += Convert.ToDecimal(items8[j].exras);
                                            }

                                            tableeightTax.Text = Convert.ToDouble(tx).ToString("0.00");
                                            tableeightSubtotal.Text = Convert.ToDouble(Convert.ToDouble(amt) + Convert.ToDouble(extra)).ToString("0.00");
                                            tableeightnetpay.Text = Convert.ToDouble(Convert.ToDouble(tableeightSubtotal.Text) + Convert.ToDouble(tableeightTax.Text) - Convert.ToDouble(disamt)).ToString("0.00");
                                            tableeightdiscountamt.Text = Convert.ToDouble(disamt).ToString("0.00");
                                            txttotalamt8.Text = tableeightnetpay.Text;
                                        }
                                    }
                                }
                                // A panel gets its list as its ItemsSource and becomes visible
                                // only when at least one row matched its pair. Panels without rows
                                // stay hidden from the start of the method.
                                if (items1.Count > 0)
                                {
                                    chckoutguest1.ItemsSource = items1;
                                    tableguest1.IsVisible = true;
                                }
                                if (items2.Count > 0)
                                {
                                    chckoutguest2.ItemsSource = items2;
                                    tableguest2.IsVisible = true;
                                }
                                if (items3.Count > 0)
                                {
                                    chckoutguest3.ItemsSource = items3;
                                    tableguest3.IsVisible = true;
                                }
                                if (items4.Count > 0)
                                {
                                    chckoutguest4.ItemsSource = items4;
                                    tableguest4.IsVisible = true;
                                }
                                if (items5.Count > 0)
                                {
                                    chckoutguest5.ItemsSource = items5;
                                    tableguest5.IsVisible = true;
                                }
                                if (items6.Count > 0)
                                {
                                    chckoutguest6.ItemsSource = items6;
                                    tableguest6.IsVisible = true;
                                }
                                if (items7.Count > 0)
                                {
                                    chckoutguest7.ItemsSource = items7;
                                    tableguest7.IsVisible = true;
                                }
                                if (items8.Count > 0)
                                {
                                    chckoutguest8.ItemsSource = items8;
                                    tableguest8.IsVisible = true;
                                }
                            }

                            // This removal sits inside the reader block, so it runs after a
                            // successful read whether or not the array held any orders, after a 50
                            // ms pause.
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage);
                        }
                }
                catch (Exception ex1)
                {
                    // Any exception ends here: a failed request, a non-success status, malformed
                    // JSON or a value that will not convert to a number. The loader is removed and
                    // a generic alert is shown. Panels and labels already updated before the
                    // failure keep their new values.
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage);
                    DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                }
            }
        }
    }
}
