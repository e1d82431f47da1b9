/*
 * Recomputes a table's checkout totals when a percentage tip button is pressed or a coupon code is
 * submitted; it covers the table-seven and table-eight tip buttons and the coupon buttons for
 * tables three to six. Each tip handler reads the rate from the pressed button's text and takes
 * the pre-tip amount from the table's net-pay and tip labels. It then rebuilds net pay from the
 * subtotal, tax, tip, discount and coupon labels. Each coupon handler checks connectivity and
 * input, shows a loader popup, and asks the web API to validate the code for the current
 * restaurant; on a non-zero amount it writes the coupon label and rebuilds net pay. The labels are
 * the shared state: tip handlers read the coupon label and coupon handlers read the tip label, so
 * either can run after the other without dropping the earlier adjustment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        //Tip Calculation Section
        
        private void tablesevenbtn4_Clicked(object sender, EventArgs e)
        {
            // The button's caption, such as "15%", supplies the rate, so one handler body works
            // for whatever percentage the button shows; a caption that is not a number once "%" is
            // removed makes Convert.ToDecimal throw FormatException.
            string percent = ((Button)sender).Text.Replace("%", "");
            decimal? tipcalc;
            decimal resamnt;
            decimal? tipPercent = Convert.ToDecimal(percent);
            // Subtracting the tip already shown recovers the pre-tip amount, so pressing another
            // tip button replaces the old tip instead of tipping on a tip; net pay 126.50 with tip
            // 16.50 gives a base of 110.00.
            decimal? netamnt = (Convert.ToDecimal(tablesevennetpay.Text) - Convert.ToDecimal(tablesevenaddtip.Text));
            decimal? product = tipPercent * netamnt;
            decimal? num = Convert.ToDecimal(100);
            // Percentage to amount: with a base of 110.00 and a "10%" button, 10 × 110.00 / 100
            // gives 11.00.
            decimal? tip = product / num;
            // Math.Round with two digits and no mode uses banker's rounding, so a tip of 2.125
            // becomes 2.12 while 2.135 becomes 2.14.
            tipcalc = new decimal?(Math.Round(tip.Value, 2));
            tablesevenaddtip.Text = Convert.ToString(tipcalc);
            // Net pay is rebuilt from its parts rather than by adding the tip to the base:
            // subtotal 100.00 + tax 10.00 + tip 11.00 − discount 0 − coupon 0 gives 121.00.
            npay = (new decimal?(Convert.ToDecimal(tablesevenSubtotal.Text) + Convert.ToDecimal(tablesevenTax.Text)) + tipcalc) - Convert.ToDecimal(tablesevendiscountamt.Text) - Convert.ToDecimal(tablesevenCouponamnt.Text);
            resamnt = Math.Round(npay.Value, 2);
            // The rounded total goes to GlobalValue.NetAmount as well as to the net-pay label, so
            // both hold the amount including the new tip.
            GlobalValue.NetAmount = new decimal?(resamnt);
            tablesevennetpay.Text = Convert.ToString(resamnt);
        }
        /// <summary>
        /// Same computation as the table-seven handler, applied to the table-eight labels; the rate
        /// again comes from the caption of whichever button raised the event.
        /// </summary>
        private void tableeightbtn1_Clicked(object sender, EventArgs e)
        {
            string percent = ((Button)sender).Text.Replace("%", "");
            decimal? tipcalc;
            decimal resamnt;
            decimal? tipPercent = Convert.ToDecimal(percent);
            // The base is the current net pay minus the current tip, so it already has discount
            // and coupon taken off, while the rebuilt total below starts from subtotal plus tax.
            decimal? netamnt = (Convert.ToDecimal(tableeightnetpay.Text) - Convert.ToDecimal(tableeightaddtip.Text));
            decimal? product = tipPercent * netamnt;
            decimal? num = Convert.ToDecimal(100);
            decimal? tip = product / num;
            tipcalc = new decimal?(Math.Round(tip.Value, 2));
            tableeightaddtip.Text = Convert.ToString(tipcalc);
            // Reading the coupon label here keeps a coupon applied earlier deducted after the tip
            // changes.
            npay = (new decimal?(Convert.ToDecimal(tableeightSubtotal.Text) + Convert.ToDecimal(tableeightTax.Text)) + tipcalc) - Convert.ToDecimal(tableeightdiscountamt.Text) - Convert.ToDecimal(tableeightCouponamnt.Text);
            resamnt = Math.Round(npay.Value, 2);
            // Published value and label are updated from the same rounded figure, so they cannot
            // disagree after this handler runs.
            GlobalValue.NetAmount = new decimal?(resamnt);
            tableeightnetpay.Text = Convert.ToString(resamnt);
        }
        /// <summary>
        /// Identical body to tableeightbtn1_Clicked; only the pressed button's caption changes the
        /// result, so a change to the tip formula has to be repeated in every one of these
        /// handlers.
        /// </summary>
        private void tableeightbtn2_Clicked(object sender, EventArgs e)
        {
            string percent = ((Button)sender).Text.Replace("%", "");
            decimal? tipcalc;
            decimal resamnt;
            decimal? tipPercent = Convert.ToDecimal(percent);
            // Pressing this button twice gives the same tip, because the previous tip is removed
            // from net pay before the new one is computed.
            decimal? netamnt = (Convert.ToDecimal(tableeightnetpay.Text) - Convert.ToDecimal(tableeightaddtip.Text));
            decimal? product = tipPercent * netamnt;
            decimal? num = Convert.ToDecimal(100);
            decimal? tip = product / num;
            // The tip label receives the rounded value, which the next press subtracts again.
            tipcalc = new decimal?(Math.Round(tip.Value, 2));
            tableeightaddtip.Text = Convert.ToString(tipcalc);
            npay = (new decimal?(Convert.ToDecimal(tableeightSubtotal.Text) + Convert.ToDecimal(tableeightTax.Text)) + tipcalc) - Convert.ToDecimal(tableeightdiscountamt.Text) - Convert.ToDecimal(tableeightCouponamnt.Text);
            resamnt = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = new decimal?(resamnt);
            tableeightnetpay.Text = Convert.ToString(resamnt);
        }
        /// <summary>
        /// Third table-eight tip button; same flow, with the rate taken from its own caption.
        /// </summary>
        private void tableeightbtn3_Clicked(object sender, EventArgs e)
        {
            string percent = ((Button)sender).Text.Replace("%", "");
            decimal? tipcalc;
            decimal resamnt;
            decimal? tipPercent = Convert.ToDecimal(percent);
            // An empty tip label would make Convert.ToDecimal throw FormatException, so the tip
            // and net-pay labels are expected to hold numbers before any tip button is pressed.
            decimal? netamnt = (Convert.ToDecimal(tableeightnetpay.Text) - Convert.ToDecimal(tableeightaddtip.Text));
            decimal? product = tipPercent * netamnt;
            decimal? num = Convert.ToDecimal(100);
            decimal? tip = product / num;
            tipcalc = new decimal?(Math.Round(tip.Value, 2));
            tableeightaddtip.Text = Convert.ToString(tipcalc);
            npay = (new decimal?(Convert.ToDecimal(tableeightSubtotal.Text) + Convert.ToDecimal(tableeightTax.Text)) + tipcalc) - Convert.ToDecimal(tableeightdiscountamt.Text) - Convert.ToDecimal(tableeightCouponamnt.Text);
            resamnt = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = new decimal?(resamnt);
            tableeightnetpay.Text = Convert.ToString(resamnt);
        }
        /// <summary>
        /// Fourth table-eight tip button; same flow as the other three.
        /// </summary>
        private void tableeightbtn4_Clicked(object sender, EventArgs e)
        {
            string percent = ((Button)sender).Text.Replace("%", "");
            decimal? tipcalc;
            decimal resamnt;
            decimal? tipPercent = Convert.ToDecimal(percent);
            decimal? netamnt = (Convert.ToDecimal(tableeightnetpay.Text) - Convert.ToDecimal(tableeightaddtip.Text));
            decimal? product = tipPercent * netamnt;
            decimal? num = Convert.ToDecimal(100);
            decimal? tip = product / num;
            tipcalc = new decimal?(Math.Round(tip.Value, 2));
            tableeightaddtip.Text = Convert.ToString(tipcalc);
            // Order of operations: the tip label is written first and the total is then rebuilt,
            // so the total always includes the tip just shown.
            npay = (new decimal?(Convert.ToDecimal(tableeightSubtotal.Text) + Convert.ToDecimal(tableeightTax.Text)) + tipcalc) - Convert.ToDecimal(tableeightdiscountamt.Text) - Convert.ToDecimal(tableeightCouponamnt.Text);
            resamnt = Math.Round(npay.Value, 2);
            // The stored net amount keeps two decimal places, matching the label text.
            GlobalValue.NetAmount = new decimal?(resamnt);
            tableeightnetpay.Text = Convert.ToString(resamnt);
        }

        //Coupon Applied
        private async void tablethreeimgCouponCode_Clicked(object sender, EventArgs e)
        {
            // Without a connection the handler stops with a toast before any popup is pushed, so
            // there is nothing to close on this path.
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            // Null and empty text are rejected, but text of only spaces passes this check and is
            // sent as an empty code after Trim.
            if (tablethreeCouponCode.Text == null || tablethreeCouponCode.Text == string.Empty)
            {
                // The alert task is discarded rather than awaited, so the handler returns at once
                // while the alert stays on screen.
                _ = DisplayAlert("Alert", "Please enter Coupon Code", "ok");
                return;
            }
            else
            {
                int ResId = GlobalValue.RestuarantId;
                LoaderPage loadingPage = new LoaderPage();
                // The loader popup is pushed before the request, and every branch below, including
                // the catch, removes it; a new exit path would also need RemovePageAsync or the
                // loader stays open.
                await PopupNavigation.PushAsync(loadingPage);
                string GetUrl = string.Empty;
                // The client is disposed when this using block ends, after the response stream has
                // been fully read.
                using (System.Net.Http.HttpClient _httpClient = new System.Net.Http.HttpClient())
                {
                    try
                    {
                        // The query string is built by concatenation from the restaurant id in
                        // GlobalValue and the code with surrounding spaces trimmed.
                        GetUrl = WebApi.Apiurl() + "Checkout/CouponValidate?Restarunt=" + ResId + "&Coupon=" + tablethreeCouponCode.Text.Trim();
                        // Trim with '"' removes double quotes only at the start and end of the
                        // whole URL, not inside it.
                        GetUrl = GetUrl.Trim().Trim(new Char[] { '"' });
                        var response = await _httpClient.GetAsync(GetUrl);
                        // A non-success status throws here, skipping the parsing and landing in
                        // the catch with the network-failure toast.
                        response.EnsureSuccessStatusCode();
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        using (StreamReader reader = new StreamReader(stream))
                        using (JsonTextReader strJSON = new JsonTextReader(reader))
                        {
                            // The body is deserialized straight from the stream as a JSON array of
                            // Orderdetails; an empty array is treated as an invalid coupon and
                            // only the first entry is used otherwise.
                            var _orderdetails = _serializer.Deserialize<List<Orderdetails>>(strJSON);
                            if (_orderdetails.Count > 0)
                            {
                                var Orderdetail = _orderdetails[0];
                                // couponAmt is compared as text, so only null or exactly "0" is
                                // rejected; a value such as "0.00" passes and deducts nothing.
                                if (Orderdetail.couponAmt == null || Orderdetail.couponAmt == "0")
                                {
                                    _ = DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                    // The same short delay comes before the loader is removed on
                                    // every path.
                                    await Task.Delay(50);
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                }
                                else{
                                // Couponamt is kept on the page as well as shown, and it replaces
                                // any earlier coupon rather than adding to it, because the total
                                // below subtracts only this value.
                                Couponamt = Convert.ToDecimal(Orderdetail.couponAmt);
                                tablethreeCouponamnt.Text = Couponamt.ToString();

                                // Net pay is rebuilt from the labels with the new coupon: subtotal
                                // 100.00 + tax 10.00 + tip 11.00 − discount 5.00 − coupon 20.00
                                // gives 96.00.
                                npay = ((Convert.ToDecimal(tablethreeSubtotal.Text) + Convert.ToDecimal(tablethreeTax.Text) + Convert.ToDecimal(tablethreeaddtip.Text)) - Convert.ToDecimal(tablethreediscountamt.Text)) - Couponamt;
                                // Conversion to double with the "0.00" format rounds only the
                                // displayed text; npay keeps its full decimal value, and this path
                                // leaves GlobalValue.NetAmount as it was.
                                tablethreenetpay.Text = Convert.ToDouble(npay).ToString("0.00");

                                // Success is reported by toast before the loader closes, while
                                // failures use a modal alert.
                                DependencyService.Get<Imessage>().LongAlert("Coupon Applied Successfully.");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }
                            }
                            else
                            {
                                _ = DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the try ends here, including a non-success status,
                        // malformed JSON or a label Convert.ToDecimal cannot parse, and every one
                        // is reported with the same network-failure toast after the loader is
                        // removed.
                        await Task.Delay(50);
                        await PopupNavigation.RemovePageAsync(loadingPage);
                        DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as the table-three coupon handler, using table four's code entry and labels.
        /// </summary>
        private async void tablefourimgCouponCode_Clicked(object sender, EventArgs e)
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            // A code of only spaces passes this check, as it does for table three.
            if (tablefourCouponCode.Text == null || tablefourCouponCode.Text == string.Empty)
            {
                _ = DisplayAlert("Alert", "Please enter Coupon Code", "ok");
                return;
            }
            else
            {
                int ResId = GlobalValue.RestuarantId;
                LoaderPage loadingPage = new LoaderPage();
                await PopupNavigation.PushAsync(loadingPage);
                string GetUrl = string.Empty;
                using (System.Net.Http.HttpClient _httpClient = new System.Net.Http.HttpClient())
                {
                    try
                    {
                        // The request differs from table three only in which entry supplies the
                        // code.
                        GetUrl = WebApi.Apiurl() + "Checkout/CouponValidate?Restarunt=" + ResId + "&Coupon=" + tablefourCouponCode.Text.Trim();
                        GetUrl = GetUrl.Trim().Trim(new Char[] { '"' });
                        var response = await _httpClient.GetAsync(GetUrl);
                        response.EnsureSuccessStatusCode();
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        using (StreamReader reader = new StreamReader(stream))
                        using (JsonTextReader strJSON = new JsonTextReader(reader))
                        {
                            var _orderdetails = _serializer.Deserialize<List<Orderdetails>>(strJSON);
                            if (_orderdetails.Count > 0)
                            {
                                var Orderdetail = _orderdetails[0];
                                // Null or the exact text "0" means the server found no usable
                                // coupon for this restaurant.
                                if (Orderdetail.couponAmt == null || Orderdetail.couponAmt == "0")
                                {
                                    _ = DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                    await Task.Delay(50);
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                }
                                else{
                                Couponamt = Convert.ToDecimal(Orderdetail.couponAmt);
                                tablefourCouponamnt.Text = Couponamt.ToString();

                                // Reads table four's tip label, so a tip chosen earlier is kept
                                // when the coupon is applied.
                                npay = ((Convert.ToDecimal(tablefourSubtotal.Text) + Convert.ToDecimal(tablefourTax.Text) + Convert.ToDecimal(tablefouraddtip.Text)) - Convert.ToDecimal(tablefourdiscountamt.Text)) - Couponamt;
                                // Only the label is rounded for display; npay keeps the unrounded
                                // decimal.
                                tablefournetpay.Text = Convert.ToDouble(npay).ToString("0.00");

                                DependencyService.Get<Imessage>().LongAlert("Coupon Applied Successfully.");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }
                            }
                            else
                            {
                                _ = DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The loader is removed before the toast, as in every other coupon
                        // handler.
                        await Task.Delay(50);
                        await PopupNavigation.RemovePageAsync(loadingPage);
                        DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as the table-three coupon handler, using table five's code entry and labels.
        /// </summary>
        private async void tablefiveimgCouponCode_Clicked(object sender, EventArgs e)
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            if (tablefiveCouponCode.Text == null || tablefiveCouponCode.Text == string.Empty)
            {
                _ = DisplayAlert("Alert", "Please enter Coupon Code", "ok");
                return;
            }
            else
            {
                int ResId = GlobalValue.RestuarantId;
                LoaderPage loadingPage = new LoaderPage();
                await PopupNavigation.PushAsync(loadingPage);
                string GetUrl = string.Empty;
                using (System.Net.Http.HttpClient _httpClient = new System.Net.Http.HttpClient())
                {
                    try
                    {
                        // The restaurant id comes from GlobalValue, so the same code can validate
                        // differently for another restaurant.
                        GetUrl = WebApi.Apiurl() + "Checkout/CouponValidate?Restarunt=" + ResId + "&Coupon=" + tablefiveCouponCode.Text.Trim();
                        GetUrl = GetUrl.Trim().Trim(new Char[] { '"' });
                        var response = await _httpClient.GetAsync(GetUrl);
                        response.EnsureSuccessStatusCode();
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        using (StreamReader reader = new StreamReader(stream))
                        using (JsonTextReader strJSON = new JsonTextReader(reader))
                        {
                            var _orderdetails = _serializer.Deserialize<List<Orderdetails>>(strJSON);
                            if (_orderdetails.Count > 0)
                            {
                                var Orderdetail = _orderdetails[0];
                                // Only the first returned entry decides the outcome, even when the
                                // server returns several.
                                if (Orderdetail.couponAmt == null || Orderdetail.couponAmt == "0")
                                {
                                    _ = DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                    await Task.Delay(50);
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                }
                                else{
                                    
                                Couponamt = Convert.ToDecimal(Orderdetail.couponAmt);
                                tablefiveCouponamnt.Text = Couponamt.ToString();

                                // Example for table five: subtotal 50.00 + tax 5.00 + tip 0 −
                                // discount 0 − coupon 10.00 gives 45.00.
                                npay = ((Convert.ToDecimal(tablefiveSubtotal.Text) + Convert.ToDecimal(tablefiveTax.Text) + Convert.ToDecimal(tablefiveaddtip.Text)) - Convert.ToDecimal(tablefivediscountamt.Text)) - Couponamt;
                                tablefivenetpay.Text = Convert.ToDouble(npay).ToString("0.00");

                                DependencyService.Get<Imessage>().LongAlert("Coupon Applied Successfully.");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }
                            }
                            else
                            {
                                _ = DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure in the request, parsing or arithmetic lands here and
                        // closes the loader.
                        await Task.Delay(50);
                        await PopupNavigation.RemovePageAsync(loadingPage);
                        DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as the table-three coupon handler, using table six's code entry and labels.
        /// </summary>
        private async void tablesiximgCouponCode_Clicked(object sender, EventArgs e)
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            if (tablesixCouponCode.Text == null || tablesixCouponCode.Text == string.Empty)
            {
                _ = DisplayAlert("Alert", "Please enter Coupon Code", "ok");
                return;
            }
            else
            {
                int ResId = GlobalValue.RestuarantId;
                LoaderPage loadingPage = new LoaderPage();
                await PopupNavigation.PushAsync(loadingPage);
                string GetUrl = string.Empty;
                using (System.Net.Http.HttpClient _httpClient = new System.Net.Http.HttpClient())
                {
                    try
                    {
                        // The trimmed code is appended without URL encoding, so characters such as
                        // '&' in the code become part of the query string as typed.
                        GetUrl = WebApi.Apiurl() + "Checkout/CouponValidate?Restarunt=" + ResId + "&Coupon=" + tablesixCouponCode.Text.Trim();
                        GetUrl = GetUrl.Trim().Trim(new Char[] { '"' });
                        var response = await _httpClient.GetAsync(GetUrl);
                        response.EnsureSuccessStatusCode();
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        using (StreamReader reader = new StreamReader(stream))
                        using (JsonTextReader strJSON = new JsonTextReader(reader))
                        {

                            var _orderdetails = _serializer.Deserialize<List<Orderdetails>>(strJSON);
                            // An empty array falls through to the invalid-coupon alert below.
                            if (_orderdetails.Count > 0)
                            {
                                var Orderdetail = _orderdetails[0];
                                if (Orderdetail.couponAmt == null || Orderdetail.couponAmt == "0")
                                {
                                    _ = DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                    await Task.Delay(50);
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                }
                                else{
                                Couponamt = Convert.ToDecimal(Orderdetail.couponAmt);
                                tablesixCouponamnt.Text = Couponamt.ToString();

                                // Applying a second coupon overwrites Couponamt and the label, so
                                // only the newest amount is deducted.
                                npay = ((Convert.ToDecimal(tablesixSubtotal.Text) + Convert.ToDecimal(tablesixTax.Text) + Convert.ToDecimal(tablesixaddtip.Text)) - Convert.ToDecimal(tablesixdiscountamt.Text)) - Couponamt;
                                tablesixnetpay.Text = Convert.ToDouble(npay).ToString("0.00");

                                DependencyService.Get<Imessage>().LongAlert("Coupon Applied Successfully.");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }}
                            else
                            {
                                _ = DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The catch reports a network failure whatever the exception was.
                        await Task.Delay(50);
                        await PopupNavigation.RemovePageAsync(loadingPage);
                        DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                    }
                }
            }
        }
    }
}
