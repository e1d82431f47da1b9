/*
 * Tests search and filtering from Home. A text search opens SearchPage, whose rows can be added to
 * a guest's cart; the Filter popup narrows the products by category or by a price range and
 * validates its bounds. The two helpers open Home, run a search or a price filter, and return the
 * text shown afterwards.
 */
using System.Threading.Tasks;
using Xunit;

namespace RalneLio.Tests
{
    public class SearchTests : AppTest
    {
        /// <summary>
        /// Types the text into the Home search box and taps the search icon.
        /// </summary>
        string Search(string text)
        {
            OpenHome();
            return Do("type txtSearch " + text, "tap SearchIcon.png");
        }

        string FilterByPrice(string min, string max)
        {
            OpenHome();
            return Do("tap Filter.png", "type txtMinValue " + min, "type txtMaxValue " + max, "tap Submit");
        }

        [Fact]
        public async Task SearchShowsTheMatchingItemsAndAddsOneToTheCartForAGuest()
        {
            var shown = Search("burger");
            Assert.Contains("== SearchPage ==", shown);
            // "burger" matches both Classic Burger variances, one row each.
            Assert.Contains("list ProductsList1: 2 rows", shown);
            Assert.Contains("Classic Burger Regular", shown);
            Assert.Contains("Classic Burger Double", shown);
            // Retypes row 1's quantity from 01 to 1.5, which is refused.
            Assert.Contains("alert: Alert: Please Enter the Valid Quantity [OK]", Do("pick drpTable 1", "pick drpGuestno 2", "type ProductsList1 1 01 1.5", "tap ProductsList1 1 Add To Cart"));
            Assert.Contains("toast: Item Added to the Cart", Do("answer OK", "tap ProductsList1 2 plus.png", "tap ProductsList1 2 Add To Cart"));
            Assert.Contains("label: (1)", Do("wait 5"));
            var line = Assert.Single(await App.Database.GetItemsguestuserAsync(1));
            // The table and guest are stored as strings and the price as a decimal; one plus tap
            // gives quantity "2".
            Assert.Equal((103, 1005, "Double", 12.5m, "2", "1", "2"), (line.menuItemId, line.MenuvarianceId, line.varianceName, line.price, line.quantity, line.Tableno, line.guestuserId));
        }

        [Fact]
        public void SearchForNothingThatExistsShowsNoRecordsFound()
        {
            var shown = Search("zzz");
            Assert.Contains("alert: Alert: No Records Found [OK]", shown);
            // The list is still rendered when empty, with 0 rows.
            Assert.Contains("list ProductsList1: 0 rows", shown);
            Do("answer OK");
        }

        [Fact]
        public void SearchPageSearchesAgainOpensTheCartAndGoesBackHome()
        {
            Search("burger");
            // Searching again from SearchPage replaces the results, and the heading echoes the
            // term padded with spaces.
            Assert.Contains("label: Search Results for ' lemon '", Do("type txtSearch lemon", "tap SearchIcon.png"));
            Assert.Contains("Lemonade Glass", Do("show"));
            Assert.Contains("== Addtocart ==", Do("tap Addtocart.png"));
            // back leaves the cart page, and BackButton1.png then returns Home.
            Assert.Contains("== Home ==", Do("back", "tap BackButton1.png"));
        }

        [Fact]
        public void FilterByACategoryShowsThatCategorysItems()
        {
            OpenHome();
            // Ticking row 2 of Ctgry1, which is Mains, opens Filterproduct straight away.
            var shown = Do("tap Filter.png", "check checkbox1 2 Ctgry1");
            Assert.Contains("== Filterproduct ==", shown);
            Assert.Contains("label: Home / Mains", shown);
            Assert.Contains("list ProductsList1: 4 rows", shown);
            Assert.DoesNotContain("Lemonade", shown);
        }

        [Fact]
        public void FilterByAPriceRangeShowsTheVariancesWithinItsBounds()
        {
            var shown = FilterByPrice("5", "10");
            Assert.Contains("label: Home / $5 - $10", shown);
            // Three variances fall between 5 and 10; Classic Burger Regular at 9.5 is inside,
            // while Double at 12.5 is left out.
            Assert.Contains("list ProductsList1: 3 rows", shown);
            Assert.Contains("Tomato Soup Bowl", shown);
            Assert.Contains("Classic Burger Regular", shown);
            Assert.Contains("Margherita Pizza Medium", shown);
        }

        [Fact]
        public void FilterRefusesAMissingBoundAndMinAboveMax()
        {
            // A minimum above the maximum keeps the Filter popup open and shows an error.
            var shown = FilterByPrice("9", "3");
            Assert.Contains("== Filter ==", shown);
            Assert.Contains("label lblError: please enter Max price greater than Min price", shown);
            // Typing nothing empties the field; splitting into lines makes the check match the
            // whole label line, not a prefix of the longer "greater than" message.
            Assert.Contains("label lblError: please enter Max price", Do("type txtMaxValue", "tap Submit").Split('\n'));
            Assert.Contains("label lblError: please enter Min price", Do("type txtMinValue", "tap Submit").Split('\n'));
        }

        [Fact]
        public void FilterCloseClosesThePopup()
        {
            OpenHome();
            Assert.Contains("== Filter ==", Do("tap Filter.png"));
            // The close icon dismisses the popup without filtering.
            Assert.Contains("== Home ==", Do("tap closeicon.png"));
        }
    }
}
