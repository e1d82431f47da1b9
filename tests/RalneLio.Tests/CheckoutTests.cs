/*
 * Tests the Checkout page for an order created on the server. OpenCheckout posts a fixed order
 * over HTTP, opens it in ModifyOrder on the UI loop, and taps Checkout. The tests then read the
 * cards, tips, coupons and cash fields that each bill type shows, plus the order state the server
 * reports after Submit. On each fresh server the posted order gets id 1001, which OrderDetails and
 * the last test rely on.
 */
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms.Internals;
using Xunit;

namespace RalneLio.Tests
{
    public class CheckoutTests : AppTest
    {
        // Table 1, guest 1: Pizza x2 (11% tax); guest 2: Iced Coffee x2 (5%) with Vanilla; both share Soup x2 (7%).
        const string Order = "{'UserId':1,'TableNo':'1','Billtype':'BT','GustCount':2,'Items':[" +
            "{'ItemName':'Margherita Pizza','MenuVarianceId':1006,'Price':10.00,'Qty':'2','GuestUID':'Guest 1','Salestax':8,'Hospitalitytax':2,'Othertax':1}," +
            "{'ItemName':'Iced Coffee','MenuVarianceId':1009,'Price':3.00,'Qty':'2','GuestUID':'Guest 2','Salestax':5,'Extras':[{'ShortName':'Vanilla Syrup','Price':0.50,'GuestuserId':'2'}]}," +
            "{'ItemName':'Tomato Soup','MenuVarianceId':1003,'Price':5.00,'Qty':'2','GuestUID':'Guest 1 , 2','Salestax':5,'Hospitalitytax':2}]}";

        /// <summary>
        /// Read on each use, so it follows any change to RALNELIO_APIURL.
        /// </summary>
        static string Api => Environment.GetEnvironmentVariable("RALNELIO_APIURL");

        /// <summary>Logs in, places the order on the server and opens it as My Orders' MODIFY ORDER does, then taps Checkout.</summary>
        string OpenCheckout(string billtype, bool login = true)
        {
            if (login) Login();
            using var http = new HttpClient();
            // Single quotes become JSON double quotes, and the one "BT" in the order becomes the
            // bill type.
            var body = new StringContent(Order.Replace('\'', '"').Replace("BT", billtype), Encoding.UTF8, "application/json");
            // The server answers with the new order id as the plain response body.
            int id = int.Parse(http.PostAsync(Api + "WaiterOrder/api/WaiterOrder/WaiterPayoutDelivery", body).Result.Content.ReadAsStringAsync().Result);
            // The page must be pushed on the UI loop; "wait 1" gives it time to load before
            // Checkout is tapped.
            UiLoop.Post(() => Phone.Top.Navigation.PushModalAsync(new ModifyOrder(id)));
            return Do("wait 1", "tap Checkout");
        }

        static string OrderDetails() => new HttpClient().GetStringAsync(Api + "WaiterOrder/api/Myorder/WaiterOrderDetails?OrderId=1001").Result;

        [Fact]
        public void SeperateShowsACardPerGuestWithTheirItemsAndAmounts()
        {
            var shown = OpenCheckout("Seperate");
            Assert.Contains("label lblGuestNo1: Guest No : 1", shown);
            // The shared two-soup item shows on each guest's card as x 1 at 5.00.
            Assert.Contains("list chckoutguest1: 2 rows\n  1. label: Margherita Pizza  | label:   | label: x 2 | label tableoneprice: $ 20.00\n" +
                "  2. label: Tomato Soup  | label:   | label: x 1 | label tableoneprice: $ 5.00\n" +
                "label: Subtotal : $ 25.00\nlabel: Tax : $ 2.55", shown);
            Assert.Contains("label: Discount : $ 0.00", shown);
            Assert.Contains("label: Order Total : $ 27.55", shown);
            Assert.Contains("label lblGuestNo2: Guest No : 2", shown);
            Assert.Contains("list chckoutguest2: 2 rows\n  1. label: Iced Coffee  | label:   | label: Vanilla Syrup-$0.50- (G 2)   | label: x 2 | label tabletwoprice: $ 6.00\n" +
                "  2. label: Tomato Soup  | label:   | label: x 1 | label tabletwoprice: $ 5.00\n" +
                "label: Subtotal : $ 11.50\nlabel: Tax : $ 0.65", shown);
            Assert.Contains("label: Order Total : $ 12.15", shown);
            Assert.DoesNotContain("lblGuestNo3", shown);
        }

