/*
 * Loads the signed-in waiter's orders from a web API and shows them in a Xamarin.Forms list, with
 * buttons that open a modify screen or a details popup for one order. The constructor takes the
 * user id from GlobalValue and starts GetOrderDetails. That method shows a loader popup, downloads
 * and deserializes the JSON, maps each record into an Orderlist row and binds the rows to the
 * Orders list. Both button handlers read the order number from the button's CommandParameter.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using Xamarin.Forms.Internals;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrder : ContentPage
    {
        /// <summary>
        /// Set from GlobalValue.UserId in the constructor and sent as the Customer_ID query value.
        /// </summary>
        public int waiterId;
        private List<Orderlist> items1;
        JsonSerializer _serializer = new JsonSerializer();
        public MyOrder()
        {
            InitializeComponent();
            waiterId = GlobalValue.UserId;
            // GetOrderDetails is async void, so the constructor returns before any data arrives
            // and the list fills in later.
            GetOrderDetails();
            
        }
        public async void GetOrderDetails()
        {
            // Without a connection it alerts and returns before the loader is pushed, so there is
            // no popup to remove.
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }

            var load = new LoaderPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(load);
            string Url = String.Empty;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    Url =Url + WebApi.Apiurl() + "WaiterOrder/api/Myorder/WaiterReorder?Customer_ID=" + waiterId;
                    // Removes whitespace and double-quote characters from both ends of the
                    // assembled URL.
                    Url = Url.Trim().Trim(new Char[] { '\"' });
                    var response = await httpClient.GetAsync(Url);
                    // A non-success status throws here, so it ends in the catch block with the
                    // network-failure alert.
                    response.EnsureSuccessStatusCode();
                    using(var stream = await response.Content.ReadAsStreamAsync())
                    using (var reader = new StreamReader(stream))
                    using (var strJSON = new JsonTextReader(reader))
                    {
                        // Reads the JSON directly from the response stream instead of loading the
                        // whole body into a string first.
                        var orders = _serializer.Deserialize<List<Orderdetails>>(strJSON);

                        // With zero orders the list's ItemsSource is left as it was and only the
                        // loader is removed.
                        if (orders.Count > 0)
                        {
                            items1 = new List<Orderlist>();
                            for (int i = 0; i < orders.Count; i++)
                            {
                             var detail= orders[i];

                              // Note the crossed names: orderId comes from order, OrderNo from
                              // orderId, Itemprice from amountPaid and Status from type.
                              items1.Add(new Orderlist
                                {
                                    orderId= detail.order,
                                    RestrntName = detail.rest,
                                    Qty=detail.qty,
                                    OrderNo=detail.orderId,
                                    Orderdate=detail.orderDate,
                                    Itemname=detail.itemName,
                                    Itemprice=detail.amountPaid,
                                    Status=detail.type,
                                    imageUrl=detail.imageUrl,
                                    TableNo=detail.TableNo
                                });
                            }
                            Orders.ItemsSource = items1;

                            await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(load);
                        }
                        else
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(load);
                        }
                    
                    }
                         
                }
                catch (Exception ex)
                {
                    
                        var s = ex.StackTrace.ToString();
                        DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                        await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(load);
                  
                }
            }




         
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so the page cannot be left that
            // way.
            return true;
        }
        public void Modify_clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // The parameter passes through a string to an int, so a non-numeric value throws
            // inside this handler.
            var orderNo = Convert.ToString(button.CommandParameter);
            Navigation.PushModalAsync(new ModifyOrder(Convert.ToInt32(orderNo)));
            
        }
        public void Viewdetails_clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            var orderNo = Convert.ToString(button.CommandParameter);

            // Opens the details as an animated popup, passing the order number as a string; the
            // call is not awaited.
            Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(new OrderDetails(orderNo),true);

        }
    }

}
