/*
 * Loads a restaurant's tip percentages into the tip buttons of eight table sections. Checks coupon
 * codes for tables one and two against the web API, and recomputes the net pay shown for those
 * tables when a coupon or tip is applied. All amounts live as text in the page's labels: each
 * handler parses subtotal, tax, tip, discount, coupon and net pay from them, does decimal
 * arithmetic and writes the results back. Totals are also stored in the shared npay and Couponamt
 * fields and, for tips, in GlobalValue.NetAmount. The tip button handlers parse their own button
 * text, so Tips must first fill those buttons with numeric percentages.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.InputKit.Shared.Controls;
using Rg.Plugins.Popup.Services;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        /// <summary>
        /// Requests the tip list for GlobalValue.RestuarantId and copies the first four percentages
        /// onto buttons 1 to 4 of every table section, each as the number followed by "%", so 15
        /// becomes "15%". Entries past the fourth are ignored. With fewer than four entries the
        /// remaining buttons keep their previous text, and an empty list changes nothing.
        /// </summary>
        public async void Tips()
        {

            // The offline check runs before any request, so the user gets a message instead of a
            // failed call.
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }

            int ResId = GlobalValue.RestuarantId;
            string uri = string.Empty;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    uri = WebApi.Apiurl() + "Checkout/Tips?Resturant=" + ResId;
                    // Removes whitespace and any double-quote characters from both ends of the
                    // assembled URL before it is requested.
                    uri = uri.Trim().Trim(new Char[] { '"' });
                    HttpResponseMessage postResult;
                    postResult = await _httpClient.GetAsync(uri);
                    // A non-success status throws here, so error responses reach the catch below
                    // the same way connection failures do.
                    postResult.EnsureSuccessStatusCode();
                    using (var stream = await postResult.Content.ReadAsStreamAsync())
                    using (var reader = new StreamReader(stream))
                    using (var strJSON = new JsonTextReader(reader))
                    {
                        List<category> message = _serializer.Deserialize<List<category>>(strJSON);
                        if (message.Count > 0)
                        {
                            // itemsper is replaced with an empty list only when the response has
                            // at least one entry.
                            itemsper = new List<Orderlist>();
                            for (int i = 0; i < message.Count; i++)
                            {
                                var Item = message[i];
                                // The index chooses the button column: entry 0 goes to every btn1,
                                // entry 1 to every btn2, and so on up to btn4.
                                if (i == 0)
                                {
                                    tableonebtn1.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tabletwobtn1.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablethreebtn1.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablefourbtn1.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablefivebtn1.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablesixbtn1.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablesevenbtn1.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tableeightbtn1.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                }
                                else if (i == 1)
                                {
                                    tableonebtn2.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tabletwobtn2.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablethreebtn2.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablefourbtn2.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablefivebtn2.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablesixbtn2.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablesevenbtn2.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tableeightbtn2.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                }
                                else if (i == 2)
                                {
                                    tableonebtn3.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tabletwobtn3.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablethreebtn3.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablefourbtn3.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablefivebtn3.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablesixbtn3.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablesevenbtn3.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tableeightbtn3.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                }
                                else if (i == 3)
                                {
                                    tableonebtn4.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tabletwobtn4.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablethreebtn4.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablefourbtn4.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablefivebtn4.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablesixbtn4.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tablesevenbtn4.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                    tableeightbtn4.Text = Convert.ToString(Item.tipsPercentage) + "%";
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Every exception in the try block lands here with the same connection
                    // message, including a bad status or JSON that cannot be read as a list.
                    DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                }
            }
        }
        /// <summary>
        /// Opens ModifyOrder as a modal page for the order held in intorderid; the push is not
        /// awaited, so the handler returns before the page is shown.
        /// </summary>
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PushModalAsync(new ModifyOrder(intorderid));
        }

        private void tabletwodeleteguest_Clicked(object sender, EventArgs e)
        {
        }

        private void tableonedeleteguest_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Validates the coupon typed for table one. If the API returns a non-zero amount, it shows
        /// that amount and recomputes the table's net pay as subtotal + tax + tip - discount -
        /// coupon. A loader popup covers the request and is removed on every path after it is
        /// pushed: invalid amount, empty response, success and exception.
        /// </summary>
        private async void tableoneCouponCode_Clicked(object sender, EventArgs e)
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }

            // This check runs before the loader is pushed, so these early returns leave no popup
            // behind.
            if (tableoneCouponCode.Text == null || tableoneCouponCode.Text == string.Empty)
            {
                // DisplayAlert is not awaited; the method returns while the alert is still open.
                DisplayAlert("Alert", "Please enter Coupon Code", "ok");
                return;
            }

            int ResId = GlobalValue.RestuarantId;
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage);
            string uri = string.Empty;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    // The trimmed coupon text is appended to the query after the restaurant id.
                    uri = WebApi.Apiurl() + "Checkout/CouponValidate?Restarunt=" + ResId + "&Coupon=" + tableoneCouponCode.Text.Trim();
                    uri = uri.Trim().Trim(new Char[] { '"' });

                    HttpResponseMessage postResult;
                    postResult = await _httpClient.GetAsync(uri);
                    postResult.EnsureSuccessStatusCode();
                    using (var stream = await postResult.Content.ReadAsStreamAsync())
                    using (var reader = new StreamReader(stream))
                    using (var strJSON = new JsonTextReader(reader))
                    {
                        List<Orderdetails> couponlist = _serializer.Deserialize<List<Orderdetails>>(strJSON);
                        if (couponlist.Count > 0)
                        {
                            // Only the first returned entry is used.
                            var coupon = couponlist[0];

                            // couponAmt is text: null or the exact string "0" counts as an invalid
                            // coupon, and any other value goes on to be parsed as a decimal.
                            if (coupon.couponAmt == null || coupon.couponAmt == "0")
                            {
                                DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                                return;
                            }

                            // Couponamt is a shared field, so it keeps the amount from the latest
                            // successful check of either table.
                            Couponamt = Convert.ToDecimal(coupon.couponAmt);
                            // The tip handlers read the coupon back from this label when they
                            // recompute net pay, so it must hold the applied amount.
                            tableoneCouponamnt.Text = Couponamt.ToString();
                            // Worked example: subtotal 50.00, tax 5.00, tip 7.50, discount 0 and
                            // coupon 10 give 52.50. Each label must hold a number that
                            // Convert.ToDecimal can parse in the current culture; otherwise the
                            // exception reaches the catch and the user sees the network failure
                            // message.
                            npay = Convert.ToDecimal(tableoneSubtotal.Text) + Convert.ToDecimal(tableoneTax.Text) + Convert.ToDecimal(tableoneaddtip.Text) - Convert.ToDecimal(tableonediscountamt.Text) - Couponamt;
                            // Converting to double here only serves the "0.00" format, which
                            // always shows two decimals, so 52.5 is displayed as "52.50".
                            tableonenetpay.Text = Convert.ToDouble(npay).ToString("0.00");
                            DependencyService.Get<Imessage>().LongAlert("Coupon Applied Successfully.");
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage);
                        }
                        else
                        {
                            DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                            await PopupNavigation.RemovePageAsync(loadingPage);
                            return;
                        }
                    }
                }
                catch (Exception)
                {
                    // The loader is removed before the toast, so the popup does not stay open
                    // after any failure in the try block, including a label that fails to parse.
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage);
                    DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the table one handler but uses the table two controls:
        /// tabletwoCouponCode, tabletwoSubtotal, tabletwoTax, tabletwoaddtip, tabletwodiscountamt,
        /// tabletwoCouponamnt and tabletwonetpay.
        /// </summary>
        private async void tabletwoimgCouponCode_Clicked(object sender, EventArgs e)
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }

            // Checked before the loader is pushed, so this return leaves no popup to remove.
            if (tabletwoCouponCode.Text == null || tabletwoCouponCode.Text == string.Empty)
            {
                DisplayAlert("Alert", "Please enter Coupon Code", "ok");
                return;
            }

            int ResId = GlobalValue.RestuarantId;
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage);
            string uri = string.Empty;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    // Same query as for table one, built from the trimmed table two code.
                    uri = WebApi.Apiurl() + "Checkout/CouponValidate?Restarunt=" + ResId + "&Coupon=" + tabletwoCouponCode.Text.Trim();
                    uri = uri.Trim().Trim(new Char[] { '"' });

                    HttpResponseMessage postResult;
                    postResult = await _httpClient.GetAsync(uri);
                    postResult.EnsureSuccessStatusCode();
                    using (var stream = await postResult.Content.ReadAsStreamAsync())
                    using (var reader = new StreamReader(stream))
                    using (var strJSON = new JsonTextReader(reader))
                    {
                        List<Orderdetails> couponlist = _serializer.Deserialize<List<Orderdetails>>(strJSON);
                        if (couponlist.Count > 0)
                        {
                            var coupon = couponlist[0];

                            // Same rule as table one: null or the exact text "0" is rejected
                            // before any decimal parsing.
                            if (coupon.couponAmt == null || coupon.couponAmt == "0")
                            {
                                DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                                return;
                            }

                            Couponamt = Convert.ToDecimal(coupon.couponAmt);

                            tabletwoCouponamnt.Text = Couponamt.ToString();
                            // Uses the same formula as table one with the table two labels, so the
                            // tip already in tabletwoaddtip stays in the total.
                            npay = Convert.ToDecimal(tabletwoSubtotal.Text) + Convert.ToDecimal(tabletwoTax.Text) + Convert.ToDecimal(tabletwoaddtip.Text) - Convert.ToDecimal(tabletwodiscountamt.Text) - Couponamt;
                            tabletwonetpay.Text = Convert.ToDouble(npay).ToString("0.00");
                            DependencyService.Get<Imessage>().LongAlert("Coupon Applied Successfully.");
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage);
                        }
                        else
                        {
                            // On the empty-response path the loader is removed without the short
                            // delay used on the other paths.
                            DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                            await PopupNavigation.RemovePageAsync(loadingPage);
                            return;
                        }
                    }
                }
                catch (Exception)
                {
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage);
                    DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                }
            }
        }

        /// <summary>
        /// Applies the percentage on the clicked button as table one's tip. The base is the current
        /// net pay minus the tip already in the label, so switching between tip buttons replaces
        /// the old tip instead of adding another. Example: net 121.00 with tip 11.00 gives a base
        /// of 110.00; 15% of that is 16.50, and net pay becomes 126.50 when subtotal, tax, discount
        /// and coupon are unchanged.
        /// </summary>
        private void tableonebtn1_Clicked(object sender, EventArgs e)
        {
            // The sender is cast to Button and its "%" removed, so "15%" parses as 15.
            // Convert.ToDecimal throws if the text is not a number, for example when Tips has not
            // set it yet.
            string btntext = ((Button)sender).Text.Replace("%", "");
            decimal TipPercent = Convert.ToDecimal(btntext);
            decimal currentpay = (Convert.ToDecimal(tableonenetpay.Text) - Convert.ToDecimal(tableoneaddtip.Text));
            decimal? AddTip = (currentpay * TipPercent) / 100;
            // Math.Round on a decimal rounds half to even by default, so a raw tip of 1.125
            // becomes 1.12 and 1.135 becomes 1.14.
            var roundedTip = (decimal?)(Math.Round((decimal)AddTip, 2));
            tableoneaddtip.Text = Convert.ToString(roundedTip);
            // Net pay is rebuilt from the component labels rather than from currentpay, so it
            // includes the coupon amount written by the coupon handler.
            npay = Convert.ToDecimal(tableoneSubtotal.Text) + Convert.ToDecimal(tableoneTax.Text) + roundedTip - Convert.ToDecimal(tableonediscountamt.Text) - Convert.ToDecimal(tableoneCouponamnt.Text);
            decimal npay1 = (decimal)(Math.Round((decimal)npay, 2));
            // GlobalValue.NetAmount is static and shared, so the latest tip click on any table
            // overwrites it.
            GlobalValue.NetAmount = npay1;
            tableonenetpay.Text = Convert.ToString(npay1);
        }

        /// <summary>
        /// Same as tableonebtn1_Clicked; the percentage comes from the sender's own text, so the
        /// four table one handlers differ only in which button is wired to them.
        /// </summary>
        private void tableonebtn2_Clicked(object sender, EventArgs e)
        {
            string btntext = ((Button)sender).Text.Replace("%", "");
            decimal TipPercent = Convert.ToDecimal(btntext);
            decimal currentpay = (Convert.ToDecimal(tableonenetpay.Text) - Convert.ToDecimal(tableoneaddtip.Text));
            decimal? AddTip = (currentpay * TipPercent) / 100;
            var roundedTip = (decimal?)(Math.Round((decimal)AddTip, 2));
            tableoneaddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tableoneSubtotal.Text) + Convert.ToDecimal(tableoneTax.Text) + roundedTip - Convert.ToDecimal(tableonediscountamt.Text) - Convert.ToDecimal(tableoneCouponamnt.Text);
            decimal npay1 = (decimal)(Math.Round((decimal)npay, 2));
            GlobalValue.NetAmount = npay1;
            tableonenetpay.Text = Convert.ToString(npay1);
        }

        /// <summary>
        /// Same calculation for the third table one button; the base again excludes the tip already
        /// shown.
        /// </summary>
        private void tableonebtn3_Clicked(object sender, EventArgs e)
        {
            string btntext = ((Button)sender).Text.Replace("%", "");
            decimal TipPercent = Convert.ToDecimal(btntext);
            decimal currentpay = (Convert.ToDecimal(tableonenetpay.Text) - Convert.ToDecimal(tableoneaddtip.Text));
            decimal? AddTip = (currentpay * TipPercent) / 100;
            var roundedTip = (decimal?)(Math.Round((decimal)AddTip, 2));
            tableoneaddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tableoneSubtotal.Text) + Convert.ToDecimal(tableoneTax.Text) + roundedTip - Convert.ToDecimal(tableonediscountamt.Text) - Convert.ToDecimal(tableoneCouponamnt.Text);
            decimal npay1 = (decimal)(Math.Round((decimal)npay, 2));
            GlobalValue.NetAmount = npay1;
            tableonenetpay.Text = Convert.ToString(npay1);
        }

        /// <summary>
        /// Same calculation for the fourth table one button.
        /// </summary>
        private void tableonebtn4_Clicked(object sender, EventArgs e)
        {
            string btntext = ((Button)sender).Text.Replace("%", "");
            decimal TipPercent = Convert.ToDecimal(btntext);
            decimal currentpay = (Convert.ToDecimal(tableonenetpay.Text) - Convert.ToDecimal(tableoneaddtip.Text));
            decimal? AddTip = (currentpay * TipPercent) / 100;
            var roundedTip = (decimal?)(Math.Round((decimal)AddTip, 2));
            tableoneaddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tableoneSubtotal.Text) + Convert.ToDecimal(tableoneTax.Text) + roundedTip - Convert.ToDecimal(tableonediscountamt.Text) - Convert.ToDecimal(tableoneCouponamnt.Text);
            decimal npay1 = (decimal)(Math.Round((decimal)npay, 2));
            GlobalValue.NetAmount = npay1;
            tableonenetpay.Text = Convert.ToString(npay1);
        }

        /// <summary>
        /// Table two version of the tip calculation, reading and writing the tabletwo labels. It
        /// also writes GlobalValue.NetAmount, so that value always belongs to the table that last
        /// had a tip applied.
        /// </summary>
        private void tabletwobtn1_Clicked(object sender, EventArgs e)
        {
            string btntext = ((Button)sender).Text.Replace("%", "");
            decimal TipPercent = Convert.ToDecimal(btntext);
            decimal currentpay = (Convert.ToDecimal(tabletwonetpay.Text) - Convert.ToDecimal(tabletwoaddtip.Text));
            decimal? AddTip = (currentpay * TipPercent) / 100;
            var roundedTip = (decimal?)(Math.Round((decimal)AddTip, 2));
            tabletwoaddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tabletwoSubtotal.Text) + Convert.ToDecimal(tabletwoTax.Text) + roundedTip - Convert.ToDecimal(tabletwodiscountamt.Text) - Convert.ToDecimal(tabletwoCouponamnt.Text);
            decimal npay1 = (decimal)(Math.Round((decimal)npay, 2));
            GlobalValue.NetAmount = npay1;
            tabletwonetpay.Text = Convert.ToString(npay1);
        }

        /// <summary>
        /// Same as tabletwobtn1_Clicked, driven by the text of the second table two button.
        /// </summary>
        private void tabletwobtn2_Clicked(object sender, EventArgs e)
        {
            string btntext = ((Button)sender).Text.Replace("%", "");
            decimal TipPercent = Convert.ToDecimal(btntext);
            decimal currentpay = (Convert.ToDecimal(tabletwonetpay.Text) - Convert.ToDecimal(tabletwoaddtip.Text));
            decimal? AddTip = (currentpay * TipPercent) / 100;
            var roundedTip = (decimal?)(Math.Round((decimal)AddTip, 2));
            tabletwoaddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tabletwoSubtotal.Text) + Convert.ToDecimal(tabletwoTax.Text) + roundedTip - Convert.ToDecimal(tabletwodiscountamt.Text) - Convert.ToDecimal(tabletwoCouponamnt.Text);
            decimal npay1 = (decimal)(Math.Round((decimal)npay, 2));
            GlobalValue.NetAmount = npay1;
            tabletwonetpay.Text = Convert.ToString(npay1);
        }
    }
}
