// Stand-in for the RalneLio restaurant backend (not served here): the data it keeps (seed + state the calls change).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RalneLio.Server
{
    public class Restaurant
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string StHours { get; set; }
        public string EndHours { get; set; }
        public List<int> Tips { get; set; } = new List<int>();
        public Dictionary<string, string> Coupons { get; set; } = new Dictionary<string, string>();
    }

    public class Waiter
    {
        public int UserId { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string UserName { get; set; }
        public string Mobile { get; set; }
        public int RestaurantId { get; set; }
        public string Name { get; set; }
    }

    public class Table { public int TableId { get; set; } public int RestaurantId { get; set; } public int TableNo { get; set; } public int NoofSeat { get; set; } }
    public class Category { public int CategoryId { get; set; } public int RestaurantId { get; set; } public string CategoryName { get; set; } public string AppImageUrl { get; set; } }
    public class SubCategory { public int SubCategoryId { get; set; } public int CategoryId { get; set; } public string SubCategoryName { get; set; } }
    public class Extra { public int Id { get; set; } public string Name { get; set; } public decimal Price { get; set; } }

    public class Variance
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public string ImageUrl { get; set; }
        public string Description { get; set; }
        public List<Extra> Extras { get; set; } = new List<Extra>();
    }

    public class MenuItem
    {
        public int MenuItemId { get; set; }
        public int RestaurantId { get; set; }
        public int SubCategoryId { get; set; }
        public string ItemName { get; set; }
        public int Quan { get; set; }
        public decimal DiscountAmt { get; set; }
        public string DiscountType { get; set; } = "";
        public int DiscountQuan { get; set; }
        public decimal Salestax { get; set; }
        public decimal Hospitalitytax { get; set; }
        public decimal Othertax { get; set; }
        public decimal TaxId { get; set; }
        public decimal CouponAmt { get; set; }
        public string CouponType { get; set; } = "";
        public List<Variance> Variances { get; set; } = new List<Variance>();
    }

    // State written by the calls.
    public class Booking { public int Id; public int TableId; public int WaiterId; public int Seats; }
    public class Session { public int Id; public int WaiterId; public string TableNo; public string Billtype; public int GustCount; }

    public class Order
    {
        public int OrderId, WaiterId, RestaurantId, GustCount;
        public string Rest, TableNo, Billtype, OrderDate, Type = "Pending", DisAmt = "0", TipsAmt = "0", SplCmnts1 = "";
        public List<Round> Rounds = new List<Round>();
    }

    public class Round { public string Letter, Date; public decimal Tax, Net; public List<PayoutItem> Items; }

    // Body of POST WaiterPayoutDelivery (also the stored order line; Price is stored without the extras).
    public class PayoutOrder
    {
        public int UserId { get; set; }
        public int RestaurantId { get; set; }
        public string TableNo { get; set; }
        public string Billtype { get; set; }
        public int GustCount { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Tax { get; set; }
        public decimal NetAmount { get; set; }
        public List<PayoutItem> Items { get; set; }
    }

    public class PayoutItem
    {
        public string ItemName { get; set; }
        public string VarianceName { get; set; }
        public long MenuItemId { get; set; }
        public long MenuVarianceId { get; set; }
        public decimal Price { get; set; }
        public string Qty { get; set; }
        public string SplCmnts { get; set; }
        public string GuestUID { get; set; }
        public string Tableno { get; set; }
        public decimal Salestax { get; set; }
        public decimal Hospitalitytax { get; set; }
        public decimal Othertax { get; set; }
        public string Discount { get; set; }
        public List<PayoutExtra> Extras { get; set; }
    }

    public class PayoutExtra { public string ShortName { get; set; } public decimal Price { get; set; } public string GuestuserId { get; set; } }

    // Reads a JSON string, number or bool into a string field.
    public class LooseString : JsonConverter<string>
    {
        public override string Read(ref Utf8JsonReader r, System.Type t, JsonSerializerOptions o) =>
            r.TokenType == JsonTokenType.String ? r.GetString()
            : r.TokenType == JsonTokenType.Null ? null
            : r.TokenType == JsonTokenType.Number ? System.Text.Encoding.UTF8.GetString(r.ValueSpan)
            : r.TokenType == JsonTokenType.True ? "true" : r.TokenType == JsonTokenType.False ? "false"
            : throw new JsonException("string expected");
        public override void Write(Utf8JsonWriter w, string v, JsonSerializerOptions o) => w.WriteStringValue(v);
    }

    public class Store
    {
        public List<Restaurant> Restaurants { get; set; } = new List<Restaurant>();
        public List<Waiter> Waiters { get; set; } = new List<Waiter>();
        public List<Table> Tables { get; set; } = new List<Table>();
        public List<Category> Categories { get; set; } = new List<Category>();
        public List<SubCategory> SubCategories { get; set; } = new List<SubCategory>();
        public List<MenuItem> Items { get; set; } = new List<MenuItem>();

        public List<Booking> Bookings = new List<Booking>();
        public List<Session> Sessions = new List<Session>();
        public List<Order> Orders = new List<Order>();
        public int NextBooking = 1, NextSession = 1, NextOrder = 1001;

        public static readonly JsonSerializerOptions ReadOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Converters = { new LooseString() }
        };

        public static Store Load(string path)
        {
            var s = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), ReadOptions);
            foreach (var i in s.Items)
            {
                i.Variances ??= new List<Variance>();
                foreach (var v in i.Variances) v.Extras ??= new List<Extra>();
            }
            return s;
        }

        public Restaurant Restaurant(int id) => Restaurants.FirstOrDefault(r => r.Id == id);
        public Waiter Waiter(int id) => Waiters.FirstOrDefault(w => w.UserId == id);
        public Variance Variance(long id) => Items.SelectMany(i => i.Variances).FirstOrDefault(v => v.Id == id);

        // "1, 3" -> ["1","3"]
        public static List<string> Nos(string s) =>
            (s ?? "").Split(',').Select(x => x.Trim()).Where(x => x != "").ToList();

        // "Guest 1 , 2" -> "1,2"
        public static string Guests(string s) => string.Join(",", Nos((s ?? "").Replace("Guest", "", System.StringComparison.OrdinalIgnoreCase)));

        public static bool SameTables(string a, string b) => Nos(a).OrderBy(x => x).SequenceEqual(Nos(b).OrderBy(x => x));
        public static bool Overlap(string a, string b) => Nos(a).Intersect(Nos(b)).Any();
    }
}
