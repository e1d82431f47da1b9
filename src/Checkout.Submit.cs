/*
 * Handles the checkout submit button. It first requires every visible table-and-guest panel to
 * show a paid label. It then reports the order as delivered to the web API while a loading popup
 * covers the page. The request is built from the order id field and the global user id. On success
 * it shows a confirmation toast and opens the tables menu modally; a failed check or request ends
 * with a long toast instead.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        /// <summary>
        /// Runs as an async void event handler, so failures are caught inside it rather than passed
        /// to the caller.
        /// </summary>
        private async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            try {
             
                // Starts false, so if none of the eight panels is visible, no request is sent and
                // the handler ends without any message.
                bool checkstatus = false;
                // A visible panel must show exactly the text PAID, case-sensitive. The first
                // visible panel that doesn't stops the handler with a warning, and later panels
                // aren't checked. Hidden panels are skipped whatever their label says.
                if (tableguest1.IsVisible)
                {
                    if (lblPaid.Text == "PAID")
                        checkstatus = true;
                    else
                    {
                        checkstatus = false;
                        DependencyService.Get<Imessage>().LongAlert("Amount Recvd Doesn't tally , Please Check your Tables & Guests");
                        return;
                    }
                }
                // Same check for the second panel; the eight blocks differ only in which panel and
                // label they read.
                if (tableguest2.IsVisible)
                {
                    if (lblPaid2.Text == "PAID")
                        checkstatus = true;
                    else
                    {
                        checkstatus = false;
                        DependencyService.Get<Imessage>().LongAlert("Amount Recvd Doesn't tally , Please Check your Tables & Guests");
                        return;
                    }
                }
                if (tableguest3.IsVisible)
                {
                    if (lblPaid3.Text == "PAID")
                        checkstatus = true;
                    else
                    {
                        checkstatus = false;
                        DependencyService.Get<Imessage>().LongAlert("Amount Recvd Doesn't tally , Please Check your Tables & Guests");
                        return;
                    }
                }
                if (tableguest4.IsVisible)
                {
                    if (lblPaid4.Text == "PAID")
                        checkstatus = true;
                    else
                    {
                        checkstatus = false;
                        DependencyService.Get<Imessage>().LongAlert("Amount Recvd Doesn't tally , Please Check your Tables & Guests");
                        return;
                    }
                }
                if (tableguest5.IsVisible)
                {
                    if (lblPaid5.Text == "PAID")
                        checkstatus = true;
                    else
                    {
                        checkstatus = false;
                        DependencyService.Get<Imessage>().LongAlert("Amount Recvd Doesn't tally , Please Check your Tables & Guests");
                        return;
                    }
                }
                if (tableguest6.IsVisible)
                {
                    if (lblPaid6.Text == "PAID")
                        checkstatus = true;
                    else
                    {
                        checkstatus = false;
                        DependencyService.Get<Imessage>().LongAlert("Amount Recvd Doesn't tally , Please Check your Tables & Guests");
                        return;
                    }
                }
                if (tableguest7.IsVisible)
                {
                    if (lblPaid7.Text == "PAID")
                        checkstatus = true;
                    else
                    {
                        checkstatus = false;
                        DependencyService.Get<Imessage>().LongAlert("Amount Recvd Doesn't tally , Please Check your Tables & Guests");
                        return;
                    }
                }
                if (tableguest8.IsVisible)
                {
                    if (lblPaid8.Text == "PAID")
                        checkstatus = true;
                    else
                    {
                        checkstatus = false;
                        DependencyService.Get<Imessage>().LongAlert("Amount Recvd Doesn't tally , Please Check your Tables & Guests");
                        return;
                    }
                }
                // True here only when at least one panel was visible and every visible one was
                // paid.
                if (checkstatus) { 
                string url = string.Empty;

                LoaderPage loadingPage = new LoaderPage();
                // The loader popup is shown before the request, and both the success path and the
                // inner catch remove it.
                await PopupNavigation.PushAsync(loadingPage);
                    using (var _httpClient = new HttpClient())
                    {
                        try
                        {
                            // For example, with intorderid 42 and user id 7, the query part is
                            // ViewOrders/OrderWaiterStatus?OrderType=Delivered&OrderId=42&UserId=7,
                            // appended to the base address from WebApi.Apiurl().
                            url = WebApi.Apiurl() + "ViewOrders/OrderWaiterStatus?OrderType=Delivered&OrderId=" + intorderid.ToString() + "&UserId=" + GlobalValue.UserId;
                            // Removes surrounding whitespace, then double-quote characters from
                            // both ends of the assembled address.
                            url = url.Trim().Trim('"');                            
                            HttpResponseMessage message = await _httpClient.GetAsync(url);
                            // Throws on any non-success status, which sends control to the inner
                            // catch below.
                            message.EnsureSuccessStatusCode();
                            if (message.StatusCode == HttpStatusCode.OK)
                            {
                                // Reads the response body as text with every double quote removed.
                                var Result = (await message.Content.ReadAsStringAsync()).ToString().Replace("\"", "");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }                           
                        }
                        catch (Exception cs)
                        {
                            // On any request failure, removes the loader, shows the exception
                            // message and returns, so the success toast and navigation below don't
                            // run.
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage);
                            DependencyService.Get<Imessage>().LongAlert(cs.Message.ToString());
                            return;
                        }
                    }
                    // Reached only after the request block finishes without an error and the
                    // HttpClient has been disposed.
                    DependencyService.Get<Imessage>().LongAlert("Tables & Guests  Bills Cash Submited");
                    // Opens the menu detail page, passing Tables, as a modal page.
                    Navigation.PushModalAsync(new MasterDetailMenuDetail("Tables"));
                }
            }
            catch (Exception Cs)
            {
                // Catches anything thrown outside the inner try, such as a failure while showing
                // the loader popup or navigating.
                DependencyService.Get<Imessage>().LongAlert(Cs.Message.ToString());
            }
        }
    }
}
