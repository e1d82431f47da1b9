/*
 * Drives the app with text commands and checks the returned screen text, toasts and server data
 * for taking tables and for the side-menu account pages. Each test class inherits AppTest, so
 * every test gets its own server on a loopback port, an emptied local store and a freshly started
 * app. Do fails the test as soon as a screen shows "error: " or "cannot: ". Assertions match
 * substrings of the screen text, so they depend on its exact spacing and labels. Some tests make a
 * call fail by pointing RALNELIO_APIURL at a closed port, and restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace RalneLio.Tests
{
    /// <summary>
    /// Table-page tests. The table list comes from the server, so most steps begin with "wait 3"
    /// before rows are read or selected.
    /// </summary>
    public class TablesTests : AppTest
    {
        [Fact]
        public void TappingATableTakesItForAllWaitersAndTappingAgainFreesIt()
        {
            Login();
            // The guest count is typed before the table is selected, and the two labels then echo
            // the table and the count.
            var shown = Do("wait 3", "type txtNoofGuests 2", "select Ctgry 1");
            Assert.Contains("label lblTableDetails: Table Nos : 1", shown);
            Assert.Contains("label lblGuestDetails: Guest Nos : 2", shown);
            // After the next refresh the row's image is Table.png, which the later steps contrast
            // with TableSelect.png.
            Assert.Contains("Table 1 (5)  | image: Table.png", Do("wait 3"));
            // Another waiter sees it occupied and joins it; his second tap frees it.
            Do("tap SideMenu.png", "tap Logout");
            // A different waiter still sees the table taken, so the state comes from the server
            // rather than from the first login.
            Login("waiter2", "Waiter@456");
            Assert.Contains("Table 1 (5)  | image: Table.png", Do("wait 3"));
            // A guest count is typed first, because selecting a table with an empty count is
            // refused, as the validation test below shows.
            Do("type txtNoofGuests 3", "select Ctgry 1", "select Ctgry 1");
            Assert.Contains("Table 1 (5)  | image: TableSelect.png", Do("wait 3"));
        }

        [Fact]
        public async Task NextRecordsThePreparedTablesAndOpensHome()
        {
            Assert.Contains("== Home ==", OpenHome("3", 2, "Together - One Bill"));
            var prepared = await AccountTests.Api("WaiterOrder/api/WaiterOrder/WaiterTabledata?UserID=1");
            Assert.Contains("\"tableNo\":\"2\",\"billtype\":\"Together - One Bill\",\"gustCount\":3", prepared);
            // ActivityStopped callbacks fill Sent on HTTP threads, so it is cleared under the same
            // lock; afterwards it holds only requests made during the wait.
            lock (Sent) Sent.Clear();
            Do("wait 6"); // the tables stop refreshing once Home covers them
            // Six seconds spans two of the three-second waits used elsewhere to see a refresh, so
            // a missing TableApp URL means the polling has stopped rather than not yet fired.
            Assert.DoesNotContain(Sent, u => u.Contains("/api/Table/TableApp"));
        }

        /// <summary>
        /// Each Do keeps the values typed in earlier steps, so every step changes only the input
        /// needed to reach the next check.
        /// </summary>
        [Fact]
        public void TapAndNextRefuseMissingTableGuestsOrBillTypeAndShowAFailedCall()
        {
            Login();
            Assert.Contains("toast: Please select the Table number", Do("wait 3", "tap Next"));
            Assert.Contains("toast: Please Enter the number of Guests", Do("type txtNoofGuests", "select Ctgry 1"));
            // Next with an empty count shows different wording ("No Of Guests") from selecting a
            // table with one.
            Assert.Contains("toast: Please Enter the No Of Guests", Do("type txtNoofGuests 2", "select Ctgry 1", "type txtNoofGuests", "tap Next"));
            var shown = Do("type txtNoofGuests 2", "tap Next");
            Assert.Contains("toast: Please select the Bill Type", shown);
            Assert.Contains("== Table ==", shown);
            var server = Environment.GetEnvironmentVariable("RALNELIO_APIURL");
            // Nothing listens on loopback port 9, so the call is refused; the finally block
            // restores the real server for the rest of the test.
            Environment.SetEnvironmentVariable("RALNELIO_APIURL", "http://127.0.0.1:9/api/");
            try { shown = Do("pick drpBilltype Seperate", "tap Next"); }
            finally { Environment.SetEnvironmentVariable("RALNELIO_APIURL", server); }
            Assert.Contains("toast: Connection refused", shown);
            Assert.Contains("== Table ==", shown);
        }
    }

    public class AccountTests : AppTest
    {
        /// <summary>
        /// GETs a path under this test's API root as a string; GetStringAsync throws on a
        /// non-success status, which fails the calling test.
        /// </summary>
        internal static Task<string> Api(string path) => new HttpClient().GetStringAsync(Environment.GetEnvironmentVariable("RALNELIO_APIURL") + path);

        [Fact]
        public void SideMenuShowsTheWaiterGoesBackToTheMenuAndLogsOut()
        {
            Login();
            var shown = Do("tap SideMenu.png");
            Assert.Contains("label lblusername: John Waiter", shown);
            Assert.Contains("label lblmobile: 5550100", shown);
            Assert.Contains("== MenuPage ==", Do("tap BackButton1.png"));
            Assert.Contains("== MainPage ==", Do("tap SideMenu.png", "tap Logout"));
            // Logout removes MemberName from the application properties; Back on MainPage then
            // stays there, and GlobalValue.MemberName is empty.
            Assert.False(Xamarin.Forms.Application.Current.Properties.ContainsKey("MemberName"));
            Assert.Contains("== MainPage ==", Do("back"));
            Assert.Equal("", GlobalValue.MemberName);
        }

        [Fact]
        public void OffersListTheDiscountedItems()
        {
            Login();
            var shown = Do("tap SideMenu.png", "tap Offers");
            Assert.Contains("list lstOffers: 3 rows", shown);
            Assert.Contains("1. label: Tomato Soup | label: $ 3.50 | label: Discount : 10 P Qty 1", shown);
            Assert.Contains("3. label: Iced Coffee | label: $ 3.00 | label: Discount : 0.50 F Qty 2", shown);
            Assert.Contains("== MasterDetailMenuMaster ==", Do("tap BackButton1.png"));
        }

        [Fact]
        public void PasswordResetMakesTheNextLoginNeedTheNewPassword()
        {
            Login();
            var shown = Do("tap SideMenu.png", "tap Password Reset", "type txtOldPassword Waiter@123", "type txtNewPassword New@12345",
                "type txtConfirmPassword New@12345", "tap Reset Password");
            Assert.Contains("label lblSuccess: Password reset successfully", shown);
            Assert.Contains("== MasterDetailMenuMaster ==", Do("tap BackButton1.png"));
            Do("tap Logout");
            // The default password is now refused, and only the new one opens the Table page.
            Assert.Contains("Please Enter the Valid EmailId and Password", Login());
            Assert.Contains("== Table ==", Login(password: "New@12345"));
            Assert.Contains(Sent, u => u.EndsWith("/api/WaiterOrder/WaiterReset")); // nor are the passwords here
        }

        [Fact]
        public async Task PasswordResetRulesAndAWrongOldPasswordShowTheirMessages()
        {
            Login();
            Do("tap SideMenu.png", "tap Password Reset");
            // Types only the fields given, then taps Reset Password; earlier values stay in the
            // fields, so each step changes just the field under test.
            string Reset(params string[] typed)
            {
                Do(typed);
                return Do("tap Reset Password");
            }
            Assert.Contains("lblError: Please Enter Old Password", Reset("show"));
            Assert.Contains("lblError: Please Enter New Password", Reset("type txtOldPassword Waiter@123"));
            // A nine-character password with no capital letter is refused with this minimum-length
            // message.
            Assert.Contains("lblError: Password should have, Min 8 charecter", Reset("type txtNewPassword new@12345"));
            Assert.Contains("lblError: Please Enter New Password should be not equal to Old Password", Reset("type txtNewPassword Waiter@123"));
            Assert.Contains("lblError: Please Enter Confirm Password", Reset("type txtNewPassword New@12345"));
            Assert.Contains("lblError: Please Enter Confirm Password as Same as New Password", Reset("type txtConfirmPassword New@1234"));
            // Once every local rule passes, the wrong old password is refused by the server.
            Assert.Contains("lblError: Reset password is not changed", Reset("type txtConfirmPassword New@12345", "type txtOldPassword Wrong@123"));
            // A direct server login confirms the refused reset kept the old password.
            var login = new FormUrlEncodedContent(new Dictionary<string, string> { { "UserId", "waiter1" }, { "password", "Waiter@123" } });
            var member = await new HttpClient().PostAsync(Environment.GetEnvironmentVariable("RALNELIO_APIURL") + "Waiter/Waiterlogin", login);
            Assert.Contains("John Waiter", await member.Content.ReadAsStringAsync());
        }

        [Fact]
        public void ForgotPasswordSendsANewPasswordThatLogsIn()
        {
            Assert.Contains("lblError: Please Enter the Valid User Name", Do("tap Forgot Password?", "type Txtusername nobody", "tap Submit"));
            Assert.Contains("== MainPage ==", Do("tap BackButton1.png"));
            // The new password is written to the console, so Console.Out is swapped for a
            // StringWriter and restored in finally even if Do fails.
            var console = Console.Out;
            var sent = new StringWriter();
            Console.SetOut(sent);
            string shown;
            try { shown = Do("tap Forgot Password?", "type Txtusername waiter2", "tap Submit"); }
            finally { Console.SetOut(console); }
            Assert.Contains("toast: New password sent to your mobile", shown);
            Assert.Contains("== MainPage ==", shown);
            // Groups[1] is the non-space run after the fixed message; on no match it is empty, and
            // the login below fails.
            var password = Regex.Match(sent.ToString(), @"To Mary Waiter \(5550101\): your new RalneLio password is (\S+)").Groups[1].Value;
            Assert.Contains("== Table ==", Login("waiter2", password));
        }
    }
}
