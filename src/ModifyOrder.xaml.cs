using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModifyOrder : ContentPage
    {
        /// <summary>
        /// Rows bound to the Orders list: order header rows, dashed separator rows and item rows,
        /// rebuilt from scratch on each successful fetch that returns at least one entry.
        /// </summary>
        private List<Orderlist> items1;
        /// <summary>
        /// Order id given to the constructor; it goes into the details request URL and is passed on
        /// to Checkout.
        /// </summary>
        private int intorderid;
        /// <summary>
        /// Bill type taken from the first returned entry. It stays empty until a fetch returns
        /// data, and Checkout receives whatever value it holds when the button is pressed.
        /// </summary>
        private string strBilltype = string.Empty;
        /// <summary>
        /// Table numbers already seen during the current fetch. TableNum only gets a new ", N"
        /// suffix when N is not in this list yet.
        /// </summary>
        List<string> lstTableNos = new List<string>();

        /// <summary>
        /// A single serializer instance, reused for every stream deserialization this page
        /// performs.
        /// </summary>
        private JsonSerializer _serializer = new JsonSerializer();
        /// <summary>
        /// Stores the order id and then starts the fetch. Because GetOrderDetails is async void and
        /// not awaited, the constructor returns at once and the labels and list fill in later.
        /// </summary>
        public ModifyOrder(int OrderId)
        {
            InitializeComponent();
            intorderid = OrderId;
            GetOrderDetails();
        }

        /// <summary>
        /// Opens a fresh MasterDetailMenuDetail modally with the argument "Myord". It does not pop
        /// this page off the stack.
        /// </summary>
        public void bckbtn_clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new MasterDetailMenuDetail("Myord"));
        }

        /// <summary>
        /// Fetches the order's details, flattens every entry's items into items1 (with a header
        /// block for each entry), fills the summary labels, and shows a loader popup for the whole
        /// time. Any exception thrown after the loader appears is caught here, so callers never see
        /// a failure.
        /// </summary>
        public async void GetOrderDetails()
        {
            // With no connection it shows an alert and returns before the loader is pushed, so
            // there is no popup to remove and the page stays empty.
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            // The loader is removed on every path past this point: the data path, the empty path
            // and the catch block.
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            string Baseurl = string.Empty;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    // The order id is appended to the query string as a plain integer. An id of 57
                    // gives "...WaiterOrderDetails?OrderId=57".
                    Baseurl = WebApi.Apiurl() + "WaiterOrder/api/Myorder/WaiterOrderDetails?OrderId=" + intorderid.ToString();
                    // Strips whitespace and double-quote characters from both ends of the composed
                    // URL before it is requested.
                    Baseurl = Baseurl.Trim().Trim(new Char[] { '\"' });

                
                    var response = await _httpClient.GetAsync(Baseurl);
                    // A non-2xx status throws HttpRequestException. That lands in the catch block,
                    // which removes the loader and shows the network failure alert.
                    response.EnsureSuccessStatusCode();
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var reader = new StreamReader(stream))
                    using (var strJSON = new JsonTextReader(reader))
                    {
                        // The response is deserialized directly from the stream into a list of
                        // entries, without building an intermediate string. If the body is JSON
                        // null, the Count check below throws and control goes to the catch block.
                        List<Orderdetails> OrderList = _serializer.Deserialize<List<Orderdetails>>(strJSON);
                        // The seen-table list is reset at the start of every fetch, before any
                        // rows are processed.
                        lstTableNos = new List<string>();
                        // With an empty array the code skips building rows and setting labels, and
                        // only the loader is removed.
                        if (OrderList.Count > 0)
                        {
                            items1 = new List<Orderlist>();
                            string OrderkotFlg = string.Empty;
                            int OrderNumberFlg = 0;
                            // Entries are walked in response order, then each entry's items in
                            // order, so the rows appear in the same order the server sent them.
                            for (int k = 0; k < OrderList.Count; k++)
                            {
                                Orderdetails Order = OrderList[k];
                                for (int j = 0; j < Order.orderitem.Count; j++)
                                {
                                    orderitem nestItem = Order.orderitem[j];
                                    string Customiz = string.Empty;
                                    // The null check in the loop condition lets an item without
                                    // splitem produce an empty Customiz and no loop iterations.
                                    for (int l = 0; nestItem.splitem != null && l < nestItem.splitem.Count; l++)
                                    {
                                        splitem item = nestItem.splitem[l];
                                        // Each customization adds "text-$price- (G guest)"
                                        // followed by two spaces. For example, customize "Extra
                                        // cheese", prize 1.5 and gusitid 2 append "Extra
                                        // cheese-$1.5- (G 2)  ".
                                        Customiz += item.customize + "-$" + item.prize.ToString() + "- (G " + item.gusitid + ")  ";
                                    }
                                    // True only for the first item after the order value changes
                                    // from the previous item's value. The very first item overall
                                    // still has OrderkotFlg empty, so it takes the else path.
                                    if (OrderkotFlg != string.Empty && OrderkotFlg != Order.order)
                                    {
                                        OrderNumberFlg = OrderNumberFlg + 1;
                                        string strOrderName = string.Empty;
                                        // OrderNumberFlg counts how many times the order value has
                                        // changed so far. Change 1 labels the header "A", change 2
                                        // "B", and so on through "Z" at 26. With three entries
                                        // whose order values differ, the headers read "Order :
                                        // id", "Order : id A" and "Order : id B".
                                        if (OrderNumberFlg == 1)
                                        {
                                            strOrderName = "A";
                                        }
                                        if (OrderNumberFlg == 2)
                                        {
                                            strOrderName = "B";
                                        }
                                        if (OrderNumberFlg == 3)
                                        {
                                            strOrderName = "C";
                                        }
                                        if (OrderNumberFlg == 4)
                                        {
                                            strOrderName = "D";
                                        }
                                        if (OrderNumberFlg == 5)
                                        {
                                            strOrderName = "E";
                                        }
                                        if (OrderNumberFlg == 6)
                                        {
                                            strOrderName = "F";
                                        }
                                        if (OrderNumberFlg == 7)
                                        {
                                            strOrderName = "G";
                                        }
                                        if (OrderNumberFlg == 8)
                                        {
                                            strOrderName = "H";
                                        }
                                        if (OrderNumberFlg == 9)
                                        {
                                            strOrderName = "I";
                                        }
                                        if (OrderNumberFlg == 10)
                                        {
                                            strOrderName = "J";
                                        }
                                        if (OrderNumberFlg == 11)
                                        {
                                            strOrderName = "K";
                                        }
                                        if (OrderNumberFlg == 12)
                                        {
                                            strOrderName = "L";
                                        }
                                        if (OrderNumberFlg == 13)
                                        {
                                            strOrderName = "M";
                                        }
                                        if (OrderNumberFlg == 14)
                                        {
                                            strOrderName = "N";
                                        }
                                        if (OrderNumberFlg == 15)
                                        {
                                            strOrderName = "O";
                                        }
                                        if (OrderNumberFlg == 16)
                                        {
                                            strOrderName = "P";
                                        }
                                        if (OrderNumberFlg == 17)
                                        {
                                            strOrderName = "Q";
                                        }
                                        if (OrderNumberFlg == 18)
                                        {
                                            strOrderName = "R";
                                        }
                                        if (OrderNumberFlg == 19)
                                        {
                                            strOrderName = "S";
                                        }
                                        if (OrderNumberFlg == 20)
                                        {
                                            strOrderName = "T";
                                        }
                                        if (OrderNumberFlg == 21)
                                        {
                                            strOrderName = "U";
                                        }
                                        if (OrderNumberFlg == 22)
                                        {
                                            strOrderName = "V";
                                        }
                                        if (OrderNumberFlg == 23)
                                        {
                                            strOrderName = "W";
                                        }
                                        if (OrderNumberFlg == 24)
                                        {
                                            strOrderName = "X";
                                        }
                                        if (OrderNumberFlg == 25)
                                        {
                                            strOrderName = "Y";
                                        }
                                        if (OrderNumberFlg == 26)
                                        {
                                            strOrderName = "Z";
                                        }
                                        // On a change, a header block is added as a separator,
                                        // then "Order : id letter", then another separator, and
                                        // after that the current item. The tax fields and order
                                        // value are copied onto the header rows as well as onto
                                        // the item row.
                                        items1.Add(new Orderlist
                                        {
                                            Itemname = "----------------------",
                                            Qty = string.Empty,
                                            Itemprice = string.Empty,
                                            GustId = string.Empty,
                                            hospitalitytax = nestItem.hospitalitytax,
                                            othertax = nestItem.othertax,
                                            salestax = nestItem.salestax,
                                            order = Order.order
                                        });
                                        items1.Add(new Orderlist
                                        {
                                            Itemname = "Order : " + Order.orderId + " " + strOrderName,
                                            Qty = string.Empty,
                                            Itemprice = string.Empty,
                                            GustId = string.Empty,
                                            hospitalitytax = nestItem.hospitalitytax,
                                            othertax = nestItem.othertax,
                                            salestax = nestItem.salestax,
                                            order = Order.order
                                        });
                                        items1.Add(new Orderlist
                                        {
                                            Itemname = "----------------------",
                                            Qty = string.Empty,
                                            Itemprice = string.Empty,
                                            GustId = string.Empty,
                                            hospitalitytax = nestItem.hospitalitytax,
                                            othertax = nestItem.othertax,
                                            salestax = nestItem.salestax,
                                            order = Order.order
                                        });
                                        // Item row: Qty is prefixed with "X" (qty 2 gives "X2"),
                                        // and GustId shows the guest and the table, as in "3 (T)
                                        // 12". The customization line is visible whenever splitem
                                        // is non-null, even if that list is empty.
                                        items1.Add(new Orderlist
                                        {
                                            Itemname = nestItem.itemName,
                                            Qty = "X" + nestItem.qty,
                                            Itemprice = Convert.ToString(nestItem.iTEMprice),
                                            GustId = nestItem.gustId + " (T) " + Order.TableNo,
                                            hospitalitytax = nestItem.hospitalitytax,
                                            othertax = nestItem.othertax,
                                            salestax = nestItem.salestax,
                                            order = Order.order,
                                            splItem = Customiz,
                                            isvisible = (nestItem.splitem == null) ? false : true
                                        });
                                    }
                                    else
                                    {
                                        // Only the first item of an entry gets the "Order : id"
                                        // header plus a separator. This path runs for the first
                                        // entry overall, and also for an entry whose order value
                                        // matches the previous entry's; that second case gets a
                                        // header with no letter.
                                        if (j == 0)
                                        {
                                            items1.Add(new Orderlist
                                            {
                                                Itemname = "Order : " + Order.orderId,
                                                Qty = string.Empty,
                                                Itemprice = string.Empty,
                                                GustId = string.Empty,
                                                hospitalitytax = nestItem.hospitalitytax,
                                                othertax = nestItem.othertax,
                                                salestax = nestItem.salestax,
                                                order = Order.order
                                            });
                                            items1.Add(new Orderlist
                                            {
                                                Itemname = "----------------------",
                                                Qty = string.Empty,
                                                Itemprice = string.Empty,
                                                GustId = string.Empty,
                                                hospitalitytax = nestItem.hospitalitytax,
                                                othertax = nestItem.othertax,
                                                salestax = nestItem.salestax,
                                                order = Order.order
                                            });
                                        }
                                        // Every item that does not start a changed order block is
                                        // added here, right after any header rows that were added
                                        // above.
                                        items1.Add(new Orderlist
                                        {
                                            Itemname = nestItem.itemName,
                                            Qty = "X" + nestItem.qty,
                                            Itemprice = Convert.ToString(nestItem.iTEMprice),
                                            GustId = nestItem.gustId + " (T) " + Order.TableNo,
                                            hospitalitytax = nestItem.hospitalitytax,
                                            othertax = nestItem.othertax,
                                            salestax = nestItem.salestax,
                                            order = Order.order,
                                            splItem = Customiz,
                                            isvisible = (nestItem.splitem == null) ? false : true
                                        });
                                    }
                                    // Remembers the order value so the next item can be compared
                                    // against it. Within one entry this keeps later items on the
                                    // else path.
                                    OrderkotFlg = Order.order;
                                    // The first table number fills an empty label, and later
                                    // distinct numbers are appended with a comma. Items at tables
                                    // "4", "4" and "7" produce "4,7".
                                    if (TableNum.Text == null || TableNum.Text.Length == 0)
                                    {
                                        TableNum.Text = Order.TableNo;
                                    }
                                    else if (!lstTableNos.Contains(Convert.ToString(Order.TableNo)))
                                    {
                                        TableNum.Text += "," + Order.TableNo;
                                    }
                                    // The number is recorded for every item, duplicates included.
                                    // Only the Contains check above depends on this list.
                                    lstTableNos.Add(Convert.ToString(Order.TableNo));
                                }
                            }
                            // The status, order number, date and the money labels all come from
                            // the first entry only; later entries contribute only rows and table
                            // numbers.
                            Orderdetails objList = OrderList[0];
                            Status.Text = objList.type;
                            OrderNo.Text = objList.orderId;
                            Orderdate.Text = objList.orderDate;
                            DiscAmt.Text = objList.disAmt;
                            TipsAmt.Text = objList.tipsAmt;
                            TaxAmt.Text = objList.taxAmt;
                            AmountPaid.Text = objList.amountPaid;
                            // Kept for btnCheckout_Clicked, which passes it to Checkout along with
                            // the order id.
                            strBilltype = objList.billtype;
                            // The list is assigned once, after it has been fully built, so the
                            // view receives the finished rows in a single step.
                            Orders.ItemsSource = items1;
                            //Loading Bar Start/Stop

                            await Task.Delay(50);
                            // The loader is dismissed only after the labels and ItemsSource have
                            // been set.
                            await PopupNavigation.RemovePageAsync(loadingPage, true);
                        }
                        else
                        {
                            // The empty-response path: nothing is bound and no message is shown;
                            // the loader is just removed.
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage, true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    //Loading Bar Start/Stop
                    await Task.Delay(50);
                    // Removes the loader pushed earlier. The alert below is shown for every
                    // failure here, whether it came from the request, a bad status or
                    // deserialization.
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                    DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                }


            }
        }

        /// <summary>
        /// Opens checkout for this page's order id, using the bill type loaded by the last
        /// successful fetch.
        /// </summary>
        async void btnCheckout_Clicked(object sender, EventArgs e)
        {
            // The button is disabled before navigating, so repeated taps cannot push more than one
            // Checkout page. Nothing in this page turns it back on.
            btnCheckout.IsEnabled = false;
            // The push is not awaited, so the handler finishes while the modal transition is still
            // running.
            Navigation.PushModalAsync(new Checkout(intorderid, strBilltype));

        }
    }
}
