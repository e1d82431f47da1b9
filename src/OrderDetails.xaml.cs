/*
 * Shows one order's details in a popup. The constructor stores the order id and starts
 * GetOrderDetails, which fetches the order's rows as JSON from the web API and fills the labels
 * and item list. A loader popup covers the page while the request runs and is removed on every
 * path that pushed it.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetails : PopupPage
    {
        /// <summary>
        /// Rebuilt on each successful fetch and bound to the Orders list.
        /// </summary>
        List<Orderlist> items1;
        public string orderId;
        private JsonSerializer _serializer = new JsonSerializer();
        /// <summary>
        /// orderId is set before GetOrderDetails runs because the request URL uses it. The fetch is
        /// async void, so the page opens before the data arrives.
        /// </summary>
        public OrderDetails(string OrderId)
        {
            InitializeComponent();
            orderId = OrderId;
            GetOrderDetails();
        }
        public async void GetOrderDetails()
    {
        if (NetworkCheck.IsInternet())
        {
            LoaderPage loadingPage = new LoaderPage();
            // Pushed only when the connectivity check passes, so the no-internet branch has no
            // loader to remove.
            await PopupNavigation.PushAsync(loadingPage, true);
            var url = string.Empty;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    url = (WebApi.Apiurl() + "WaiterOrder/api/Myorder/WaiterOrderDetails?OrderId=" + orderId);
                    // Strips surrounding whitespace, then any double-quote characters at either
                    // end of the whole URL.
                    url = url.Trim().Trim('"');
                        HttpResponseMessage response = await _httpClient.GetAsync(url);
                        // A non-success status throws here and ends in the catch block's "Network
                        // Failure" alert.
                        response.EnsureSuccessStatusCode();
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        using (StreamReader reader = new StreamReader(stream))
                        using (JsonTextReader strJSON = new JsonTextReader(reader))
                        {
                            // Reads the JSON straight from the response stream, without loading it
                            // into a string first.
                            var orderList = _serializer.Deserialize<List<Orderdetails>>(strJSON);
                            if (orderList.Count > 0)
                        {
                                items1 = new List<Orderlist>();
                                for (int i = 0; i < orderList.Count; i++)
                                {
                                    var item = orderList[i];
                                    // Each response row becomes one line in the item list, with
                                    // its name, quantity and price.
                                    items1.Add(new Orderlist() { Itemname = item.itemName, Qty = item.qty, Itemprice = item.iTEMprice });
                                }
                                // Order-level fields such as status, totals and table number are
                                // read only from the first row.
                                var data = orderList[0];
                            Status.Text = data.type;
                            OrderNo.Text = data.orderId;
                            Orderdate.Text = data.orderDate;
                            DiscAmt.Text = data.disAmt;
                            TipsAmt.Text = data.tipsAmt;
                            TaxAmt.Text = data.taxAmt;
                            AmountPaid.Text = data.amountPaid;
                            TableNum.Text = data.TableNo;
                            
                            Orders.ItemsSource = items1;
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage, true);
                        }
                            else
                            {
                                // With no rows, the loader is closed and the labels keep their
                                // initial values, with no message shown.
                                await PopupNavigation.RemovePageAsync(loadingPage, true);
                            }
                    }
                }
                catch (Exception ex)
                {
                        // Handles any exception from the request, the status check or parsing.
                        await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                        DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                        return;
                }
            }
        }
        else
        {
            DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
            }
        }
        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Pops the topmost popup, which is this page once the loader is gone.
            await PopupNavigation.PopAsync();
        }
    }
}
