/*
 * Covers the My Orders, OrderDetails and ModifyOrder screens. Some tests place orders through the
 * cart UI. Others post order bodies directly to the WaiterPayoutDelivery endpoint, whose base URL
 * is read from RALNELIO_APIURL, and then log in and open My Orders. The server's order numbers and
 * rounds for table 1 therefore decide what the screens list.
 */
using System;
using System.Net.Http;
using System.Text;
using Xunit;

namespace RalneLio.Tests
{
    public class OrdersTests : AppTest
    {
        /// <summary>
        /// Each constant is one entry for the Items array of an order body; the tax fields add up
        /// to 7% for Bread, 11% for Burger and 5% for Lemonade.
        /// </summary>
        const string Bread = "{\"ItemName\":\"Garlic Bread\",\"MenuVarianceId\":1001,\"Price\":4.50,\"Qty\":\"2\",\"GuestUID\":\"Guest 1\",\"Salestax\":5,\"Hospitalitytax\":2,\"Extras\":[{\"ShortName\":\"Cheese\",\"Price\":1.0,\"GuestuserId\":\"1\"}]}";
        const string Burger = "{\"ItemName\":\"Classic Burger\",\"MenuVarianceId\":1004,\"Price\":9.50,\"Qty\":\"1\",\"GuestUID\":\"Guest 2\",\"Salestax\":8,\"Hospitalitytax\":2,\"Othertax\":1}";
        const string Lemonade = "{\"ItemName\":\"Lemonade\",\"MenuVarianceId\":1008,\"Price\":2.50,\"Qty\":\"1\",\"GuestUID\":\"Guest 2\",\"Salestax\":5}";

