/*
 * Tip percentage buttons for checkout tables four through seven each apply a tip to that table's
 * bill and recompute its total. Each handler reads the percent from the clicked button's caption.
 * It subtracts the tip already shown from the table's net pay to get the untipped base, then
 * writes the new rounded tip to the table's tip label. It then rebuilds net pay from the subtotal,
 * tax, tip, discount and coupon labels, so the labels carry the state from one click to the next.
 * Every click also overwrites the page's npay field and GlobalValue.NetAmount, so both hold the
 * total of the table tipped most recently.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalneLio.Model;


namespace RalneLio
{
    public partial class Checkout : ContentPage
    {
        #region Tip
        /// <summary>
        /// Handles a percent tip button for table four; every handler below repeats these steps
        /// against its own table's labels.
        /// </summary>
        private void tablefourbtn4_Clicked(object sender, EventArgs e)
        {
            // The caption must be a number once the percent sign is stripped, so "18%" becomes
            // "18"; any other text makes Convert.ToDecimal throw a FormatException, and parsing
            // follows the current culture's decimal separator.
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            // Subtracting the tip currently shown recovers the untipped amount, so pressing 15%
            // and then 20% tips 20% of the base, not 20% of a total that already holds the 15%.
            // Both labels are read here before either one is rewritten, and empty label text
            // throws.
            decimal nettotal = (Convert.ToDecimal(tablefournetpay.Text) - Convert.ToDecimal(tablefouraddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            // For a base of 84.50 and a 15% button, 15 × 84.50 = 1267.50, and dividing by 100
            // gives 12.675.
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            // Math.Round with no mode rounds half to even, so 12.675 becomes 12.68 but 12.665
            // would become 12.66. Rounding before the tip is added keeps the shown tip equal to
            // the one inside the total.
            decimal? tipss = Math.Round(tips.Value, 2);
            tablefouraddtip.Text = Convert.ToString(tipss);


            // Net pay is rebuilt from the subtotal and tax labels rather than adjusted from the
            // old total, so earlier tips cannot pile up.
            decimal subTotal = Convert.ToDecimal(tablefourSubtotal.Text) + Convert.ToDecimal(tablefourTax.Text);
            decimal? netpay = subTotal + tipss;
            // With subtotal 80.00, tax 4.50, tip 12.68 and no discount or coupon, the total is
            // 97.18, and the next click's base is again 97.18 − 12.68 = 84.50.
            decimal? tt = netpay - Convert.ToDecimal(tablefourdiscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablefourCouponamnt.Text);
            // The unrounded total goes into the npay field; only the rounded copy reaches the
            // label and GlobalValue.NetAmount.
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            // This value is not kept per table: the last table whose tip button was pressed
            // decides it.
            GlobalValue.NetAmount = finaltotal;
            tablefournetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// First table-five button; it reads and writes only tablefive labels, so other tables'
        /// tips are untouched, apart from the shared npay and GlobalValue.NetAmount.
        /// </summary>
        private void tablefivebtn1_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            // Net pay 57.50 with a tip of 7.50 shown gives a base of 50.00.
            decimal nettotal = (Convert.ToDecimal(tablefivenetpay.Text) - Convert.ToDecimal(tablefiveaddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            // A 10% button on that base gives exactly 5.00, so rounding changes nothing here.
            decimal? tipss = Math.Round(tips.Value, 2);
            tablefiveaddtip.Text = Convert.ToString(tipss);

            decimal subTotal = Convert.ToDecimal(tablefiveSubtotal.Text) + Convert.ToDecimal(tablefiveTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablefivediscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablefiveCouponamnt.Text);
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = finaltotal;
            // Writing net pay last lets the next table-five click subtract this tip again and find
            // the same base.
            tablefivenetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// Second table-five button; the outcome does not depend on which table-five button was
        /// pressed before, since the old tip is taken out first.
        /// </summary>
        private void tablefivebtn2_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            decimal nettotal = (Convert.ToDecimal(tablefivenetpay.Text) - Convert.ToDecimal(tablefiveaddtip.Text));
            // Decimal keeps a fractional caption exact: "12.5%" gives 12.5 × 50.00 = 625.00, and
            // after the division the tip is 6.25.
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            decimal? tipss = Math.Round(tips.Value, 2);
            tablefiveaddtip.Text = Convert.ToString(tipss);

            decimal subTotal = Convert.ToDecimal(tablefiveSubtotal.Text) + Convert.ToDecimal(tablefiveTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablefivediscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablefiveCouponamnt.Text);
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = finaltotal;
            tablefivenetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// Third table-five button, with the same steps and labels.
        /// </summary>
        private void tablefivebtn3_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            decimal nettotal = (Convert.ToDecimal(tablefivenetpay.Text) - Convert.ToDecimal(tablefiveaddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            // 18% of 33.33 is 5.9994, which rounds to 6.00.
            decimal? tipss = Math.Round(tips.Value, 2);
            tablefiveaddtip.Text = Convert.ToString(tipss);

            decimal subTotal = Convert.ToDecimal(tablefiveSubtotal.Text) + Convert.ToDecimal(tablefiveTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablefivediscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablefiveCouponamnt.Text);
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = finaltotal;
            tablefivenetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// Fourth table-five button.
        /// </summary>
        private void tablefivebtn4_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            // A tip label of 0, as before any tip is chosen, makes the base equal to the current
            // net pay.
            decimal nettotal = (Convert.ToDecimal(tablefivenetpay.Text) - Convert.ToDecimal(tablefiveaddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            decimal? tipss = Math.Round(tips.Value, 2);
            tablefiveaddtip.Text = Convert.ToString(tipss);

            decimal subTotal = Convert.ToDecimal(tablefiveSubtotal.Text) + Convert.ToDecimal(tablefiveTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablefivediscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablefiveCouponamnt.Text);
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = finaltotal;
            tablefivenetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// First table-six button; it uses only the tablesix labels.
        /// </summary>
        private void tablesixbtn1_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            // Net pay 120.00 with a tip of 20.00 shown gives a base of 100.00.
            decimal nettotal = (Convert.ToDecimal(tablesixnetpay.Text) - Convert.ToDecimal(tablesixaddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            decimal? tipss = Math.Round(tips.Value, 2);
            tablesixaddtip.Text = Convert.ToString(tipss);

            // Subtotal and tax are added first, then the tip, then discount and coupon are
            // subtracted, in the same order as every other handler.
            decimal subTotal = Convert.ToDecimal(tablesixSubtotal.Text) + Convert.ToDecimal(tablesixTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablesixdiscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablesixCouponamnt.Text);
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = finaltotal;
            tablesixnetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// Second table-six button.
        /// </summary>
        private void tablesixbtn2_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            decimal nettotal = (Convert.ToDecimal(tablesixnetpay.Text) - Convert.ToDecimal(tablesixaddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            // A 5% button on a base of 100.00 gives 5.00, so net pay becomes 105.00 after discount
            // and coupon are taken out.
            decimal? tipss = Math.Round(tips.Value, 2);
            tablesixaddtip.Text = Convert.ToString(tipss);

            decimal subTotal = Convert.ToDecimal(tablesixSubtotal.Text) + Convert.ToDecimal(tablesixTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablesixdiscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablesixCouponamnt.Text);
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = finaltotal;
            tablesixnetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// Third table-six button.
        /// </summary>
        private void tablesixbtn3_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            decimal nettotal = (Convert.ToDecimal(tablesixnetpay.Text) - Convert.ToDecimal(tablesixaddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            // Half-to-even rounding means 0.005 rounds to 0.00, so a very small base can produce a
            // zero tip.
            decimal? tipss = Math.Round(tips.Value, 2);
            tablesixaddtip.Text = Convert.ToString(tipss);

            decimal subTotal = Convert.ToDecimal(tablesixSubtotal.Text) + Convert.ToDecimal(tablesixTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablesixdiscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablesixCouponamnt.Text);
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = finaltotal;
            tablesixnetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// Fourth table-six button.
        /// </summary>
        private void tablesixbtn4_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            decimal nettotal = (Convert.ToDecimal(tablesixnetpay.Text) - Convert.ToDecimal(tablesixaddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            decimal? tipss = Math.Round(tips.Value, 2);
            tablesixaddtip.Text = Convert.ToString(tipss);

            decimal subTotal = Convert.ToDecimal(tablesixSubtotal.Text) + Convert.ToDecimal(tablesixTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablesixdiscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablesixCouponamnt.Text);
            // The unrounded total in npay can differ from the label by under half a cent.
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = finaltotal;
            tablesixnetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// First table-seven button; it uses only the tableseven labels.
        /// </summary>
        private void tablesevenbtn1_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            // Net pay 44.00 with a tip of 4.00 shown gives a base of 40.00.
            decimal nettotal = (Convert.ToDecimal(tablesevennetpay.Text) - Convert.ToDecimal(tablesevenaddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            // 15% of 40.00 is exactly 6.00.
            decimal? tipss = Math.Round(tips.Value, 2);
            tablesevenaddtip.Text = Convert.ToString(tipss);

            decimal subTotal = Convert.ToDecimal(tablesevenSubtotal.Text) + Convert.ToDecimal(tablesevenTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablesevendiscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablesevenCouponamnt.Text);
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = finaltotal;
            tablesevennetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// Second table-seven button.
        /// </summary>
        private void tablesevenbtn2_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            decimal nettotal = (Convert.ToDecimal(tablesevennetpay.Text) - Convert.ToDecimal(tablesevenaddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            // 20% of 40.00 gives 8.00, and the 6.00 tip from an earlier click is not added to it.
            decimal? tipss = Math.Round(tips.Value, 2);
            tablesevenaddtip.Text = Convert.ToString(tipss);

            decimal subTotal = Convert.ToDecimal(tablesevenSubtotal.Text) + Convert.ToDecimal(tablesevenTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablesevendiscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablesevenCouponamnt.Text);
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            GlobalValue.NetAmount = finaltotal;
            tablesevennetpay.Text = Convert.ToString(finaltotal);
        }

        /// <summary>
        /// Third table-seven button.
        /// </summary>
        private void tablesevenbtn3_Clicked(object sender, EventArgs e)
        {
            string tmp_tip = ((Button)sender).Text.Replace("%", "");
            decimal tipvalue = Convert.ToDecimal(tmp_tip);
            decimal nettotal = (Convert.ToDecimal(tablesevennetpay.Text) - Convert.ToDecimal(tablesevenaddtip.Text));
            decimal? tipamnt = tipvalue * nettotal;
            decimal? tips = tipamnt / Convert.ToDecimal(100);
            decimal? tipss = Math.Round(tips.Value, 2);
            tablesevenaddtip.Text = Convert.ToString(tipss);

            decimal subTotal = Convert.ToDecimal(tablesevenSubtotal.Text) + Convert.ToDecimal(tablesevenTax.Text);
            decimal? netpay = subTotal + tipss;
            decimal? tt = netpay - Convert.ToDecimal(tablesevendiscountamt.Text);
            decimal? tpt = tt - Convert.ToDecimal(tablesevenCouponamnt.Text);
            npay = tpt;
            decimal? finaltotal = Math.Round(npay.Value, 2);
            // A tip applied here replaces whatever total an earlier click on table four, five or
            // six left in GlobalValue.NetAmount.
            GlobalValue.NetAmount = finaltotal;
            tablesevennetpay.Text = Convert.ToString(finaltotal);
        }
        #endregion
    }
}
