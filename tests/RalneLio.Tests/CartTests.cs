/*
 * Tests the cart. Items are added from Home's product list for a picked guest and table. The tests
 * then check how cart lines are grouped and priced, how the local SQLite rows change, and what the
 * server receives when an order is placed. Add, OpenCart and the base-class helpers build a cart
 * through the UI. Rows reads the stored cart rows through App.Database. Server reads the server's
 * JSON directly. Order numbers start at 1001 on each fresh server, and several tests rely on that.
 * A few tests change RALNELIO_APIURL, or start a second server, to make a call fail or be refused,
 * and restore things in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalneLio.Tests
{
    // Home's ProductsList1 rows: 1 Garlic Bread Regular (extra Cheese 1.00), 4 Classic Burger Regular, 5 Classic Burger Double,
    // 3 Tomato Soup Bowl, 8 Lemonade, 9 Iced Coffee.
    public class CartTests : AppTest
    {
        /// <summary>
        /// The guest is picked before the tap, so the new row belongs to that guest.
        /// </summary>
        string Add(string guest, int row) => Do("pick drpGuestno " + guest, "tap ProductsList1 " + row + " Add To Cart");

        // Table 1: Garlic Bread for guests 1 (with Cheese) and 2, a Double burger for guest 2; then the cart.
        string OpenCart()
        {
            OpenHome();
            // Lines are attached to the table picked in drpTable.
            Do("pick drpTable 1");
            Add("1", 1);
            // Opens the extras for the first product row, selects the first extra (Cheese) and
            // saves it for guest 1, whose bread was just added.
            Do("tap ProductsList1 1 Extras", "select ListView1 1", "tap btnupdate");
            Add("2", 1);
            Add("2", 5);
            // Three adds make two lines: one bread line for guests 1 and 2, and the Double burger.
            return Do("tap Addtocart.png");
        }

        /// <summary>
        /// Blocks on Result and parses the body, which is either an array or an object.
        /// </summary>
        static JToken Server(string path)
        {
            using var http = new HttpClient();
            return JToken.Parse(http.GetStringAsync(Environment.GetEnvironmentVariable("RALNELIO_APIURL") + path).Result);
        }

        /// <summary>
        /// Returns the stored cart rows for argument 1, read synchronously through Result.
        /// </summary>
        static System.Collections.Generic.List<Model.ProductDetail> Rows() => App.Database.GetItemsguestuserAsync(1).Result;

        [Fact]
        public void TheCartShowsTheTablesLinesWithGuestsAndPricesWithExtras()
        {
            var shown = OpenCart();
            Assert.Contains("label tablenumber: 1", shown);
            Assert.Contains("list atc: 2 rows", shown);
            // The guest 1 and guest 2 bread merges into one line with quantity 2. Its price, 5.5,
            // is the item's 4.50 (see the placed order below) plus the 1.00 cheese extra.
            Assert.Contains("1. image: garlicbread.png | label: Garlic Bread Regular  | label: Toasted bread with garlic butter | label price: $ 5.5 | label: Guest 1 , 2 Tab : 1 | imagebutton: plus.png | entry Qty: 2", shown);
            Assert.Contains("| label: Extras |", shown);
            Assert.Contains("label: Classic Burger Double  | label: Beef burger with lettuce and tomato | label price: $ 12.5 | label: Guest 2 Tab : 1 | imagebutton: plus.png | entry Qty: 1", shown);
            // The count on the button is the number of lines, not the sum of their quantities.
            Assert.Contains("button BtnCheckOut: Place Order (2)", shown);
        }

        [Fact]
        public void PlusMinusAndACommentUpdateEveryRowOfTheLineInTheStore()
        {
            OpenCart();
            // Three pluses and one minus take the bread line from 2 to 4.
            Assert.Contains("entry Qty: 4", Do("tap atc 1 plus.png", "tap atc 1 plus.png", "tap atc 1 plus.png", "tap atc 1 minus.png"));
            Assert.Contains("toast: Item Updated", Do("type atc 1 SplCmnts no butter", "tap atc 1 cart"));
            var bread = Rows().Where(x => x.menuItemId == 101).OrderBy(x => x.guestuserId).ToList();
            Assert.Equal(new[] { "1", "2" }, bread.Select(x => x.guestuserId));
            // The line quantity of 4 is spread over its two guests' rows, 2 each, and the comment
            // reaches every row of the line.
            Assert.All(bread, x => Assert.Equal(("2", "no butter", "Regular", 1001), (x.quantity, x.splcmnts, x.varianceName, x.MenuvarianceId)));
            // The burger line is untouched, and its stored quantity keeps the form "01".
            Assert.Equal("01", Rows().Single(x => x.menuItemId == 103).quantity);
            Do("type atc 1 Qty 3", "tap atc 1 cart");
            // With 3 over two guests the split is uneven, so only the total is checked.
            Assert.Equal(3, Rows().Where(x => x.menuItemId == 101).Sum(x => int.Parse(x.quantity)));
        }

        [Fact]
        public void DeleteAsksThenRemovesOnlyThatLineWithItsExtras()
        {
            OpenCart();
            // Going back to Home adds a third line, the Regular burger for guest 1.
            Do("back");
            Add("1", 4);
            Assert.Contains("alert: : Do you want to remove the cart item ?  [Yes, No]", Do("tap Addtocart.png", "tap atc 1 Delete"));
            // Answering No keeps all three lines.
            Assert.Contains("list atc: 3 rows", Do("answer No"));
            Do("tap atc 1 Delete", "answer Yes");
            // Deleting the bread line also removes its stored extras.
            Assert.Empty(App.Database.GetItemsextrasbywaiter(101, 1001, "1", "1").Result);
            Do("tap atc 1 Delete");
            var shown = Do("answer Yes");
            Assert.Contains("list atc: 1 rows", shown);
            Assert.Contains("label: Classic Burger Regular ", shown);
            // The delete removed the Double, so the last line added, the Regular burger with
            // variance 1004, is the only row left.
            Assert.Equal(new[] { 1004 }, Rows().Select(x => x.MenuvarianceId));
        }

        [Fact]
        public void ContinueAndBackOpenTheMenu()
        {
            OpenCart();
            Assert.Contains("== MenuPage ==", Do("tap CONTINUE Ordering"));
            Assert.Contains("== MenuPage ==", Do("tap Addtocart.png", "tap backwhite.png"));
        }

        [Fact]
        public void PlaceOrderSendsTheItemsPerGuestEmptiesTheCartAndOpensMyOrders()
        {
            OpenCart();
            // Yes on this question places the order.
            Assert.Contains("Do you want Continue Ordering or Checkout item from the cart ?", Do("tap BtnCheckOut"));
            var shown = Do("answer Yes");
            Assert.Contains("toast: Order Placed Successfully.", shown);
            Assert.Contains("== MyOrder ==", shown);
            Assert.Contains("label OrderNo: 1001", shown);
            var order = Server("WaiterOrder/api/Myorder/WaiterOrderDetails?OrderId=1001")[0];
            Assert.Equal(("Pending", "1", "Seperate"), ((string)order["type"], (string)order["TableNo"], (string)order["billtype"]));
            var items = order["orderitem"].Select(i => ((string)i["itemName"], (string)i["qty"], (decimal)i["iTEMprice"], (string)i["gustId"])).ToList();
            // The server gets the bread at 4.50 without the extra, with the guests joined as
            // "1,2". The cheese goes separately in splitem, tied to guest 1.
            Assert.Equal(new[] { ("Garlic Bread", "2", 4.5m, "1,2"), ("Classic Burger", "1", 12.5m, "2") }, items);
            var extra = order["orderitem"][0]["splitem"].Single();
            Assert.Equal(("Cheese", 1.0m, "1"), ((string)extra["customize"], (decimal)extra["prize"], (string)extra["gusitid"]));
            // A placed order empties both the cart rows and their extras.
            Assert.Empty(Rows());
            Assert.Empty(App.Database.GetItemsextrasbywaiter(101, 1001, "1", "1").Result);
        }

        [Fact]
        public void PlaceOrderRefusesAnEmptyCartAndAFailedCallKeepsTheCart()
        {
            OpenHome();
            // An empty cart is refused only after the confirmation is answered.
            Assert.Contains("alert: Alert: Please Add the Product in cart [Ok]", Do("tap Addtocart.png", "tap BtnCheckOut", "answer Yes"));
            // Leaving the cart and picking table 1 again is needed before the next add.
            Do("answer Ok", "back", "pick drpTable 1");
            Add("1", 8);
            Do("tap Addtocart.png");
            var server = Environment.GetEnvironmentVariable("RALNELIO_APIURL");
            Environment.SetEnvironmentVariable("RALNELIO_APIURL", "http://127.0.0.1:9/api/");
            try
            {
                var shown = Do("tap BtnCheckOut", "answer Yes");
                // A failed call leaves the cart page open.
                Assert.Contains("toast: Network Failure Please Try Again.", shown);
                Assert.Contains("== Addtocart ==", shown);
            }
            finally { Environment.SetEnvironmentVariable("RALNELIO_APIURL", server); }
            Assert.Contains("toast: Item Updated", Do("tap atc 1 cart"));
            // The line can still be saved and stays stored after the failure.
            Assert.Single(Rows());
            // The server holds no order for customer 1.
            Assert.Empty((JArray)Server("WaiterOrder/api/Myorder/WaiterReorder?Customer_ID=1"));
        }

        [Fact]
        public void LinesAreGroupedByItemAndVarianceWithEachGuestOnce()
        {
            // Twelve guests make guest 11 selectable.
            OpenHome("12");
            Do("pick drpTable 1");
            // Same item and variance merge whatever the guest: Regular for 1 and 2, Lemonade for
            // 11 and 1 in adding order. The Double stays on its own line.
            Add("1", 4); Add("2", 5); Add("2", 4); Add("11", 8); Add("1", 8);
            var shown = Do("tap Addtocart.png");
            Assert.Contains("list atc: 3 rows", shown);
            Assert.Contains("Classic Burger Regular  | label: Beef burger with lettuce and tomato | label price: $ 9.5 | label: Guest 1 , 2 Tab : 1 | imagebutton: plus.png | entry Qty: 2", shown);
            Assert.Contains("Classic Burger Double  | label: Beef burger with lettuce and tomato | label price: $ 12.5 | label: Guest 2 Tab : 1 | imagebutton: plus.png | entry Qty: 1", shown);
            Assert.Contains("Lemonade Glass  | label: Fresh lemonade | label price: $ 2.5 | label: Guest 11 , 1 Tab : 1 | imagebutton: plus.png | entry Qty: 2", shown);
            Assert.Equal(1.9m, Convert.ToDecimal(GlobalValue.lstclientsalesorderitems[0].Discount)); // 10 % of 2 x 9.50
            Do("tap BtnCheckOut", "answer Yes");
            var guests = Server("WaiterOrder/api/Myorder/WaiterOrderDetails?OrderId=1001")[0]["orderitem"].Select(i => (string)i["gustId"]);
            // Each line's guests reach the server in the order they were added.
            Assert.Equal(new[] { "1,2", "2", "11,1" }, guests);
        }

        [Fact]
        public void TheOrderTotalIsTheSubtotalPlusTheItemsTaxes()
        {
            OpenHome();
            Do("pick drpTable 1");
            Add("1", 9); Add("2", 9); Add("1", 3);
            Do("tap Addtocart.png", "tap BtnCheckOut", "answer Yes");
            // Iced Coffee 2 x 3.00 at 5%, Tomato Soup Bowl 5.00 at 7%: 11.00 + 0.30 + 0.35
            Assert.Equal((11.00m, 0.65m, 11.65m), (GlobalValue.Subtotal.Value, GlobalValue.taxpercent.Value, GlobalValue.NetAmount.Value));
            // The server's amountPaid matches the net amount.
            Assert.Equal("11.65", (string)Server("WaiterOrder/api/Myorder/WaiterReorder?Customer_ID=1")[0]["amountPaid"]);
        }

        [Fact]
        public void EachTablesOrderSendsOnlyItsLinesAndTheirAmounts()
        {
            OpenHome();
            // Tables is opened from Home so a second table can be taken; each table keeps its own
            // lines.
            Do("tap Tables");
            TakeTable(table: 2);
            Do("pick drpTable 1");
            Add("1", 8);
            Do("pick drpTable 2");
            Add("1", 5);
            // Checkout sends only the lines of the table picked in drpTable.
            Do("tap Addtocart.png", "pick drpTable 1", "tap BtnCheckOut", "answer Yes");
            // Lemonade 2.50 at 5%, then the Double 12.50 at 11%
            Assert.Equal((2.50m, 0.12m, 2.62m), (GlobalValue.Subtotal.Value, GlobalValue.taxpercent.Value, GlobalValue.NetAmount.Value));
            Assert.Single(Rows());
            Do("tap home", "tap Addtocart.png", "pick drpTable 2", "tap BtnCheckOut", "answer Yes");
            // Taxes of 0.125 and 1.375 show as 0.12 and 1.38, each half going to the even cent.
            Assert.Equal((12.50m, 1.38m, 13.88m), (GlobalValue.Subtotal.Value, GlobalValue.taxpercent.Value, GlobalValue.NetAmount.Value));
            Assert.Empty(Rows());
            var orders = new[] { 1001, 1002 }.Select(id => Server("WaiterOrder/api/Myorder/WaiterOrderDetails?OrderId=" + id).Single())
                .Select(o => ((string)o["TableNo"], (string)o["itemName"], (decimal)o["iTEMprice"], (string)o["taxAmt"], (string)o["amountPaid"]));
            // Each order holds one item with its own tax and total.
            Assert.Equal(new[] { ("1", "Lemonade", 2.50m, "0.12", "2.62"), ("2", "Classic Burger", 12.50m, "1.38", "13.88") }, orders);
        }

        // Each cart row as (name, guests, quantity).
        static (string, string, string)[] Lines(string shown) => Regex.Matches(shown, @"\d+\. image: \S+ \| label: (.+?) +\| label: [^|]*\| label price: [^|]*\| label: (.+?) Tab : \S+ \| imagebutton: plus.png \| entry Qty: (\d+)")
            .Select(m => (m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value)).ToArray();

        [Fact]
        public void CustomizedAndPlainOrdersOfAnItemKeepTheirOwnLines()
        {
            OpenHome();
            Do("pick drpTable 1");
            Add("1", 4);
            // ProductsList2 row 5 adds a Bacon burger for guest 1 and then guest 2; its row 1 adds
            // a Cheese bread for guest 1.
            Do("tap ProductsList2 5 Add To Cart", "pick drpGuestno 2", "tap ProductsList2 5 Add To Cart", "pick drpGuestno 1", "tap ProductsList2 1 Add To Cart");
            Add("2", 1);
            var lines = new[] { ("Classic Burger Regular", "Guest 1", "1"), ("Classic Burger Regular Bacon", "Guest 1 , 2", "2"),
                ("Garlic Bread Regular Cheese", "Guest 1", "1"), ("Garlic Bread Regular", "Guest 2", "1") };
            // Customized and plain orders of one item stay on separate lines; customized ones with
            // the same choice merge across guests.
            Assert.Equal(lines, Lines(Do("tap Addtocart.png")));
            Do("back", "tap Tables");
            TakeTable(table: 2);
            // Taking table 2 leaves table 1's lines as they were.
            Assert.Equal(lines, Lines(Do("tap Addtocart.png", "pick drpTable 1")));
            // The burger lines get 10%: 0.95 on one 9.50, and 1.9 on two; the bread lines get
            // none.
            Assert.Equal(new[] { 0.95m, 1.9m, 0, 0 }, GlobalValue.lstclientsalesorderitems.Select(x => Convert.ToDecimal(x.Discount)));
            Do("type atc 1 Qty 4", "tap atc 1 cart");
            Assert.Equal(new[] { "4", "01", "01" }, Rows().Where(x => x.menuItemId == 103).Select(x => x.quantity));
            // Qty 4 changes only the plain burger's row; its discount becomes 10% of 4 × 9.50 =
            // 3.8.
            Assert.Equal(3.8m, Convert.ToDecimal(GlobalValue.lstclientsalesorderitems[0].Discount));
            Do("tap atc 4 Delete");
            // Deleting the fourth line, the plain bread for guest 2, leaves the other three
            // unchanged.
            Assert.Equal(new[] { ("Classic Burger Regular", "Guest 1", "4"), lines[1], lines[2] }, Lines(Do("answer Yes")));
            Assert.Equal(new[] { 3.8m, 1.9m, 0 }, GlobalValue.lstclientsalesorderitems.Select(x => Convert.ToDecimal(x.Discount)));
        }

        [Fact]
        public void ExtrasOpenedFromALineAreKeptForEachOfItsGuests()
        {
            OpenCart();
            // Extras opened from a line list one entry per guest of that line; row 2, Cheese for
            // guest 2, is selected and saved.
            Do("tap atc 1 imgAddvariance", "select ListView1 2", "tap btnupdate");
            var shown = Do("tap atc 1 imgAddvariance");
            Assert.Contains("1. label: Cheese (Guest 1) | label: 1.00 | image: selecticon.png\n  2. label: Cheese (Guest 2) | label: 1.00 | image: selecticon.png\n", shown);
            // The cheese extra is now stored once for each guest, and guest 1's earlier one is
            // kept.
            Assert.Equal(new[] { "1", "2" }, App.Database.GetItemsextras(1).Result.Select(x => x.guestuserId));
        }

        [Fact]
        public void PlaceOrderIsRefusedOnceTheRestaurantHasClosed()
        {
            // the restaurant was open for the two hours that ended a minute ago
            var seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            // The opening window is written as HH:mm strings into a copy of the seed.
            seed["restaurants"][0]["stHours"] = DateTime.Now.AddHours(-2).ToString("HH:mm");
            seed["restaurants"][0]["endHours"] = DateTime.Now.AddMinutes(-1).ToString("HH:mm");
            var path = Path.GetTempFileName();
            File.WriteAllText(path, seed.ToString());
            // StartServer also points RALNELIO_APIURL at this server; the base-class server keeps
            // running until Dispose.
            var server = StartServer(path);
            try
            {
                // The app is started again so it uses the new server.
                Phone.Start();
                OpenHome();
                Do("pick drpTable 1");
                Add("1", 8);
                Assert.Contains("toast: Please place the Order during restaurant time", Do("tap Addtocart.png", "tap BtnCheckOut", "answer Yes"));
                // A refused order leaves the cart row stored.
                Assert.Single(Rows());
            }
            finally { server.StopAsync().GetAwaiter().GetResult(); File.Delete(path); }
        }
    }
}
