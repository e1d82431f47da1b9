/*
 * Describes one extra stored in SQLite, tied to a menu item, variance, customization, guest user,
 * waiter and table, with a short name and an optional price.
 */
namespace RalneLio.Model
{
    // saving a table details for item collection
    public class clExtras
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int extrasId { get; set; }
        public int menuItemId { get; set; }
        public int MenuvarianceId { get; set; }
        public string guestuserId { get; set; }
        public int WaiterId { get; set; }
        public string itemName { get; set; }
        public string  Tableno { get; set; }
        public int CustomizeId { get; set; }
        /// <summary>
        /// Nullable, so an extra can be stored with no price.
        /// </summary>
        public decimal? price { get; set; }
        public string shortName { get; set; }
    }
}