        [Fact]
        public void OneBillShowsAllItemsOnOneCard()
        {
            var shown = OpenCheckout("Together - One Bill");
            // One Bill puts all three items on a single card headed with the guest count.
            Assert.Contains("label lblGuestNo1: Guest Count : 2\nlist chckoutguest1: 3 rows", shown);
            // 20.00 + 6.00 + 0.50 + 10.00 = 36.50, and the tax is 2.20 + 0.30 + 0.70 = 3.20.
            Assert.Contains("label: Subtotal : $ 36.50\nlabel: Tax : $ 3.20", shown);
            Assert.Contains("label: Order Total : $ 39.70", shown);
            Assert.DoesNotContain("chckoutguest2", shown);
        }

        [Fact]
        public void SplitEquallyShowsEachGuestsCardAndCashAsksEachPersonsShare()
        {
            var shown = OpenCheckout("Together Split Equally");
            Assert.Contains("list chckoutguest1: 2 rows", shown);
            Assert.Contains("list chckoutguest2: 2 rows", shown);
            shown = Do("tap btnCash2");
            // Each person's share is the one-bill total split two ways: 39.70 / 2 = 19.85.
            Assert.Contains("label lblEachPersonAmount2: Each Person Amount $ 19.85", shown);
            Assert.Contains("entry txttotalamt2: 19.85", shown);
        }

        [Fact]
        public void TipButtonsShowTheRestaurantsPercentagesAndAddThatTip()
        {
            var shown = OpenCheckout("Seperate");
            Assert.Contains("button tabletwobtn1: 5%\nbutton tabletwobtn2: 10%\nbutton tabletwobtn3: 15%\nbutton tabletwobtn4: 20%", shown);
            shown = Do("tap tableonebtn4");
            // The 20% button gives 27.55 × 0.20 = 5.51, so the total becomes 33.06.
            Assert.Contains("entry tableoneaddtip: 5.51", shown);
            Assert.Contains("label: Order Total : $ 33.06", shown);
            // Guest 2's card keeps its own total.
            Assert.Contains("label: Order Total : $ 12.15", shown);
            // A typed tip is added as an amount: 12.15 + 1 = 13.15.
            Assert.Contains("label: Order Total : $ 13.15", Do("type tabletwoaddtip 1"));
        }

        [Fact]
        public void AValidCouponTakesItsAmountOffAndAWrongOneIsRefused()
        {
            OpenCheckout("Seperate");
            Assert.Contains("alert: Alert: Please enter Coupon Code [ok]", Do("tap tabletwoimgCouponCode"));
            var shown = Do("answer ok", "type tabletwoCouponCode NOPE", "tap tabletwoimgCouponCode");
            Assert.Contains("alert: Coupon: Please Enter the Valid Coupon [ok]", shown);
            Assert.Contains("label: Order Total : $ 12.15", shown);
            shown = Do("answer ok", "type tabletwoCouponCode SAVE5", "tap tabletwoimgCouponCode");
            Assert.Contains("toast: Coupon Applied Successfully.", shown);
            // SAVE5 takes 5.00 off: 12.15 − 5 = 7.15.
            Assert.Contains("label: Coupon : $ 5.00", shown);
            Assert.Contains("label: Order Total : $ 7.15", shown);
        }

        [Fact]
        public void TipsAndCouponsMakeOneTotal()
        {
            OpenCheckout("Seperate");
            // Tapping the same button again does not add the tip twice.
            Assert.Contains("label: Order Total : $ 33.06", Do("tap tableonebtn4", "tap tableonebtn4"));
            // 10% of 27.55 is 2.755, shown as 2.76.
            Assert.Contains("entry tableoneaddtip: 2.76", Do("tap tableonebtn2"));
            var shown = Do("type tableoneCouponCode SAVE5", "tap tableoneimgCouponCode");
            // 27.55 + 2.76 − 5.00 = 25.31.
            Assert.Contains("label: Order Total : $ 25.31", shown);
            shown = Do("tap tableonebtn4");
            // A tip button after the coupon works on 22.55: 20% is 4.51, and the total is 27.06.
            Assert.Contains("entry tableoneaddtip: 4.51", shown);
            Assert.Contains("label: Order Total : $ 27.06", shown);
            Assert.Contains("label: Order Total : $ 22.55", Do("type tableoneaddtip 0"));
            shown = Do("type tableoneaddtip 4", "type tableoneaddtip .");
            // A lone "." is read as zero.
            Assert.Contains("entry tableoneaddtip: 0.00", shown);
            Assert.Contains("label: Order Total : $ 22.55", shown);
        }

