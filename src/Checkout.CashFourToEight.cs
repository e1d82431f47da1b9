/*
 * Cash checkout for table slots four to eight, plus change display for slots two to eight, driven
 * entirely by the page's labels and entries. Pressing a slot's cash button copies that slot's net
 * pay into its total entry and reveals the total and pay sections. Under the "Together Split
 * Equally" bill type, the cash button instead writes the grand total of all eight net pays divided
 * by the number of distinct table and guest pairs found in itemsunorder. Typing a received amount
 * refreshes that slot's change label. The pay button then checks the received amount against the
 * total and marks the slot paid. The handlers share itemsunorder, whose GustId values the cash
 * buttons rewrite in place, and each pay button depends on its cash button having filled the total
 * entry first.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Checkout
    {
        /// <summary>
        /// Fills slot four's total and reveals its pay area; the total is this table's own net pay,
        /// or an equal per-person share of all eight tables when the bill is split equally.
        /// </summary>
        void btnCash4_Clicked(object sender, EventArgs e)
        {
            int cnt;
            // An empty net-pay text is read as 0.00, so a table with no amount yet shows a total
            // of 0.00 instead of throwing. This value is replaced further down when the bill is
            // split equally.
            txttotalamt4.Text = Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text).ToString("0.00");
            stTotal4.IsVisible = true;
            // The bill type is read from the first item only, so itemsunorder must hold at least
            // one entry before this handler runs, and every item is treated as sharing that bill
            // type.
            if (itemsunorder[0].billtype == "Together Split Equally")
            {
                // Collects each distinct (table number, guest number) pair across all items; its
                // count is the number of people the grand total is divided among. Because every
                // item adds at least one pair, the count is at least one whenever this loop runs.
                List<clTablenosGuestnos> lstTableNoGuestNo = new List<clTablenosGuestnos>();
                for (cnt = 0; cnt < itemsunorder.Count; cnt++)
                {
                    // GustId is compared in lower case, so "Guest", "GUEST" and "guest" all match.
                    if (itemsunorder[cnt].GustId.ToLower().Contains("guest"))
                    {
                        // Strips the word case-insensitively and writes the result back into the
                        // shared item, so later handlers and other code see the bare number. For
                        // example, "Guest 1, Guest 2" becomes "1,  2".
                        itemsunorder[cnt].GustId = itemsunorder[cnt].GustId.Replace("Guest", "", StringComparison.OrdinalIgnoreCase).Trim();
                    }
                    // A comma means the item is shared by several guests, and each of them is
                    // counted once for this table.
                    if (itemsunorder[cnt].GustId.Contains(","))
                    {
                        string[] strsplit = itemsunorder[cnt].GustId.Split(',');
                        for (int d = 0; d < strsplit.Length; d++)
                        {
                            // Pieces are trimmed before the duplicate check, so "1,  2" yields the
                            // pairs ("1") and ("2") rather than a padded "  2" that would count
                            // twice. The table number is compared as a string.
                            if (!lstTableNoGuestNo.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == strsplit[d].ToString().Trim()))
                            {
                                lstTableNoGuestNo.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = strsplit[d].ToString().Trim() });
                            }
                        }
                    }
                    else
                    {
                        // A single guest id is compared as it stands. It is trimmed only when the
                        // "guest" prefix was stripped above, so "3" and " 3" would count as two
                        // people.
                        if (!lstTableNoGuestNo.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == itemsunorder[cnt].GustId))
                        {
                            lstTableNoGuestNo.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = itemsunorder[cnt].GustId });
                        }
                    }
                }
                // The per-person share is the sum of all eight tables' net pays divided by the
                // number of pairs, shown to two decimals. For example, net pays of 40.00 and 20.00
                // with every other table empty, and four pairs, give 60.00 / 4 = 15.00.
                lblEachPersonAmount4.Text = "Each Person Amount $ " + Convert.ToDouble(
                 (Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text) +
            Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text) +
            Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text) +
            Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text) +
             Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text) +
              Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text) +
              Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text) +
        Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTableNoGuestNo.Count).ToString("0.00");

                // The total entry is overwritten with the same per-person share, so the
                // received-amount check and the change calculation work against one person's
                // portion, not the table's net pay.
                txttotalamt4.Text = Convert.ToDouble(
                 (Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text) +
            Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text) +
            Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text) +
            Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text) +
             Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text) +
              Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text) +
              Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text) +
        Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTableNoGuestNo.Count).ToString("0.00");
                stEachPerson4.IsVisible = true;
            }
            // The pay section is revealed in both the split and the non-split case.
            stPay4.IsVisible = true;
        }

        void btnPayOnline4_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Accepts slot four's cash payment only when the received amount parses and is at least
        /// the total written by btnCash4_Clicked.
        /// </summary>
        void btnPaY4_Clicked(object sender, EventArgs e)
        {
            if (!double.TryParse(string.IsNullOrEmpty(txtrecdamt4.Text) ? "0" : txtrecdamt4.Text, out double recdamt) || recdamt < Convert.ToDouble(txttotalamt4.Text))
            {
                DependencyService.Get<Imessage>().LongAlert("Please Enter the Recvd amount greater than  or equal to Total Amount ");
                return;
            }
            // Hiding the pay button after success keeps the same slot from being paid twice
            // through this handler.
            btnPaY4.IsVisible = false;
            lblPaid4.Text = "PAID";
            DependencyService.Get<Imessage>().LongAlert("Paid Successfully.");
        }

        /// <summary>
        /// Same flow as btnCash4_Clicked for slot five: its own net pay as the total, or the shared
        /// per-person amount when the first item's bill type is "Together Split Equally".
        /// </summary>
        void btnCash5_Clicked(object sender, EventArgs e)
        {
            int cnt;
            // Empty net pay becomes 0.00 before formatting to two decimals.
            txttotalamt5.Text = Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text).ToString("0.00");
            stTotal5.IsVisible = true;
            // Needs a non-empty itemsunorder, since only the first item's bill type is checked.
            if (itemsunorder[0].billtype == "Together Split Equally")
            {
                List<clTablenosGuestnos> lstTableNoGuestNo = new List<clTablenosGuestnos>();
                for (cnt = 0; cnt < itemsunorder.Count; cnt++)
                {
                    // Rewrites GustId on the shared items exactly as btnCash4_Clicked does. A
                    // second call finds no "guest" text left and leaves the ids unchanged.
                    if (itemsunorder[cnt].GustId.ToLower().Contains("guest"))
                    {
                        itemsunorder[cnt].GustId = itemsunorder[cnt].GustId.Replace("Guest", "", StringComparison.OrdinalIgnoreCase).Trim();
                    }
                    if (itemsunorder[cnt].GustId.Contains(","))
                    {
                        string[] strsplit = itemsunorder[cnt].GustId.Split(',');
                        for (int d = 0; d < strsplit.Length; d++)
                        {
                            if (!lstTableNoGuestNo.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == strsplit[d].ToString().Trim()))
                            {
                                lstTableNoGuestNo.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = strsplit[d].ToString().Trim() });
                            }
                        }
                    }
                    else
                    {
                        if (!lstTableNoGuestNo.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == itemsunorder[cnt].GustId))
                        {
                            lstTableNoGuestNo.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = itemsunorder[cnt].GustId });
                        }
                    }
                }
                // The grand total covers all eight tables, not just table five, divided by the
                // number of distinct pairs.
                lblEachPersonAmount5.Text = "Each Person Amount $ " + Convert.ToDouble(
                 (Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text) +
            Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text) +
            Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text) +
            Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text) +
             Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text) +
              Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text) +
              Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text) +
        Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTableNoGuestNo.Count).ToString("0.00");

                // Slot five's total becomes the per-person share, which btnPaY5_Clicked and
                // txtrecdamt5_TextChanged then compare against.
                txttotalamt5.Text = Convert.ToDouble(
                 (Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text) +
            Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text) +
            Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text) +
            Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text) +
             Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text) +
              Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text) +
              Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text) +
        Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTableNoGuestNo.Count).ToString("0.00");
                stEachPerson5.IsVisible = true;
            }
            stPay5.IsVisible = true;
        }

        void btnPayOnline5_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Slot five's payment check: the received amount must parse and be no less than
        /// txttotalamt5, or an alert is shown and nothing changes.
        /// </summary>
        void btnPaY5_Clicked(object sender, EventArgs e)
        {
            // The "0" fallback makes an empty entry fail the comparison instead of failing to
            // parse.
            if (!double.TryParse(string.IsNullOrEmpty(txtrecdamt5.Text) ? "0" : txtrecdamt5.Text, out double recdamt) || recdamt < Convert.ToDouble(txttotalamt5.Text))
            {
                DependencyService.Get<Imessage>().LongAlert("Please Enter the Recvd amount greater than  or equal to Total Amount ");
                return;
            }
            btnPaY5.IsVisible = false;
            lblPaid5.Text = "PAID";
            DependencyService.Get<Imessage>().LongAlert("Paid Successfully.");
        }

        /// <summary>
        /// Slot six version of the cash handler: it writes the total, reveals the sections, and in
        /// split mode divides the eight-table sum by the guest count.
        /// </summary>
        void btnCash6_Clicked(object sender, EventArgs e)
        {
            int cnt;
            // Table six's net pay, with empty text treated as 0.00.
            txttotalamt6.Text = Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text).ToString("0.00");
            stTotal6.IsVisible = true;

            // The decision depends only on itemsunorder[0].billtype matching this exact,
            // case-sensitive text.
            if (itemsunorder[0].billtype == "Together Split Equally")
            {
                List<clTablenosGuestnos> lstTableNoGuestNo = new List<clTablenosGuestnos>();
                for (cnt = 0; cnt < itemsunorder.Count; cnt++)
                {
                    if (itemsunorder[cnt].GustId.ToLower().Contains("guest"))
                    {
                        itemsunorder[cnt].GustId = itemsunorder[cnt].GustId.Replace("Guest", "", StringComparison.OrdinalIgnoreCase).Trim();
                    }
                    if (itemsunorder[cnt].GustId.Contains(","))
                    {
                        // Split on commas, with each piece trimmed before it is stored or
                        // compared.
                        string[] strsplit = itemsunorder[cnt].GustId.Split(',');
                        for (int d = 0; d < strsplit.Length; d++)
                        {
                            if (!lstTableNoGuestNo.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == strsplit[d].ToString().Trim()))
                            {
                                lstTableNoGuestNo.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = strsplit[d].ToString().Trim() });
                            }
                        }
                    }
                    else
                    {
                        if (!lstTableNoGuestNo.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == itemsunorder[cnt].GustId))
                        {
                            lstTableNoGuestNo.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = itemsunorder[cnt].GustId });
                        }
                    }
                }
                // Uses the same sum and divisor as the other slots, so every slot shows the same
                // per-person figure for the same items.
                lblEachPersonAmount6.Text = "Each Person Amount $ " + Convert.ToDouble(
                 (Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text) +
            Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text) +
            Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text) +
            Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text) +
             Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text) +
              Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text) +
              Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text) +
        Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTableNoGuestNo.Count).ToString("0.00");

                // The per-person share replaces the table-six total written at the top of this
                // handler.
                txttotalamt6.Text = Convert.ToDouble(
                 (Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text) +
            Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text) +
            Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text) +
            Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text) +
             Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text) +
              Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text) +
              Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text) +
        Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTableNoGuestNo.Count).ToString("0.00");
                stEachPerson6.IsVisible = true;
            }

            stPay6.IsVisible = true;
        }

        void btnPayOnline6_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Validates slot six's received amount against txttotalamt6 and, on success, hides the pay
        /// button and labels the slot PAID.
        /// </summary>
        void btnPaY6_Clicked(object sender, EventArgs e)
        {
            // Fails when the entry is not a number or is below the total. For example, 14.99
            // against a total of 15.00 is rejected, while 15.00 is accepted.
            if (!double.TryParse(string.IsNullOrEmpty(txtrecdamt6.Text) ? "0" : txtrecdamt6.Text, out double recdamt) || recdamt < Convert.ToDouble(txttotalamt6.Text))
            {
                DependencyService.Get<Imessage>().LongAlert("Please Enter the Recvd amount greater than  or equal to Total Amount ");
                return;
            }
            btnPaY6.IsVisible = false;
            lblPaid6.Text = "PAID";
            DependencyService.Get<Imessage>().LongAlert("Paid Successfully.");
        }

        /// <summary>
        /// Slot seven cash handler, following the same steps as btnCash4_Clicked but with table
        /// seven's net pay and slot seven's controls.
        /// </summary>
        void btnCash7_Clicked(object sender, EventArgs e)
        {
            int cnt;
            txttotalamt7.Text = Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text).ToString("0.00");
            stTotal7.IsVisible = true;
            // When the first item is not split equally, slot seven keeps its own net pay as the
            // total and stEachPerson7 stays as it was.
            if (itemsunorder[0].billtype == "Together Split Equally")
            {
                List<clTablenosGuestnos> lstTableNoGuestNo = new List<clTablenosGuestnos>();
                for (cnt = 0; cnt < itemsunorder.Count; cnt++)
                {
                    if (itemsunorder[cnt].GustId.ToLower().Contains("guest"))
                    {
                        // The in-place rewrite of GustId is shared with every other cash handler
                        // operating on the same list.
                        itemsunorder[cnt].GustId = itemsunorder[cnt].GustId.Replace("Guest", "", StringComparison.OrdinalIgnoreCase).Trim();
                    }
                    if (itemsunorder[cnt].GustId.Contains(","))
                    {
                        string[] strsplit = itemsunorder[cnt].GustId.Split(',');
                        for (int d = 0; d < strsplit.Length; d++)
                        {
                            if (!lstTableNoGuestNo.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == strsplit[d].ToString().Trim()))
                            {
                                lstTableNoGuestNo.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = strsplit[d].ToString().Trim() });
                            }
                        }
                    }
                    else
                    {
                        if (!lstTableNoGuestNo.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == itemsunorder[cnt].GustId))
                        {
                            lstTableNoGuestNo.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = itemsunorder[cnt].GustId });
                        }
                    }
                }
                // Per-person figure for slot seven: the eight net pays summed and divided by the
                // distinct pair count.
                lblEachPersonAmount7.Text = "Each Person Amount $ " + Convert.ToDouble(
                 (Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text) +
            Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text) +
            Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text) +
            Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text) +
             Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text) +
              Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text) +
              Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text) +
        Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTableNoGuestNo.Count).ToString("0.00");

                // Overwrites txttotalamt7 so payment and change are measured against one person's
                // share.
                txttotalamt7.Text = Convert.ToDouble(
                 (Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text) +
            Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text) +
            Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text) +
            Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text) +
             Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text) +
              Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text) +
              Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text) +
        Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTableNoGuestNo.Count).ToString("0.00");
                stEachPerson7.IsVisible = true;
            }

            stPay7.IsVisible = true;
        }

        void btnPayOnline7_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Accepts slot seven's payment once the received amount covers txttotalamt7. The label is
        /// set before the button is hidden, and either order gives the same end state.
        /// </summary>
        void btnPaY7_Clicked(object sender, EventArgs e)
        {
            // Empty input falls back to "0" and unparsable input fails TryParse, so both paths
            // lead to the alert and an early return.
            if (!double.TryParse(string.IsNullOrEmpty(txtrecdamt7.Text) ? "0" : txtrecdamt7.Text, out double recdamt) || recdamt < Convert.ToDouble(txttotalamt7.Text))
            {
                DependencyService.Get<Imessage>().LongAlert("Please Enter the Recvd amount greater than  or equal to Total Amount ");
                return;
            }
            lblPaid7.Text = "PAID";
            btnPaY7.IsVisible = false;
            DependencyService.Get<Imessage>().LongAlert("Paid Successfully.");
        }

        /// <summary>
        /// Recomputes slot seven's change as received minus total each time the received entry's
        /// text changes.
        /// </summary>
        void txtrecdamt7_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Null, blank, a literal "0" or "0.00", or text that is not a number all show a change
            // of 0.00 instead of a computed value.
            if (txtrecdamt7.Text == null || txtrecdamt7.Text == "0" || txtrecdamt7.Text == "0.00" || txtrecdamt7.Text.Trim() == string.Empty || !double.TryParse(txtrecdamt7.Text, out _))
            {
                lblRepayamount7.Text = "Change $: 0.00";
            }
            else
            {
                lblRepayamount7.Text = "Change $: " + Convert.ToDouble(Convert.ToDouble(txtrecdamt7.Text) - Convert.ToDouble(txttotalamt7.Text.ToString())).ToString("0.00");
            }
        }

        /// <summary>
        /// Slot eight's payment check, mirroring btnPaY7_Clicked: it rejects input that does not
        /// parse or is below txttotalamt8, and otherwise marks the slot PAID and hides the button.
        /// </summary>
        void btnPaY8_Clicked(object sender, EventArgs e)
        {
            // Uses the same comparison rule as the other slots: the received amount must be
            // greater than or equal to the total.
            if (!double.TryParse(string.IsNullOrEmpty(txtrecdamt8.Text) ? "0" : txtrecdamt8.Text, out double recdamt) || recdamt < Convert.ToDouble(txttotalamt8.Text))
            {
                DependencyService.Get<Imessage>().LongAlert("Please Enter the Recvd amount greater than  or equal to Total Amount ");
                return;
            }
            lblPaid8.Text = "PAID";
            btnPaY8.IsVisible = false;
            DependencyService.Get<Imessage>().LongAlert("Paid Successfully.");
        }

        /// <summary>
        /// Slot eight cash handler: it fills txttotalamt8 from table eight's net pay and, in split
        /// mode, replaces that with the per-person share.
        /// </summary>
        void btnCash8_Clicked(object sender, EventArgs e)
        {
            int cnt;
            txttotalamt8.Text = Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text).ToString("0.00");
            stTotal8.IsVisible = true;
            // Like the other cash handlers, this reads the bill type from the first item, so an
            // empty itemsunorder cannot reach the split branch.
            if (itemsunorder[0].billtype == "Together Split Equally")
            {

                List<clTablenosGuestnos> lstTableNoGuestNo = new List<clTablenosGuestnos>();
                for (cnt = 0; cnt < itemsunorder.Count; cnt++)
                {
                    // Strips the guest prefix from each item, mutating the shared list.
                    if (itemsunorder[cnt].GustId.ToLower().Contains("guest"))
                    {
                        itemsunorder[cnt].GustId = itemsunorder[cnt].GustId.Replace("Guest", "", StringComparison.OrdinalIgnoreCase).Trim();
                    }
                    if (itemsunorder[cnt].GustId.Contains(","))
                    {
                        string[] strsplit = itemsunorder[cnt].GustId.Split(',');
                        for (int d = 0; d < strsplit.Length; d++)
                        {
                            // The Any check runs immediately inside the loop, so the lambda sees
                            // the current item and piece.
                            if (!lstTableNoGuestNo.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == strsplit[d].ToString().Trim()))
                            {
                                lstTableNoGuestNo.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = strsplit[d].ToString().Trim() });
                            }
                        }
                    }
                    else
                    {
                        if (!lstTableNoGuestNo.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == itemsunorder[cnt].GustId))
                        {
                            lstTableNoGuestNo.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = itemsunorder[cnt].GustId });
                        }
                    }
                }
                // Shows the share to two decimals. For example, a sum of 100.00 over three pairs
                // gives 33.33.
                lblEachPersonAmount8.Text = "Each Person Amount $ " + Convert.ToDouble(
                (Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text) +
           Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text) +
           Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text) +
           Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text) +
             Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text) +
              Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text) +
              Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text) +
        Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTableNoGuestNo.Count).ToString("0.00");

                // The rounded per-person share becomes slot eight's total, so with three pairs
                // each person pays 33.33 and the received check uses that figure.
                txttotalamt8.Text = Convert.ToDouble(
                 (Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text) +
            Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text) +
            Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text) +
            Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text) +
             Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text) +
              Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text) +
              Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text) +
        Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTableNoGuestNo.Count).ToString("0.00");
                stEachPerson8.IsVisible = true;
            }

            stPay8.IsVisible = true;
        }

        void btnPayOnline8_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps slot eight's change label in step with the received entry, using txttotalamt8 as
        /// set by btnCash8_Clicked.
        /// </summary>
        void txtrecdamt8_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any of these conditions resets the label to zero change. The null test comes first
            // so that Trim is never called on null.
            if (txtrecdamt8.Text == null || txtrecdamt8.Text == "0" || txtrecdamt8.Text == "0.00" || txtrecdamt8.Text.Trim() == string.Empty || !double.TryParse(txtrecdamt8.Text, out _))
            {
                lblRepayamount8.Text = "Change $: 0.00";
            }
            else
            {
                // Change is received minus total, formatted to two decimals, and can go below
                // zero.
                lblRepayamount8.Text = "Change $: " + Convert.ToDouble(Convert.ToDouble(txtrecdamt8.Text) - Convert.ToDouble(txttotalamt8.Text.ToString())).ToString("0.00");
            }
        }

        /// <summary>
        /// Slot six's change label, calculated by the same rule as slot seven.
        /// </summary>
        void txtrecdamt6_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtrecdamt6.Text == null || txtrecdamt6.Text == "0" || txtrecdamt6.Text == "0.00" || txtrecdamt6.Text.Trim() == string.Empty || !double.TryParse(txtrecdamt6.Text, out _))
            {
                lblRepayamount6.Text = "Change $: 0.00";
            }
            else
            {
                // The result is received minus txttotalamt6, which is either the table-six net pay
                // or the per-person share, depending on the bill type.
                lblRepayamount6.Text = "Change $: " + Convert.ToDouble(Convert.ToDouble(txtrecdamt6.Text) - Convert.ToDouble(txttotalamt6.Text.ToString())).ToString("0.00");
            }
        }

        /// <summary>
        /// Slot five's change label, calculated by the same rule.
        /// </summary>
        void txtrecdamt5_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtrecdamt5.Text == null || txtrecdamt5.Text == "0" || txtrecdamt5.Text == "0.00" || txtrecdamt5.Text.Trim() == string.Empty || !double.TryParse(txtrecdamt5.Text, out _))
            {
                lblRepayamount5.Text = "Change $: 0.00";
            }
            else
            {
                // Received minus txttotalamt5, formatted to two decimals.
                lblRepayamount5.Text = "Change $: " + Convert.ToDouble(Convert.ToDouble(txtrecdamt5.Text) - Convert.ToDouble(txttotalamt5.Text.ToString())).ToString("0.00");
            }
        }

        /// <summary>
        /// Slot four's change label, calculated by the same rule.
        /// </summary>
        void txtrecdamt4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtrecdamt4.Text == null || txtrecdamt4.Text == "0" || txtrecdamt4.Text == "0.00" || txtrecdamt4.Text.Trim() == string.Empty || !double.TryParse(txtrecdamt4.Text, out _))
            {
                lblRepayamount4.Text = "Change $: 0.00";
            }
            else
            {
                // Received minus txttotalamt4; for example, 20 received against a share of 15.00
                // shows "Change $: 5.00".
                lblRepayamount4.Text = "Change $: " + Convert.ToDouble(Convert.ToDouble(txtrecdamt4.Text) - Convert.ToDouble(txttotalamt4.Text.ToString())).ToString("0.00");
            }
        }

        /// <summary>
        /// Slot two's change label, which follows the same rule using txttotalamt2.
        /// </summary>
        void txtrecdamt2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtrecdamt2.Text == null || txtrecdamt2.Text == "0" || txtrecdamt2.Text == "0.00" || txtrecdamt2.Text.Trim() == string.Empty || !double.TryParse(txtrecdamt2.Text, out _))
            {
                lblRepayamount2.Text = "Change $: 0.00";
            }
            else
            {
                // Received minus txttotalamt2, which must parse as a number whenever the received
                // text is a valid non-zero amount.
                lblRepayamount2.Text = "Change $: " + Convert.ToDouble(Convert.ToDouble(txtrecdamt2.Text) - Convert.ToDouble(txttotalamt2.Text.ToString())).ToString("0.00");
            }
        }

        /// <summary>
        /// Slot three's change label, which follows the same rule using txttotalamt3.
        /// </summary>
        void txtrecdamt3_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (txtrecdamt3.Text == null || txtrecdamt3.Text == "0" || txtrecdamt3.Text == "0.00" || txtrecdamt3.Text.Trim() == string.Empty || !double.TryParse(txtrecdamt3.Text, out _))
            {
                lblRepayamount3.Text = "Change $: 0.00";
            }
            else
            {
                // Received minus txttotalamt3, shown to two decimals. It is negative when less
                // than the total has been entered.
                lblRepayamount3.Text = "Change $: " + Convert.ToDouble(Convert.ToDouble(txtrecdamt3.Text) - Convert.ToDouble(txttotalamt3.Text.ToString())).ToString("0.00");
            }
        }
    }
}
