/*
 * Exercises the Home, MenuPage and Multiproduct screens against seeded menu data: category and
 * product lists, the table and guest pickers, the quantity steppers, Add To Cart and the Extras
 * popup. Each test drives the UI with Do scripts and checks the rendered text. Entered state
 * carries over from one Do call to the next. Where a cart change is expected, the test reads the
 * stored rows back from App.Database for table 1 to confirm what was saved for each guest.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace RalneLio.Tests
{
    public class MenuTests : AppTest
    {
        [Fact]
        public void HomeListsTheSeededCategoriesAndItems()
        {
            var shown = OpenHome();
            Assert.Contains("== Home ==", shown);
            Assert.Contains("label: Welcome John Waiter", shown);
            Assert.Contains("label Location: Main Street", shown);
            // Rendered list rows are numbered from 1, and the cells within a row are joined by " |
            // ".
            Assert.Contains("list CategoriesList: 3 rows\n  1. image: starters.png | label lblmenuname: Starters\n  2. image: mains.png | label lblmenuname: Mains\n  3. image: drinks.png | label lblmenuname: Drinks", shown);
            Assert.Contains("list ProductsList1: 9 rows", shown);
            Assert.Contains("label: $12.50 | label: Classic Burger Double  | label: Two beef patties | image: Timeicon.jpg | label: Hours 00:00 - 23:59", shown);
            // Splitting on the ProductsList2 header keeps only the text before that list, so this
            // checks that the row appears in ProductsList1.
            Assert.Contains("label: Garlic Bread Regular  | label: Toasted bread with garlic butter", shown.Split("list ProductsList2")[0]);
            Assert.Contains("list ProductsList2: 15 rows", shown);
            Assert.Contains("label: Garlic Bread Regular Cheese", shown);
            // Until a table is picked, the picker shows its placeholder; [1] is the list of tables
            // it offers.
            Assert.Contains("picker drpTable: (Select Table) of [1]", shown);
        }

        [Fact]
        public async Task AddingForTwoGuestsOneWithAnExtraStoresTheRowsAndCountsThem()
        {
            OpenHome();
            // Opens the Extras popup on product row 1 for guest 1 and selects its first extra; Add
            // stores it, as the Updated toast shows.
            Do("pick drpTable 1", "pick drpGuestno 1", "tap ProductsList1 1 Extras", "select ListView1 1");
            Assert.Contains("toast: Updated", Do("tap Add"));
            Do("tap ProductsList1 1 plus.png");
            Assert.Contains("toast: Item Added to the Cart", Do("tap ProductsList1 1 Add To Cart"));
            // Row 4 is added without touching its quantity, so it is stored as the default text
            // "01", while row 1 is stored as "2" after one plus tap.
            Assert.Contains("toast: Item Added to the Cart", Do("pick drpGuestno 2", "tap ProductsList1 4 Add To Cart"));
            // After wait 5 the cart badge reads (2), one for each stored row.
            Assert.Contains("label: (2)", Do("wait 5"));

            // Ordering by guest id keeps the comparison from depending on the order the store
            // returns rows.
            var rows = (await App.Database.GetItemsguestuserAsync(1)).OrderBy(r => r.guestuserId).ToList();
            Assert.Equal(new[] { "1|1|Garlic Bread|Regular|4.5|2", "1|2|Classic Burger|Regular|9.5|01" },
                rows.Select(r => $"{r.Tableno}|{r.guestuserId}|{r.itemName}|{r.varianceName}|{r.price}|{r.quantity}"));
            // Only the Cheese picked for guest 1 on menu item 101, variance 1001, is stored,
            // priced 1.
            var extra = Assert.Single(await App.Database.GetItemsextras(1));
            Assert.Equal("1|1|101|1001|Cheese|1", $"{extra.Tableno}|{extra.guestuserId}|{extra.menuItemId}|{extra.MenuvarianceId}|{extra.shortName}|{extra.price}");
        }

        [Fact]
        public async Task AddingWithoutTableGuestOrQuantityShowsItsMessage()
        {
            OpenHome();
            Assert.Contains("toast: Please Select the Table", Do("tap ProductsList1 1 Add To Cart"));
            Assert.Contains("toast: Please Select the Guest", Do("pick drpTable 1", "tap ProductsList1 1 Add To Cart"));
            Assert.Contains("toast: Please Select the Guest", Do("tap ProductsList1 1 Extras"));
            // The entry is addressed by its current text, so "01" is retyped as "0" here and "0"
            // as "1.5" below; the checks run table first, then guest, then quantity.
            Assert.Contains("alert: Alert: Please Enter the Valid Quantity [OK]", Do("pick drpGuestno 1", "type 01 0", "tap ProductsList1 1 Add To Cart"));
            // The alert is dismissed with OK before the next step.
            Do("answer OK");
            Assert.Contains("alert: Alert: Please Enter the Valid Quantity [OK]", Do("type 0 1.5", "tap ProductsList1 1 Add To Cart"));
            Do("answer OK");
            // Neither a zero nor a fractional quantity leads to a stored row.
            Assert.Empty(await App.Database.GetItemsguestuserAsync(1));
        }

        [Fact]
        public async Task MenuPageCategoryOpensMultiproductWithItsItemsAndAddsThere()
        {
            OpenHome();
            // BackButton1.png on the side menu leads to MenuPage and its category list.
            var shown = Do("tap SideMenu.png", "tap BackButton1.png");
            Assert.Contains("== MenuPage ==", shown);
            Assert.Contains("list Ctgry: 3 rows", shown);
            shown = Do("tap Mains");
            Assert.Contains("== Multiproduct ==", shown);
            Assert.Contains("label: Home / Mains", shown);
            // Only the four Mains variance rows are listed, so no starter such as Garlic Bread
            // appears.
            Assert.Contains("list ProductsList1: 4 rows", shown);
            Assert.Contains("Classic Burger Regular", shown);
            Assert.Contains("Margherita Pizza Large", shown);
            Assert.DoesNotContain("Garlic Bread", shown);
            Assert.Contains("toast: Item Added to the Cart", Do("pick drpTable 1", "pick drpGuestno 2", "tap ProductsList1 2 Add To Cart"));
            Assert.Contains("label: (1)", Do("wait 5"));
            var row = Assert.Single(await App.Database.GetItemsguestuserAsync(1));
            // Row 2 of the Mains list is the Double burger, stored at its variance price of 12.5.
            Assert.Equal("1|2|Classic Burger|Double|12.5", $"{row.Tableno}|{row.guestuserId}|{row.itemName}|{row.varianceName}|{row.price}");
        }

        [Fact]
        public void GuestPickerFollowsTheTableAndQuantityStaysAtLeastOne()
        {
            // With "3" passed to OpenHome, picking table 1 fills the guest picker with guests 1 to
            // 3.
            OpenHome("3");
            Assert.Contains("picker drpGuestno: (Select Guest no) of [1, 2, 3]", Do("pick drpTable 1"));
            // Takes the first ProductsList1 row, cuts it after its " | entry: " cell and keeps the
            // text up to the next space, which is that row's quantity; for example, "… | entry: 01
            // …" yields "01".
            string Qty(string shown) => shown.Split("list ProductsList1")[1].Split(" | entry: ")[1].Split(' ')[0];
            // Minus at the default 01 leaves the value unchanged, since the quantity floor is one.
            Assert.Equal("01", Qty(Do("tap ProductsList1 1 minus.png")));
            // Two plus taps from 01 give 2 and then 3.
            Assert.Equal("3", Qty(Do("tap ProductsList1 1 plus.png", "tap ProductsList1 1 plus.png")));
            Assert.Equal("2", Qty(Do("tap ProductsList1 1 minus.png")));
            // A zero, fractional or non-numeric quantity is reset to 1 by either button rather
            // than stepped.
            Assert.Equal("1", Qty(Do("type 2 0", "tap ProductsList1 1 plus.png")));
            Assert.Equal("1", Qty(Do("type 1 1.5", "tap ProductsList1 1 minus.png")));
            Assert.Equal("1", Qty(Do("type 1 abc", "tap ProductsList1 1 plus.png")));
        }

        [Fact]
        public async Task ExtrasShowWhatTheStoreHoldsForTheGuestAndUntickedOnesAreRemoved()
        {
            OpenHome();
            var shown = Do("pick drpTable 1", "pick drpGuestno 1");
            // The Margherita Pizza Medium row has no Extras cell for this guest.
            Assert.DoesNotContain("Extras", shown.Split("list ProductsList2")[0].Split('\n').Single(l => l.Contains("Margherita Pizza Medium")));
            Assert.Contains("list ListView1: 1 rows\n  1. label: Olives", Do("tap ProductsList1 7 Extras"));
            shown = Do("tap closeicon.png", "tap ProductsList1 4 Extras");
            // Each extra is listed with its short name and its price to two decimals.
            Assert.Contains("list ListView1: 2 rows\n  1. label: Bacon | label: 1.50\n  2. label: Extra Cheese | label: 1.00\n", shown);
            Do("select ListView1 2", "tap Add");
            shown = Do("tap ProductsList1 4 Extras");
            // Once stored, the extra is marked with its guest and a select icon, and the popup's
            // button changes from Add to Update.
            Assert.Contains("2. label: Extra Cheese (Guest 1) | label: 1.00 | image: selecticon.png", shown);
            Assert.Contains("button btnupdate: Update", shown);
            Do("tap closeicon.png");
            // Guest 2 sees the same extra unmarked, because the stored extra belongs to guest 1
            // only.
            Assert.Contains("2. label: Extra Cheese | label: 1.00\n", Do("pick drpGuestno 2", "tap ProductsList1 4 Extras"));
            Do("tap closeicon.png", "pick drpGuestno 1", "tap ProductsList1 4 Extras", "select ListView1 2");
            // Unticking the stored extra and tapping Update deletes it from the store.
            Assert.Contains("toast: Updated", Do("tap Update"));
            Assert.Empty(await App.Database.GetItemsextras(1));
            Do("tap ProductsList1 4 Extras", "select ListView1 1", "tap Add");
            // Bacon added on row 4 does not show as selected on row 5.
            Assert.Contains("1. label: Bacon | label: 1.50\n", Do("tap ProductsList1 5 Extras"));
        }
    }
}