        [Fact]
        public void CashShowsTheTotalReceivedShowsTheChangeAndPayMarksThePaid()
        {
            OpenCheckout("Seperate");
            var shown = Do("tap btnCash", "type txtrecdamt 20");
            Assert.Contains("entry txttotalamt: 27.55", shown);
            // The change is shown even when negative: 20 − 27.55 = −7.55.
            Assert.Contains("label lblRepayamount: Change $: -7.55", shown);
            shown = Do("tap btnPaY");
            Assert.Contains("toast: Please Enter the Recvd amount greater than  or equal to Total Amount", shown);
            // A refused payment leaves lblPaid empty.
            Assert.Contains("label lblPaid: \n", shown);
            shown = Do("type txtrecdamt .", "tap btnPaY");
            // "." and "-" as the received amount show 0.00 change and ask for an amount.
            Assert.Contains("label lblRepayamount: Change $: 0.00", shown);
            Assert.Contains("toast: Please Enter the Recvd amount", shown);
            shown = Do("tap btnCash2", "type txtrecdamt2 -", "tap btnPaY2");
            Assert.Contains("label lblRepayamount2: Change $: 0.00", shown);
            Assert.Contains("toast: Please Enter the Recvd amount", shown);
            shown = Do("type txtrecdamt 30", "tap btnPaY");
            // 30 − 27.55 = 2.45.
            Assert.Contains("label lblRepayamount: Change $: 2.45", shown);
            Assert.Contains("toast: Paid Successfully.", shown);
            Assert.Contains("label lblPaid: PAID", shown);
            // A paid card no longer shows its Pay button.
            Assert.DoesNotContain("btnPaY:", shown);
        }

        [Fact]
        public void SubmitWaitsForEveryBillThenDeliversTheOrderAndFreesItsTables()
        {
            Login();
            // Table 1 is taken first so the test can see Submit free it.
            Assert.Contains("1. label tablenum: Table 1 (5)  | image: Table.png", Do("wait 3", "type txtNoofGuests 2", "select Ctgry 1", "wait 3"));
            OpenCheckout("Seperate", login: false);
            // With only guest 1 paid, Submit is refused and the order stays Pending.
            var shown = Do("tap btnCash", "type txtrecdamt 30", "tap btnPaY", "tap btnSubmit");
            Assert.Contains("toast: Amount Recvd Doesn't tally , Please Check your Tables & Guests", shown);
            Assert.Contains("\"type\":\"Pending\"", OrderDetails());
            // An exact 12.15 pays guest 2, after which Submit delivers the order and returns to
            // the Table page.
            shown = Do("tap btnCash2", "type txtrecdamt2 12.15", "tap btnPaY2", "tap btnSubmit");
            Assert.Contains("toast: Tables & Guests  Bills Cash Submited", shown);
            Assert.Contains("== Table ==", shown);
            Assert.Contains("\"type\":\"Delivered\"", OrderDetails());
            Assert.Contains("1. label tablenum: Table 1 (5)  | image: TableSelect.png", Do("wait 3"));
        }

        [Fact]
        public void ADeliveredOrderShowsDeliveredWithoutPaymentAndBackReturnsToTheOrder()
        {
            OpenCheckout("Seperate");
            Do("tap btnCash", "type txtrecdamt 30", "tap btnPaY", "tap btnCash2", "type txtrecdamt2 20", "tap btnPaY2", "tap btnSubmit");
            // Reopening order 1001 after Submit shows it as Delivered.
            UiLoop.Post(() => Phone.Top.Navigation.PushModalAsync(new ModifyOrder(1001)));
            Assert.Contains("label: Delivered", Do("wait 1"));
            var shown = Do("tap Checkout");
            Assert.Contains("label lblhowpayorders: Delivered", shown);
            Assert.Contains("label lblhowpayorders2: Delivered", shown);
            // A delivered order's Checkout shows no cash, online or submit buttons.
            Assert.DoesNotContain("btnCash", shown);
            Assert.DoesNotContain("btnPayOnline", shown);
            Assert.DoesNotContain("btnSubmit", shown);
            shown = Do("tap back.png");
            Assert.Contains("== ModifyOrder ==", shown);
            // Back leaves Checkout for the same order's ModifyOrder page.
            Assert.Contains("label: 1001", shown);
        }
    }
}
