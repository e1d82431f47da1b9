/*
 * Describes one item record stored through SQLite attributes. It carries the menu item, variance
 * and customization ids, the guest, member and waiter ids, and the price, discount, coupon and tax
 * values, with the table number as text.
 */
namespace RalneLio.Model
{
    // saving a item details for item collection
    public class ProductDetail
    {
        /// <summary>
        /// Because of AutoIncrement, SQLite assigns proId when the row is inserted.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int proId { get; set; }
        public int menuItemId { get; set; }
        public int MenuvarianceId { get; set; }
        /// <summary>
        /// The guest user is held as text here, while GuestId is a separate integer.
        /// </summary>
        public string guestuserId { get; set; }
        public int WaiterId { get; set; }
        public int MemberId { get; set; }
        public int GuestId { get; set; }
        public int CustomizeId { get; set; }
        public string itemName { get; set; }
        public string CustmizeName { get; set; }
        public string varianceName { get; set; }
        public decimal price { get; set; }
        public string imageUrl { get; set; }
        public string description { get; set; }
        public string splcmnts { get; set; }
        public decimal discount { get; set; }
        public int discountqty { get; set; }
        public string discounttype { get; set; }
        public int couponAmt { get; set; }
        public string couponType { get; set; }
        public decimal saleTax { get; set; }
        public decimal hospitaltytax { get; set; }
        public decimal OtherTax { get; set; }
        /// <summary>
        /// Quantity is stored as text, so any arithmetic on it must parse it first.
        /// </summary>
        public string quantity { get; set; }
        public int favId { get; set; }
        public string Tableno { get; set; }
        public int subCategoryId { get; set; }
    }
}