        /// <summary>Places a round of an order on the server as the cart's Place Order does.</summary>
        static void PlaceOrder(int user, string table, decimal net, params string[] items)
        {
            // The item constants are pasted into the body unchanged as JSON; the Billtype and
            // GustCount field names are kept exactly as spelled.
            var body = "{\"UserId\":" + user + ",\"TableNo\":\"" + table + "\",\"Billtype\":\"Seperate\",\"GustCount\":2,\"NetAmount\":" + net + ",\"Items\":[" + string.Join(",", items) + "]}";
            using var http = new HttpClient();
            var answer = http.PostAsync(Environment.GetEnvironmentVariable("RALNELIO_APIURL") + "WaiterOrder/api/WaiterOrder/WaiterPayoutDelivery",
                new StringContent(body, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
            // The server answers with a bare number; any other reply fails the test here.
            Assert.Matches("^\\d+$", answer);
        }

        /// <summary>Logs in with two rounds of order 1001 on table 1 (and waiter2's order) and opens My Orders.</summary>
        string OpenMyOrders()
        {
            Login();
            PlaceOrder(1, "1", 20.50m, Bread, Burger);
            // Lemonade at 2.50 plus 5% is 2.625, sent as 2.63; this second post for table 1
            // appears as order 1001's second round.
            PlaceOrder(1, "1", 2.63m, Lemonade);
            // This order by user 2 on table 2 is placed alongside the table-1 rounds.
            PlaceOrder(2, "2", 2.63m, Lemonade);
            return Do("tap Myord");
        }

        [Fact]
        public void PlacingAnOrderShowsItsCardInMyOrders()
        {
            OpenHome();
            Do("pick drpTable 1", "pick drpGuestno 1", "tap ProductsList1 1 Add To Cart", "tap Addtocart.png", "tap BtnCheckOut");
            var shown = Do("answer Yes");
            Assert.Contains("toast: Order Placed Successfully.", shown);
            // The total of 4.82 is 4.50 plus 7%, which is 4.815; the date is shown as
            // day-month-year with hours and minutes.
            Assert.Matches(@"list Orders: 1 rows\n  1\. image: garlicbread.png \| label RestrntName: RalneLio Main Street \| label: Order ID \| label OrderNo: 1001 \| "
                + @"label: Table No \| label TableNo: 1 \| label: Date and Time \| label Orderdate: \d\d-\d\d-\d{4} \d\d:\d\d \| label: Items\(1\) \| "
                + @"label Itemname: Garlic Bread \| label: Total \| label: \$ 4\.82 \| label: Status \| label Status: Pending \| button: VIEW DETAILS \| button: MODIFY ORDER", shown);
        }

        [Fact]
        public void ViewDetailsShowsTheOrdersItemsAndTotalsAndCloses()
        {
            // Garlic Bread for guest 1 with Cheese, a Classic Burger for guest 2, placed from the cart
            OpenHome();
            // btnupdate confirms the selected Cheese extra for guest 1.
            Do("pick drpTable 1", "pick drpGuestno 1", "tap ProductsList1 1 Add To Cart", "tap ProductsList1 1 Extras", "select ListView1 1", "tap btnupdate");
            Do("pick drpGuestno 2", "tap ProductsList1 4 Add To Cart", "tap Addtocart.png", "tap BtnCheckOut", "answer Yes");
            var shown = Do("tap Orders 1 VIEW DETAILS");
            Assert.Contains("== OrderDetails ==", shown);
            Assert.Contains("label OrderNo: 1001\nlabel: Table Number\nlabel TableNum: 1\n", shown);
            Assert.Contains("label Status: Pending", shown);
            // Items are listed at their unit price, without their extras.
            Assert.Contains("list Orders: 2 rows\n  1. label Itemname: Garlic Bread | label: x1 | label: $ 4.50\n  2. label Itemname: Classic Burger | label: x1 | label: $ 9.50\n", shown);
            // the figures the app sent: 14.00 and the Cheese 1.00 + 4.50 at 7% + 9.50 at 11%
            Assert.Equal((15.00m, 1.36m, 16.36m), (GlobalValue.Subtotal.Value, GlobalValue.taxpercent.Value, GlobalValue.NetAmount.Value));
            // The tax of 1.36 is 0.315 + 1.045; the Cheese adds only to the subtotal, so 15.00 +
            // 1.36 = 16.36.
            Assert.Contains("label: Tax\nlabel: $ 1.36\n", shown);
            Assert.Contains("label: Total Due\nlabel: $ 16.36\n", shown);
            Assert.Contains("== MyOrder ==", Do("tap closeicon.png"));
        }

        [Fact]
        public void ModifyOrderShowsEachGuestsItemsByRoundAndOpensCheckout()
        {
            OpenMyOrders();
            var shown = Do("tap Orders 1 MODIFY ORDER");
            Assert.Contains("== ModifyOrder ==", shown);
            Assert.Contains("label: Order ID\nlabel: 1001\nlabel: Table Number\nlabel: 1\n", shown);
            Assert.Contains("label: Order Status\nlabel: Pending\n", shown);
            // Each round is headed "Order : 1001", with " A" added for the second round, and
            // separated by dashes. Item cells give the quantity, then the guest and the table
            // around "(T)", and then any extras with their guest as "(G n)".
            Assert.Contains("list: 8 rows\n  1. label Itemname: Order : 1001\n  2. label Itemname: ----------------------\n"
                + "  3. label Itemname: Garlic Bread | label: X2 | label: 1 (T) 1 | label splItem: Cheese-$1.0- (G 1)  \n"
                + "  4. label Itemname: Classic Burger | label: X1 | label: 2 (T) 1\n  5. label Itemname: ----------------------\n"
                + "  6. label Itemname: Order : 1001 A\n  7. label Itemname: ----------------------\n  8. label Itemname: Lemonade | label: X1 | label: 2 (T) 1\n", shown);
            Assert.Contains("== MyOrder ==", Do("tap BackButton1.png"));
            // Checkout is also reachable from ModifyOrder.
            shown = Do("tap Orders 1 MODIFY ORDER", "tap Checkout");
            Assert.Contains("== Checkout ==", shown);
            Assert.Contains("Classic Burger", shown);
        }
    }
}
