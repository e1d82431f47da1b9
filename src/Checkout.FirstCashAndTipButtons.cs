/*
 * Event handlers for a checkout page that recompute tips and net pay for tables two to four,
 * prepare a cash payment, show change and mark the bill paid. Each tip button reads the table's
 * current net pay and tip labels, rebuilds the net from subtotal, tax, tip, discount and coupon
 * labels, and writes the result back to the labels, the shared npay field and
 * GlobalValue.NetAmount. The cash handler fills txttotalamt, which the change handler and the pay
 * handler then read, so they depend on it having run first. For equal splits, the total is divided
 * by the count of distinct table and guest pairs found in itemsunorder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        /// <summary>
        /// Takes the percentage from the button's own caption, so "15%" becomes 15. Example: net
        /// pay 110.00 with a current tip of 10.00 gives a base of 100.00 and a new tip of 15.00.
        /// Captions or labels that are not numeric make Convert.ToDecimal throw.
        /// </summary>
        private void tabletwobtn3_Clicked(object sender, EventArgs e)
        {
            string text = ((Button)sender).Text.Replace("%", "");
            decimal? tipPercent = Convert.ToDecimal(text);
            // Subtracting the tip already shown from the net pay gives the pre-tip amount, so
            // pressing several tip buttons replaces the tip instead of compounding it.
            decimal? tip = ((Convert.ToDecimal(tabletwonetpay.Text) - Convert.ToDecimal(tabletwoaddtip.Text)) * tipPercent) / 100;
            decimal roundedTip = Math.Round(tip.Value, 2);
            tabletwoaddtip.Text = Convert.ToString(roundedTip);
            // The net is rebuilt from its parts rather than added to the old net, so the previous
            // tip drops out. Rounding happens to the tip first and to the net again after.
            npay = Convert.ToDecimal(tabletwoSubtotal.Text) + Convert.ToDecimal(tabletwoTax.Text) + roundedTip - Convert.ToDecimal(tabletwodiscountamt.Text) - Convert.ToDecimal(tabletwoCouponamnt.Text);
            decimal roundedNetPay = Math.Round(npay.Value, 2);
            // The shared amount holds the result of whichever table's button was pressed last,
            // replacing any earlier table's value.
            GlobalValue.NetAmount = roundedNetPay;
            tabletwonetpay.Text = Convert.ToString(roundedNetPay);
        }

        /// <summary>
        /// Same tip calculation as the handler above, for another table-two button; the percentage
        /// comes from this button's caption.
        /// </summary>
        private void tabletwobtn4_Clicked(object sender, EventArgs e)
        {
            string text = ((Button)sender).Text.Replace("%", "");
            decimal? tipPercent = Convert.ToDecimal(text);
            decimal? tip = ((Convert.ToDecimal(tabletwonetpay.Text) - Convert.ToDecimal(tabletwoaddtip.Text)) * tipPercent) / 100;
            decimal roundedTip = Math.Round(tip.Value, 2);
            tabletwoaddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tabletwoSubtotal.Text) + Convert.ToDecimal(tabletwoTax.Text) + roundedTip - Convert.ToDecimal(tabletwodiscountamt.Text) - Convert.ToDecimal(tabletwoCouponamnt.Text);
            decimal roundedNetPay = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = roundedNetPay;
            tabletwonetpay.Text = Convert.ToString(roundedNetPay);
        }

        /// <summary>
        /// Shows the total and pay panels for a cash payment, using table one's net pay unless the
        /// bill is split equally.
        /// </summary>
        private void btnCash_Clicked(object sender, EventArgs e)
        {
            int cnt;
            // An empty net-pay label counts as 0.00 instead of failing to parse.
            double netpay = Convert.ToDouble((tableonenetpay.Text == string.Empty) ? "0.00" : tableonenetpay.Text);
            txttotalamt.Text = netpay.ToString("0.00");
            stTotal.IsVisible = true;
            // Only the first unordered item's bill type decides the split mode, so the list must
            // hold at least one item or indexing throws.
            if (itemsunorder[0].billtype == "Together Split Equally")
            {
                List<clTablenosGuestnos> tablenosGuestnos = new List<clTablenosGuestnos>();
                for (cnt = 0; cnt < itemsunorder.Count; cnt++)
                {
                    // The check lowercases the id and the replace ignores case, so "Guest 3" and
                    // "guest 3" both become "3". The stripped id is written back to the item
                    // itself.
                    if (itemsunorder[cnt].GustId.ToLower().Contains("guest"))
                    {
                        itemsunorder[cnt].GustId = itemsunorder[cnt].GustId.Replace("Guest", "", StringComparison.OrdinalIgnoreCase).Trim();
                    }

                    // A shared item such as "1, 2" is split into guests "1" and "2", each trimmed,
                    // so shared items count every guest listed.
                    if (itemsunorder[cnt].GustId.Contains(","))
                    {
                        string[] strsplit = itemsunorder[cnt].GustId.Split(',');
                        for (int i = 0; i < strsplit.Length; i++)
                        {
                            // A guest is added only once per table, so a guest with several items
                            // is counted one time.
                            if (!tablenosGuestnos.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == strsplit[i].ToString().Trim()))
                            {
                                tablenosGuestnos.Add(new clTablenosGuestnos
                                {
                                    tableno = Convert.ToString(itemsunorder[cnt].TableNo),
                                    Guestnos = strsplit[i].ToString().Trim()
                                });
                            }
                        }
                    }
                    else if (!tablenosGuestnos.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == itemsunorder[cnt].GustId))
                    {
                        // A single guest id is stored untrimmed here, unlike the split ids above.
                        tablenosGuestnos.Add(new clTablenosGuestnos
                        {
                            tableno = Convert.ToString(itemsunorder[cnt].TableNo),
                            Guestnos = itemsunorder[cnt].GustId
                        });
                    }
                }

                // Adds the net pay of all eight tables, with empty labels counted as zero, and
                // divides by the number of distinct guests. Example: 60.00 and 40.00 with four
                // guests gives 25.00. Each item adds at least one pair, so the count is never zero
                // here.
                lblEachPersonAmount.Text = "Each Person Amount $ " + Convert.ToDouble((Convert.ToDouble((tableonenetpay.Text == string.Empty) ? "0.00" : tableonenetpay.Text) + Convert.ToDouble((tabletwonetpay.Text == string.Empty) ? "0.00" : tabletwonetpay.Text) + Convert.ToDouble((tablethreenetpay.Text == string.Empty) ? "0.00" : tablethreenetpay.Text) + Convert.ToDouble((tablefournetpay.Text == string.Empty) ? "0.00" : tablefournetpay.Text) + Convert.ToDouble((tablefivenetpay.Text == string.Empty) ? "0.00" : tablefivenetpay.Text) + Convert.ToDouble((tablesixnetpay.Text == string.Empty) ? "0.00" : tablesixnetpay.Text) + Convert.ToDouble((tablesevennetpay.Text == string.Empty) ? "0.00" : tablesevennetpay.Text) + Convert.ToDouble((tableeightnetpay.Text == string.Empty) ? "0.00" : tableeightnetpay.Text)) / tablenosGuestnos.Count).ToString("0.00");
                stEachPerson.IsVisible = true;
                // Replaces the full total with one person's share, so change and payment checks
                // are made against a single share.
                txttotalamt.Text = Convert.ToDouble((Convert.ToDouble((tableonenetpay.Text == string.Empty) ? "0.00" : tableonenetpay.Text) + Convert.ToDouble((tabletwonetpay.Text == string.Empty) ? "0.00" : tabletwonetpay.Text) + Convert.ToDouble((tablethreenetpay.Text == string.Empty) ? "0.00" : tablethreenetpay.Text) + Convert.ToDouble((tablefournetpay.Text == string.Empty) ? "0.00" : tablefournetpay.Text) + Convert.ToDouble((tablefivenetpay.Text == string.Empty) ? "0.00" : tablefivenetpay.Text) + Convert.ToDouble((tablesixnetpay.Text == string.Empty) ? "0.00" : tablesixnetpay.Text) + Convert.ToDouble((tablesevennetpay.Text == string.Empty) ? "0.00" : tablesevennetpay.Text) + Convert.ToDouble((tableeightnetpay.Text == string.Empty) ? "0.00" : tableeightnetpay.Text)) / tablenosGuestnos.Count).ToString("0.00");
            }

            // The pay panel is shown in both the split and non-split cases.
            stPay.IsVisible = true;
        }

        /// <summary>
        /// Hides the cash panels without changing any amounts.
        /// </summary>
        private void btnPayOnline_Clicked(object sender, EventArgs e)
        {
            stTotal.IsVisible = false;
            stPay.IsVisible = false;
        }

        /// <summary>
        /// Recomputes the change on every keystroke in the received field.
        /// </summary>
        private void txtrecdamt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Null, zero, blank or non-numeric input shows zero change instead of parsing the
            // received amount.
            if (txtrecdamt.Text == null || txtrecdamt.Text == "0" || txtrecdamt.Text == "0.00" || string.Empty == txtrecdamt.Text.Trim() || !double.TryParse(txtrecdamt.Text, out _))
            {
                lblRepayamount.Text = "Change $: 0.00";
            }
            else
            {
                // The total is parsed without a guard, so it relies on the cash handler having
                // filled txttotalamt. Received amounts below the total produce a negative change.
                lblRepayamount.Text = "Change $: " + Convert.ToDouble(Convert.ToDouble(txtrecdamt.Text) - Convert.ToDouble(txttotalamt.Text)).ToString("0.00");
            }
        }

        /// <summary>
        /// Accepts the payment only when the received amount covers the total.
        /// </summary>
        private void btnPaY_Clicked(object sender, EventArgs e)
        {
            // An empty received field is read as 0, so it fails unless the total is also zero.
            if (!double.TryParse(string.IsNullOrEmpty(txtrecdamt.Text) ? "0" : txtrecdamt.Text, out double recdamt) || recdamt < Convert.ToDouble(txttotalamt.Text))
            {
                DependencyService.Get<Imessage>().LongAlert("Please Enter the Recvd amount greater than  or equal to Total Amount ");
                return;
            }

            lblPaid.Text = "PAID";
            // Hiding the button after success stops the same bill from being marked paid twice.
            btnPaY.IsVisible = false;
            DependencyService.Get<Imessage>().LongAlert("Paid Successfully.");
        }

        /// <summary>
        /// Tip handler for table three, with the same pre-tip base, caption percentage and net
        /// rebuild as the table-two handlers.
        /// </summary>
        private void tablethreebtn1_Clicked(object sender, EventArgs e)
        {
            string text = ((Button)sender).Text.Replace("%", "");
            decimal? tipPercent = Convert.ToDecimal(text);
            // The base excludes table three's current tip, so repeated presses replace it.
            decimal? tip = ((Convert.ToDecimal(tablethreenetpay.Text) - Convert.ToDecimal(tablethreeaddtip.Text)) * tipPercent) / 100;
            decimal roundedTip = Math.Round(tip.Value, 2);
            tablethreeaddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tablethreeSubtotal.Text) + Convert.ToDecimal(tablethreeTax.Text) + roundedTip - Convert.ToDecimal(tablethreediscountamt.Text) - Convert.ToDecimal(tablethreeCouponamnt.Text);
            decimal roundedNetPay = Math.Round(npay.Value, 2);
            // Overwrites the shared amount with table three's net.
            GlobalValue.NetAmount = roundedNetPay;
            tablethreenetpay.Text = Convert.ToString(roundedNetPay);
        }

        /// <summary>
        /// Same table-three calculation, taking its percentage from this button's caption.
        /// </summary>
        private void tablethreebtn2_Clicked(object sender, EventArgs e)
        {
            string text = ((Button)sender).Text.Replace("%", "");
            decimal? tipPercent = Convert.ToDecimal(text);
            decimal? tip = ((Convert.ToDecimal(tablethreenetpay.Text) - Convert.ToDecimal(tablethreeaddtip.Text)) * tipPercent) / 100;
            decimal roundedTip = Math.Round(tip.Value, 2);
            tablethreeaddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tablethreeSubtotal.Text) + Convert.ToDecimal(tablethreeTax.Text) + roundedTip - Convert.ToDecimal(tablethreediscountamt.Text) - Convert.ToDecimal(tablethreeCouponamnt.Text);
            decimal roundedNetPay = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = roundedNetPay;
            tablethreenetpay.Text = Convert.ToString(roundedNetPay);
        }

        /// <summary>
        /// Same table-three calculation for the third tip button.
        /// </summary>
        private void tablethreebtn3_Clicked(object sender, EventArgs e)
        {
            string text = ((Button)sender).Text.Replace("%", "");
            decimal? tipPercent = Convert.ToDecimal(text);
            decimal? tip = ((Convert.ToDecimal(tablethreenetpay.Text) - Convert.ToDecimal(tablethreeaddtip.Text)) * tipPercent) / 100;
            decimal roundedTip = Math.Round(tip.Value, 2);
            tablethreeaddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tablethreeSubtotal.Text) + Convert.ToDecimal(tablethreeTax.Text) + roundedTip - Convert.ToDecimal(tablethreediscountamt.Text) - Convert.ToDecimal(tablethreeCouponamnt.Text);
            decimal roundedNetPay = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = roundedNetPay;
            tablethreenetpay.Text = Convert.ToString(roundedNetPay);
        }

        /// <summary>
        /// Same table-three calculation for the fourth tip button.
        /// </summary>
        private void tablethreebtn4_Clicked(object sender, EventArgs e)
        {
            string text = ((Button)sender).Text.Replace("%", "");
            decimal? tipPercent = Convert.ToDecimal(text);
            decimal? tip = ((Convert.ToDecimal(tablethreenetpay.Text) - Convert.ToDecimal(tablethreeaddtip.Text)) * tipPercent) / 100;
            decimal roundedTip = Math.Round(tip.Value, 2);
            tablethreeaddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tablethreeSubtotal.Text) + Convert.ToDecimal(tablethreeTax.Text) + roundedTip - Convert.ToDecimal(tablethreediscountamt.Text) - Convert.ToDecimal(tablethreeCouponamnt.Text);
            decimal roundedNetPay = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = roundedNetPay;
            tablethreenetpay.Text = Convert.ToString(roundedNetPay);
        }

        /// <summary>
        /// Tip handler for table four, reading and writing only table four's labels.
        /// </summary>
        private void tablefourbtn1_Clicked(object sender, EventArgs e)
        {
            string text = ((Button)sender).Text.Replace("%", "");
            decimal? tipPercent = Convert.ToDecimal(text);
            // Example: a net of 53.00 with a 3.00 tip and a "20%" caption gives a base of 50.00
            // and a tip of 10.00.
            decimal? tip = ((Convert.ToDecimal(tablefournetpay.Text) - Convert.ToDecimal(tablefouraddtip.Text)) * tipPercent) / 100;
            decimal roundedTip = Math.Round(tip.Value, 2);
            tablefouraddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tablefourSubtotal.Text) + Convert.ToDecimal(tablefourTax.Text) + roundedTip - Convert.ToDecimal(tablefourdiscountamt.Text) - Convert.ToDecimal(tablefourCouponamnt.Text);
            decimal roundedNetPay = Math.Round(npay.Value, 2);
            // Overwrites the shared amount with table four's net.
            GlobalValue.NetAmount = roundedNetPay;
            tablefournetpay.Text = Convert.ToString(roundedNetPay);
        }

        /// <summary>
        /// Same table-four calculation, taking its percentage from this button's caption.
        /// </summary>
        private void tablefourbtn2_Clicked(object sender, EventArgs e)
        {
            string text = ((Button)sender).Text.Replace("%", "");
            decimal? tipPercent = Convert.ToDecimal(text);
            decimal? tip = ((Convert.ToDecimal(tablefournetpay.Text) - Convert.ToDecimal(tablefouraddtip.Text)) * tipPercent) / 100;
            decimal roundedTip = Math.Round(tip.Value, 2);
            tablefouraddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tablefourSubtotal.Text) + Convert.ToDecimal(tablefourTax.Text) + roundedTip - Convert.ToDecimal(tablefourdiscountamt.Text) - Convert.ToDecimal(tablefourCouponamnt.Text);
            decimal roundedNetPay = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = roundedNetPay;
            tablefournetpay.Text = Convert.ToString(roundedNetPay);
        }

        /// <summary>
        /// Same table-four calculation for the third tip button.
        /// </summary>
        private void tablefourbtn3_Clicked(object sender, EventArgs e)
        {
            string text = ((Button)sender).Text.Replace("%", "");
            decimal? tipPercent = Convert.ToDecimal(text);
            decimal? tip = ((Convert.ToDecimal(tablefournetpay.Text) - Convert.ToDecimal(tablefouraddtip.Text)) * tipPercent) / 100;
            decimal roundedTip = Math.Round(tip.Value, 2);
            tablefouraddtip.Text = Convert.ToString(roundedTip);
            npay = Convert.ToDecimal(tablefourSubtotal.Text) + Convert.ToDecimal(tablefourTax.Text) + roundedTip - Convert.ToDecimal(tablefourdiscountamt.Text) - Convert.ToDecimal(tablefourCouponamnt.Text);
            decimal roundedNetPay = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = roundedNetPay;
            tablefournetpay.Text = Convert.ToString(roundedNetPay);
        }
    }
}
