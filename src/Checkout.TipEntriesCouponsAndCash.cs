/*
 * Handles the money side of the per-table checkout page: applying coupons for tables seven and
 * eight through the CouponValidate web call, recomputing each table's net pay when its tip entry
 * changes, and taking cash for tables two and three. Every shown recalculation rebuilds net pay
 * from the on-screen labels as subtotal plus tax plus tip minus discount minus coupon, then writes
 * it back to that table's net pay label. The cash handlers read those labels. The coupon and tip
 * handlers share the class-level npay value, and the coupon handlers also set Couponamt. The Cash
 * button fills the total that the Pay button later compares the received amount against.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Plugin.InputKit.Shared.Controls;

using System.Threading.Tasks;
using System.IO;

namespace RalneLio
{
	/// <summary>
	/// Page to which is used to View the Checkout table wise.
	/// </summary>
	public partial class Checkout : ContentPage
	{  private async void tablesevenimgCouponCode_Clicked(object sender, EventArgs e)
	{
		
			// The connectivity check comes before the loader popup is pushed, so an offline tap
			// returns without leaving a popup on screen.
			if (!NetworkCheck.IsInternet())
			{
				DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
				return;
			}
			// An empty or missing code stops here with no web call. The code is trimmed only when
			// it is added to the URL, so a code of only spaces gets past this check.
			if (tablesevenCouponCode.Text == null || tablesevenCouponCode.Text == string.Empty)
			{
				DisplayAlert("Alert", "Please enter Coupon Code", "ok");
				return;
			}
			int ResId = GlobalValue.RestuarantId;
			var loadingPage = new LoaderPage();

			// From here on, every exit path, including the catch, removes this loader page. Any
			// new return added below must remove it too.
			await PopupNavigation.PushAsync(loadingPage);





			string url = string.Empty;

			using (HttpClient _httpClient = new HttpClient())
			{

				try
				{
					// The restaurant id comes from GlobalValue and the trimmed code is appended to
					// the query string as it stands, for example
					// "...Checkout/CouponValidate?Restarunt=12&Coupon=SAVE5".
					url = WebApi.Apiurl() + "Checkout/CouponValidate?Restarunt=" + ResId + "&Coupon=" + tablesevenCouponCode.Text.Trim();
					// Strips surrounding whitespace and double quotes from the assembled URL, in
					// case the base address from WebApi.Apiurl carries them.
					url = url.Trim().Trim('"');
					var response = await  _httpClient.GetAsync(url);
					// A non-success status throws here, so a server error shows the same "Network
					// Failure" toast as a lost connection instead of the invalid-coupon alert.
					response.EnsureSuccessStatusCode();
					using (var stream = await response.Content.ReadAsStreamAsync())
					using (var reader = new StreamReader(stream))
					using (var strJSON = new JsonTextReader(reader))

					{
						// The response is read as a JSON array of Orderdetails. Only the first
						// element's couponAmt is used.
						var couponlist = _serializer.Deserialize<List<Orderdetails>>(strJSON);
						// An empty array means the server did not recognise the code, and it is
						// reported the same way as a zero amount.
						if (couponlist.Count > 0)
						{
							var coupon = couponlist[0];
							// The amount arrives as a string. A null value or the exact text "0"
							// counts as invalid. Any other text goes on to Convert.ToDecimal.
							if (coupon.couponAmt == null || coupon.couponAmt == "0")
							{
								
								DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
								await Task.Delay(50);
								await PopupNavigation.RemovePageAsync(loadingPage);
								return;
							}
                            // Couponamt is a class-level field, so it keeps the last coupon
                            // applied on this page. The label written next is what the tip
                            // handlers later subtract.
                            Couponamt = Convert.ToDecimal( coupon.couponAmt);
                            tablesevenCouponamnt.Text = Couponamt.ToString();
                            // For example, subtotal 20.00, tax 1.60, tip 3.00, discount 2.00 and
                            // coupon 5.00 give 20 + 1.60 + 3 − 2 − 5 = 17.60. If any of those
                            // labels is empty or not a number, Convert.ToDecimal throws and the
                            // catch shows the network-failure toast.
                            npay = Convert.ToDecimal(tablesevenSubtotal.Text) + Convert.ToDecimal(tablesevenTax.Text) + Convert.ToDecimal(tablesevenaddtip.Text) - Convert.ToDecimal(tablesevendiscountamt.Text) - Couponamt;
							// The value goes through double only for formatting, and "0.00" rounds
							// it to two decimals, so 17.6 shows as "17.60".
							tablesevennetpay.Text = Convert.ToDouble(npay).ToString("0.00");
							DependencyService.Get<Imessage>().LongAlert("Coupon Applied Successfully.");
							await Task.Delay(50);
							await PopupNavigation.RemovePageAsync(loadingPage);
							return;

						}
						else
						{
							// The loader is removed only after the alert is started. DisplayAlert
							// is not awaited, so the alert and the removal run side by side.
							DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
							await Task.Delay(50);
							await PopupNavigation.RemovePageAsync(loadingPage);
						}
						return;

					}
				}
				catch (Exception ex)
				{
					
					// The short delay before removing the popup matches the other exit paths. The
					// exception itself is not shown to the user.
					await Task.Delay(50);
					await PopupNavigation.RemovePageAsync(loadingPage);
					DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
				}



			}
		}
	 /// <summary>
	 /// Works the same way as the table-seven coupon handler, but reads and writes the table-eight
	 /// controls. It writes the same shared Couponamt and npay fields.
	 /// </summary>
	 private async void tableeightimgCouponCode_Clicked(object sender, EventArgs e)
		{
			
				if (!NetworkCheck.IsInternet())
				{
					DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
					return;
				}
				if (tableeightCouponCode.Text == null || tableeightCouponCode.Text == string.Empty)
				{
					DisplayAlert("Alert", "Please enter Coupon Code", "ok");
					return;
				}
				int ResId = GlobalValue.RestuarantId;
				var loadingPage = new LoaderPage();

				await PopupNavigation.PushAsync(loadingPage);





				string url = string.Empty;

				using (HttpClient _httpClient = new HttpClient())
				{

					try
					{
						url = WebApi.Apiurl() + "Checkout/CouponValidate?Restarunt=" + ResId + "&Coupon=" + tableeightCouponCode.Text.Trim();
						url = url.Trim().Trim('"');
						var response = await _httpClient.GetAsync(url);
						response.EnsureSuccessStatusCode();
						using (var stream = await response.Content.ReadAsStreamAsync())
						using (var reader = new StreamReader(stream))
						using (var strJSON = new JsonTextReader(reader))

						{
							var couponlist = _serializer.Deserialize<List<Orderdetails>>(strJSON);
							if (couponlist.Count > 0)
							{
								var coupon = couponlist[0];
								if (coupon.couponAmt == null || coupon.couponAmt == "0")
								{
									
									DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
                                    await Task.Delay(50);
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                    return;
								}
                                Couponamt =Convert.ToDecimal( coupon.couponAmt);
                                tableeightCouponamnt.Text = Couponamt.ToString();
                                // Uses the same formula as table seven over the table-eight
                                // labels. The result also replaces the shared npay value.
                                npay = Convert.ToDecimal(tableeightSubtotal.Text) + Convert.ToDecimal(tableeightTax.Text) + Convert.ToDecimal(tableeightaddtip.Text) - Convert.ToDecimal(tableeightdiscountamt.Text) - Couponamt;
								tableeightnetpay.Text = Convert.ToDouble(npay).ToString("0.00");
								DependencyService.Get<Imessage>().LongAlert("Coupon Applied Successfully.");
								await Task.Delay(50);
								await PopupNavigation.RemovePageAsync(loadingPage);
								return;

							}
							else
							{
								DisplayAlert("Coupon", "Please Enter the Valid Coupon", "ok");
								await Task.Delay(50);
								await PopupNavigation.RemovePageAsync(loadingPage);
							}
							return;

						}
					}
					catch (Exception ex)
					{
						
						await Task.Delay(50);
						await PopupNavigation.RemovePageAsync(loadingPage);
						DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
					}



				}
			}
		/// <summary>
		/// Runs on every keystroke in the table-eight tip entry. A parseable tip is used as typed.
		/// Anything else is replaced with "0.00" before recalculating.
		/// </summary>
		private void tableeightaddtip_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Checks that the text parses as a decimal before the Convert.ToDecimal call below, so
			// letters or a lone "." never reach it.
			if (tableeightaddtip.Text != null && tableeightaddtip.Text != string.Empty && decimal.TryParse(tableeightaddtip.Text, out _))
			{

				// The coupon is read back from its label, not from Couponamt, so each table
				// subtracts only the coupon shown on that table.
				npay = Convert.ToDecimal(tableeightSubtotal.Text) + Convert.ToDecimal(tableeightTax.Text) + Convert.ToDecimal(tableeightaddtip.Text) - Convert.ToDecimal(tableeightdiscountamt.Text) - Convert.ToDecimal(tableeightCouponamnt.Text);
				tableeightnetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}
			else
			{
				// Setting the text raises TextChanged again. The nested call sees "0.00", takes
				// the first branch and recalculates, and then this branch recalculates once more
				// with the same value.
				tableeightaddtip.Text = "0.00";
				// After the reset above the tip text is "0.00", so the empty-string fallback to
				// "0" is not reached here. For example, clearing the tip with subtotal 10.00, tax
				// 0.80 and no discount or coupon gives 10.80.
				npay = Convert.ToDecimal(tableeightSubtotal.Text) + Convert.ToDecimal(tableeightTax.Text) + Convert.ToDecimal(tableeightaddtip.Text==""?"0":tableeightaddtip.Text) - Convert.ToDecimal(tableeightdiscountamt.Text) - Convert.ToDecimal(tableeightCouponamnt.Text);
				tableeightnetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}
		}
		/// <summary>
		/// The same parse-or-reset recalculation, for the table-seven tip entry and labels.
		/// </summary>
		private void tablesevenaddtip_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (tablesevenaddtip.Text != null && tablesevenaddtip.Text != string.Empty && decimal.TryParse(tablesevenaddtip.Text, out _))
			{

				npay = Convert.ToDecimal(tablesevenSubtotal.Text) + Convert.ToDecimal(tablesevenTax.Text) + Convert.ToDecimal(tablesevenaddtip.Text) - Convert.ToDecimal(tablesevendiscountamt.Text) - Convert.ToDecimal(tablesevenCouponamnt.Text);
				tablesevennetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}
			else
			{
				tablesevenaddtip.Text = "0.00";
				npay = Convert.ToDecimal(tablesevenSubtotal.Text) + Convert.ToDecimal(tablesevenTax.Text) + Convert.ToDecimal(tablesevenaddtip.Text==""?"0":tablesevenaddtip.Text) - Convert.ToDecimal(tablesevendiscountamt.Text) - Convert.ToDecimal(tablesevenCouponamnt.Text);
				tablesevennetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}

		}
		/// <summary>
		/// The same parse-or-reset recalculation, for table one. Tables two through six below
		/// follow the same pattern, each with its own controls.
		/// </summary>
		private void tableoneaddtip_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (tableoneaddtip.Text != null && tableoneaddtip.Text != string.Empty && decimal.TryParse(tableoneaddtip.Text, out _))
			{

				npay = Convert.ToDecimal(tableoneSubtotal.Text) + Convert.ToDecimal(tableoneTax.Text) + Convert.ToDecimal(tableoneaddtip.Text) - Convert.ToDecimal(tableonediscountamt.Text) - Convert.ToDecimal(tableoneCouponamnt.Text);
				tableonenetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}
			else
			{
				tableoneaddtip.Text = "0.00";
				npay = Convert.ToDecimal(tableoneSubtotal.Text) + Convert.ToDecimal(tableoneTax.Text) + Convert.ToDecimal(tableoneaddtip.Text == ""?"0":tableoneaddtip.Text) - Convert.ToDecimal(tableonediscountamt.Text) - Convert.ToDecimal(tableoneCouponamnt.Text);
				tableonenetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}

		}
		private void tabletwoaddtip_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (tabletwoaddtip.Text != null && tabletwoaddtip.Text != string.Empty && decimal.TryParse(tabletwoaddtip.Text, out _))
			{

				npay = Convert.ToDecimal(tabletwoSubtotal.Text) + Convert.ToDecimal(tabletwoTax.Text) + Convert.ToDecimal(tabletwoaddtip.Text) - Convert.ToDecimal(tabletwodiscountamt.Text) - Convert.ToDecimal(tabletwoCouponamnt.Text);
				tabletwonetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}
			else
			{
				tabletwoaddtip.Text = "0.00";
				npay = Convert.ToDecimal(tabletwoSubtotal.Text) + Convert.ToDecimal(tabletwoTax.Text) + Convert.ToDecimal(tabletwoaddtip.Text == ""?"0":tabletwoaddtip.Text) - Convert.ToDecimal(tabletwodiscountamt.Text) - Convert.ToDecimal(tabletwoCouponamnt.Text);
				tabletwonetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}

		}
		private void tablethreeaddtip_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (tablethreeaddtip.Text != null && tablethreeaddtip.Text != string.Empty && decimal.TryParse(tablethreeaddtip.Text, out _))
			{

				npay = Convert.ToDecimal(tablethreeSubtotal.Text) + Convert.ToDecimal(tablethreeTax.Text) + Convert.ToDecimal(tablethreeaddtip.Text) - Convert.ToDecimal(tablethreediscountamt.Text) - Convert.ToDecimal(tablethreeCouponamnt.Text);
				tablethreenetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}
			else
			{
				tablethreeaddtip.Text = "0.00";
				npay = Convert.ToDecimal(tablethreeSubtotal.Text) + Convert.ToDecimal(tablethreeTax.Text) + Convert.ToDecimal(tablethreeaddtip.Text == ""?"0":tablethreeaddtip.Text) - Convert.ToDecimal(tablethreediscountamt.Text) - Convert.ToDecimal(tablethreeCouponamnt.Text);
				tablethreenetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}

		}
		private void tablefouraddtip_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (tablefouraddtip.Text != null && tablefouraddtip.Text != string.Empty && decimal.TryParse(tablefouraddtip.Text, out _))
			{

				npay = Convert.ToDecimal(tablefourSubtotal.Text) + Convert.ToDecimal(tablefourTax.Text) + Convert.ToDecimal(tablefouraddtip.Text) - Convert.ToDecimal(tablefourdiscountamt.Text) - Convert.ToDecimal(tablefourCouponamnt.Text);
				tablefournetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}
			else
			{
				tablefouraddtip.Text = "0.00";
				npay = Convert.ToDecimal(tablefourSubtotal.Text) + Convert.ToDecimal(tablefourTax.Text) + Convert.ToDecimal(tablefouraddtip.Text == ""?"0":tablefouraddtip.Text) - Convert.ToDecimal(tablefourdiscountamt.Text) - Convert.ToDecimal(tablefourCouponamnt.Text);
				tablefournetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}

		}
		private void tablefiveaddtip_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (tablefiveaddtip.Text != null && tablefiveaddtip.Text != string.Empty && decimal.TryParse(tablefiveaddtip.Text, out _))
			{

				npay = Convert.ToDecimal(tablefiveSubtotal.Text) + Convert.ToDecimal(tablefiveTax.Text) + Convert.ToDecimal(tablefiveaddtip.Text) - Convert.ToDecimal(tablefivediscountamt.Text) - Convert.ToDecimal(tablefiveCouponamnt.Text);
				tablefivenetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}
			else
			{
				tablefiveaddtip.Text = "0.00";
				npay = Convert.ToDecimal(tablefiveSubtotal.Text) + Convert.ToDecimal(tablefiveTax.Text) + Convert.ToDecimal(tablefiveaddtip.Text == ""?"0":tablefiveaddtip.Text) - Convert.ToDecimal(tablefivediscountamt.Text) - Convert.ToDecimal(tablefiveCouponamnt.Text);
				tablefivenetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}

		}
		private void tablesixaddtip_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (tablesixaddtip.Text != null && tablesixaddtip.Text != string.Empty && decimal.TryParse(tablesixaddtip.Text, out _))
			{

				npay = Convert.ToDecimal(tablesixSubtotal.Text) + Convert.ToDecimal(tablesixTax.Text) + Convert.ToDecimal(tablesixaddtip.Text) - Convert.ToDecimal(tablesixdiscountamt.Text) - Convert.ToDecimal(tablesixCouponamnt.Text);
				tablesixnetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}
			else
			{
				tablesixaddtip.Text = "0.00";
				npay = Convert.ToDecimal(tablesixSubtotal.Text) + Convert.ToDecimal(tablesixTax.Text) + Convert.ToDecimal(tablesixaddtip.Text == ""?"0":tablesixaddtip.Text) - Convert.ToDecimal(tablesixdiscountamt.Text) - Convert.ToDecimal(tablesixCouponamnt.Text);
				tablesixnetpay.Text = Convert.ToDecimal(npay).ToString("0.00");
			}

		}
		/// <summary>
		/// Shows table two's cash panel. In "Together Split Equally" mode the total shown becomes
		/// one guest's share of all eight tables' net pay, not table two's own amount.
		/// </summary>
		private void btnCash2_Clicked(object sender, EventArgs e)
		{
			int cnt;

			// Starts with table two's own net pay, treating an empty label as 0.00. The split
			// branch below may replace it.
			txttotalamt2.Text = (Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text)).ToString("0.00");
			stTotal2.IsVisible = true;
			// The bill type is read from the first unordered item only, so this line needs
			// itemsunorder to hold at least one item.
			if (itemsunorder[0].billtype == "Together Split Equally")
			{
				// Collects distinct (table number, guest number) pairs across all items. Its count
				// is the number of people the combined bill is divided by.
				List<clTablenosGuestnos> lstTablenosGuestnos = new List<clTablenosGuestnos>();
				cnt = 0;
				while (cnt < itemsunorder.Count)
				{
					if (itemsunorder[cnt].GustId.ToLower().Contains("guest"))
					{
						// Removes the word "Guest" in any letter case and writes the result back
						// into the item itself. The stripped id stays changed for later calls, and
						// stripping again has no further effect.
						itemsunorder[cnt].GustId = itemsunorder[cnt].GustId.Replace("Guest", "", StringComparison.OrdinalIgnoreCase).Trim();
					}

					// A comma-separated id lists several guests on one item. Each one is trimmed
					// and counted once per table. For example, "Guest 1, Guest 2" becomes "1,  2"
					// and then the pairs (table, "1") and (table, "2").
					if (itemsunorder[cnt].GustId.Contains(","))
					{
						string[] strsplit = itemsunorder[cnt].GustId.Split(',');
						int subcnt = 0;
						while (subcnt < strsplit.Length)
						{
							// The duplicate check matches table number and guest number together,
							// so guest "1" at table 1 and guest "1" at table 2 count as two
							// people.
							if (!lstTablenosGuestnos.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == strsplit[subcnt].ToString().Trim()))
							{
								lstTablenosGuestnos.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = strsplit[subcnt].ToString().Trim() });
							}
							subcnt++;
						}
					}
					else
					{
						// A single id is compared as left by the strip-and-trim step above, with
						// no further trimming.
						if (!lstTablenosGuestnos.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == itemsunorder[cnt].GustId))
						{
							lstTablenosGuestnos.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = itemsunorder[cnt].GustId });
						}
					}
					cnt++;
				}


				// Adds the net pay labels of tables one through eight, with empty labels as 0, and
				// divides by the number of distinct guests. For example, 40.00 + 20.00 shared by
				// three guests shows "Each Person Amount $ 20.00". Every item adds at least one
				// pair, so the count is at least one.
				lblEachPersonAmount2.Text = "Each Person Amount $ " + (Convert.ToDouble((Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text)
				+ Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text)
				+ Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text)
				+ Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text)
				+ Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text)
				+ Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text)
				+ Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text)
				+ Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTablenosGuestnos.Count)).ToString("0.00");

				// Replaces the total with the same per-person share, so the Pay button then checks
				// the received amount against one guest's share.
				txttotalamt2.Text = (Convert.ToDouble((Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text)
				+ Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text)
				+ Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text)
				+ Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text)
				+ Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text)
				+ Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text)
				+ Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text)
				+ Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTablenosGuestnos.Count)).ToString("0.00");
				stEachPerson2.IsVisible = true;
			}
			// The pay panel is shown in both modes, after the total has been filled in.
			stPay2.IsVisible = true;
		}
		private void btnPayOnline2_Clicked(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// Records a cash payment for table two on screen only: the received amount must parse and
		/// must be at least the total shown. The shown code makes no server call.
		/// </summary>
		private void btnPaY2_Clicked(object sender, EventArgs e)
		{
			// An empty received amount counts as 0, so it fails unless the total is 0. The total
			// is parsed again from its text box, which the Cash button has filled.
			if (!double.TryParse(string.IsNullOrEmpty(txtrecdamt2.Text) ? "0" : txtrecdamt2.Text, out double recdamt) || recdamt < Convert.ToDouble(txttotalamt2.Text))
			{
				DependencyService.Get<Imessage>().LongAlert("Please Enter the Recvd amount greater than  or equal to Total Amount ");
				return;
			}

			// Hiding the button stops a second tap from repeating the payment on this page
			// instance.
			btnPaY2.IsVisible = false;

			lblPaid2.Text = "PAID";

			DependencyService.Get<Imessage>().LongAlert("Paid Successfully.");
		}
		/// <summary>
		/// Works the same way as the table-two cash handler, but starts from table three's net pay
		/// and fills the table-three controls.
		/// </summary>
		private void btnCash3_Clicked(object sender, EventArgs e)
		{
			int cnt;
			txttotalamt3.Text = (Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text)).ToString("0.00");
			stTotal3.IsVisible = true;
			// As in the table-two handler, this needs at least one item in itemsunorder, and it
			// strips "Guest" from the same shared items.
			if (itemsunorder[0].billtype == "Together Split Equally")
			{
				List<clTablenosGuestnos> lstTablenosGuestnos = new List<clTablenosGuestnos>();
				cnt = 0;
				while (cnt < itemsunorder.Count)
				{
					if (itemsunorder[cnt].GustId.ToLower().Contains("guest"))
					{
						itemsunorder[cnt].GustId = itemsunorder[cnt].GustId.Replace("Guest", "", StringComparison.OrdinalIgnoreCase).Trim();
					}

					if (itemsunorder[cnt].GustId.Contains(","))
					{
						string[] strsplit = itemsunorder[cnt].GustId.Split(',');
						int subcnt = 0;
						while (subcnt < strsplit.Length)
						{
							if (!lstTablenosGuestnos.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == strsplit[subcnt].ToString().Trim()))
							{
								lstTablenosGuestnos.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = strsplit[subcnt].ToString().Trim() });
							}
							subcnt++;
						}
					}
					else
					{
						if (!lstTablenosGuestnos.Any(x => x.tableno == Convert.ToString(itemsunorder[cnt].TableNo) && x.Guestnos == itemsunorder[cnt].GustId))
						{
							lstTablenosGuestnos.Add(new clTablenosGuestnos { tableno = Convert.ToString(itemsunorder[cnt].TableNo), Guestnos = itemsunorder[cnt].GustId });
						}
					}
					cnt++;
				}


				// Uses the same sum of all eight tables divided by the distinct guest count, so it
				// gives the same per-person amount as the table-two handler for the same data.
				lblEachPersonAmount3.Text = "Each Person Amount $ " + (Convert.ToDouble((Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text)
				+ Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text)
				+ Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text)
				+ Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text)
				+ Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text)
				+ Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text)
				+ Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text)
				+ Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTablenosGuestnos.Count)).ToString("0.00");

				// The table-three total also becomes the per-person share in split mode.
				txttotalamt3.Text = (Convert.ToDouble((Convert.ToDouble(tableonenetpay.Text == string.Empty ? "0.00" : tableonenetpay.Text)
				+ Convert.ToDouble(tabletwonetpay.Text == string.Empty ? "0.00" : tabletwonetpay.Text)
				+ Convert.ToDouble(tablethreenetpay.Text == string.Empty ? "0.00" : tablethreenetpay.Text)
				+ Convert.ToDouble(tablefournetpay.Text == string.Empty ? "0.00" : tablefournetpay.Text)
				+ Convert.ToDouble(tablefivenetpay.Text == string.Empty ? "0.00" : tablefivenetpay.Text)
				+ Convert.ToDouble(tablesixnetpay.Text == string.Empty ? "0.00" : tablesixnetpay.Text)
				+ Convert.ToDouble(tablesevennetpay.Text == string.Empty ? "0.00" : tablesevennetpay.Text)
				+ Convert.ToDouble(tableeightnetpay.Text == string.Empty ? "0.00" : tableeightnetpay.Text)) / lstTablenosGuestnos.Count)).ToString("0.00");
				stEachPerson3.IsVisible = true;
			}
			stPay3.IsVisible = true;
		}
		private void btnPayOnline3_Clicked(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Records the table-three cash payment on screen only, with the same rule as table two:
		/// the received amount must be at least txttotalamt3.
		/// </summary>
		private void btnPaY3_Clicked(object sender, EventArgs e)
		{
			// Both a parse failure and a short amount show the same toast and leave the Pay button
			// visible.
			if (!double.TryParse(string.IsNullOrEmpty(txtrecdamt3.Text) ? "0" : txtrecdamt3.Text, out double recdamt) || recdamt < Convert.ToDouble(txttotalamt3.Text))
			{
				DependencyService.Get<Imessage>().LongAlert("Please Enter the Recvd amount greater than  or equal to Total Amount ");
				return;
			}

			btnPaY3.IsVisible = false;

			lblPaid3.Text = "PAID";

			DependencyService.Get<Imessage>().LongAlert("Paid Successfully.");
		}
	}
}
