/*
 * Declares plain data types in the RalneLio namespace that only carry values through
 * auto-properties; no member validates, converts or computes anything, so every rule about content
 * is kept by the code that fills and reads them. The types nest through lists: ImgURLlst and
 * ProductDetails hold items, items/items1/items2 hold menuitems, menuitems and ImgURLlst hold
 * MenuCustom, TableDetails holds seatstatus, Orderdetails holds orderitem, and orderitem holds
 * splitem. No list property is initialized, so each starts null and must be assigned before
 * anything is added. Many prices, quantities and amounts are strings while others are decimal, so
 * moving data between these types needs explicit parsing or formatting.
 */
using System.Collections.Generic;

using System.Collections.Generic;

namespace RalneLio
{
    /// <summary>
    /// Has no fields, properties or methods, so an instance carries no state and creating one does
    /// nothing beyond allocation.
    /// </summary>
    public class CommonClass
    {
        #region Constructor

        /// <summary>
        /// The body is empty, so removing it would leave behavior unchanged, because C# supplies an
        /// equivalent public parameterless constructor when a class declares none.
        /// </summary>
        public CommonClass()
        {
        }

        #endregion 
    }

    #region Public Class

    #region category class

    /// <summary>
    /// Holds values as plain strings and ints; stHours, endHours and deliveryFee are strings, so no
    /// time format or numeric range is checked here and readers must parse them.
    /// </summary>
    public class category
    {
        #region Private variable
        #endregion

        #region Public Property
        public string categoryName { get; set; }
        /// <summary>
        /// The setter is internal, so only code in the same assembly can assign lblname; code
        /// outside it can read the value but not change it.
        /// </summary>
        public string lblname { get; internal set; }
        public string imageUrl { get; set; }
        public string image1 { get; set; }
        public string stHours { get; set; }
        public string endHours { get; set; }
        /// <summary>
        /// Like lblname, this setter is internal, so assignment is limited to the declaring
        /// assembly.
        /// </summary>
        public string lblmenuname { get; internal set; }
        public string deliveryFee { get; set; }
        public int tipsId { get; set; }
        public int tipsPercentage { get; set; }
        /// <summary>
        /// Internal setter as with the other label members; unlike tipsPercentage, which can be set
        /// from anywhere, tipsamnt can only be written inside this assembly.
        /// </summary>
        public int tipsamnt { get; internal set; }

        #endregion
    }

    #endregion

    #region ImgURL Class

    /// <summary>
    /// Wide carrier that mixes scalar fields with three nested lists (menuItem, Menuvariance,
    /// customization), all null until assigned; several pairs overlap in meaning by name, so check
    /// which one a caller actually fills.
    /// </summary>
    public class ImgURLlst
    {
        #region Private Variable

        #endregion

        #region Public Property

        //For Items Screen
        public int ItemId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Image1 { get; set; }
        public string profile { get; set; }
        /// <summary>
        /// Price and Priceamt are both strings with no link between them; setting one leaves the
        /// other untouched.
        /// </summary>
        public string Price { get; set; }
        public string StartTime { get; set; }
        /// <summary>
        /// EndTme is spelled this way in the declaration, so any binding or reflection that looks
        /// it up by name must use exactly this spelling.
        /// </summary>
        public string EndTme { get; set; }
        //For Product Screen
        public string Categoryname { get; set; }
        public string username { get; set; }
        public string deliverdate { get; set; }
        public int menuvarId { get; set; }
        public bool imgaddedproduct { get; set; }
        public string Priceamt { get; set; }
        public string star1 { get; set; }
        public string Subcategoryname { get; set; }
        /// <summary>
        /// Holds items objects, each of which can carry its own menuvariance list, giving a
        /// two-level nesting under one ImgURLlst.
        /// </summary>
        public List<items> menuItem { get; set; }
        public int subcategoryId { get; set; }
        public string Itemname { get; set; }
        /// <summary>
        /// TaxId is a decimal here, while orderitem declares its taxId as a string, so copying
        /// between them needs a conversion.
        /// </summary>
        public decimal TaxId { get; set; }
        public decimal Othertax { get; set; }
        public decimal Hospitaltax { get; set; }
        /// <summary>
        /// Menuvariance (a list) and MenuVariance (an int) differ only in letter case; C# treats
        /// them as two separate properties, so code must pick the right one by exact name.
        /// </summary>
        public List<menuitems> Menuvariance { get; set; }
        public int MenuVariance { get; set; }
        public decimal Saletax { get; set; }
        public int Discountquan { get; set; }
        public string Discounttype { get; set; }
        public decimal Discountamt { get; set; }
        /// <summary>
        /// Qauntity is an int here, whereas ProductDetails keeps Qty and quantity as strings.
        /// </summary>
        public int Qauntity { get; set; }
        public int MenuitemId { get; set; }
        public int RestId { get; set; }
        public string Menuvarincename { get; set; }
        public string ImageUrl { get; set; }

        /// <summary>
        /// Customisation is a string, customId an int and customization a list of MenuCustom; the
        /// three are independent and none is derived from another.
        /// </summary>
        public string Customisation { get; set; }
        public int customId { get; set; }
        public List<MenuCustom> customization { get; set; }

        public string Extrasdesc { get; set; }
        #endregion
    }

    #endregion

    #region Product Details class

    /// <summary>
    /// Flat carrier with one nested list (menuitem); it repeats meanings under several names and
    /// types, so a caller must know which of them the producer set.
    /// </summary>
    public class ProductDetails
    {
        #region Private variable

        #endregion

        #region Public Property
        public string itemName { get; set; }
        public string VarianceName { get; set; }
        public string CustomizeName { get; set; }
        public int CustId { get; set; }
        public string description { get; set; }
        public int menuItemId { get; set; }
        public string imageUrl { get; set; }
        public string SplCmnts { get; set; }
        public string price { get; set; }
        public string Priceamt { get; set; }
        /// <summary>
        /// price, Priceamt and prize are three separate strings; nothing here keeps them equal.
        /// </summary>
        public string prize { get; set; }
        public string Qty { get; set; }
        public string discount { get; set; }
        public string discounttype { get; set; }
        public string discountqty { get; set; } 
        /// <summary>
        /// couponAmt is a decimal while discount, discounttype and discountqty are strings, so
        /// arithmetic that combines them must parse the strings first.
        /// </summary>
        public decimal couponAmt { get; set; }
        public string couponType { get; set; }
        /// <summary>
        /// Qty and quantity are both strings and are not kept in sync.
        /// </summary>
        public string quantity { get; set; }
        public string categoryName { get; set; }
        public string deliveryDate { get; set; }
        public int menuVarianceId { get; set; }
        public int menuVariance { get; set; }
        public string name { get; set; }
        public string profileUrl { get; set; }
        public int rating { get; set; }
        public string ratedOn { get; set; }
        /// <summary>
        /// taxPercentage is an int, so a fractional rate cannot be stored here, while salestax,
        /// hospitalitytax and othertax are decimals.
        /// </summary>
        public int taxPercentage { get; set; }
        public decimal salestax { get; set; }
        public decimal hospitalitytax { get; set; }
        public decimal othertax { get; set; }
        public string subCategoryName { get; set; }
        public int subCategoryId { get; set; }
        public int guestuserId { get; set; }

        public string guestUID { get; set; }

        /// <summary>
        /// Null until assigned, like every list in these types.
        /// </summary>
        public List<items> menuitem { get; set; }

        public string Tableno { get; set; }
        public bool isExtras { get; set; }

        /// <summary>
        /// discountQuan is an int, separate from the string discountqty above; the two names differ
        /// only in letter case and are distinct properties.
        /// </summary>
        public int discountQuan { get; set; }

        #endregion
    }

    /// <summary>
    /// Carrier for menu and table values; the two bools start as false on a new instance and the
    /// ints start at 0.
    /// </summary>
    public class menupage
    {

        public string lblmenuname { get; set; }

        public string categoryName { get; set; }

        public string appImageUrl { get; set; }
        public int categoryId { get; set; }

        public int lblcategotyid { get; set; }

        public string image1 { get; set; }

        public string holiday { get; set; }
        /// <summary>
        /// holiday and Vholiday are unrelated strings; neither is computed from the other.
        /// </summary>
        public string Vholiday { get; set; }

        /// <summary>
        /// tablenum is a string here while TableDetails.tableNo is an int, so moving a table number
        /// between them needs parsing or formatting.
        /// </summary>
        public string tablenum { get; set; }
        public int SeatCount { get; set; }
        public string table01 { get; set; }

        public bool imgaddedproduct { get; set; }

        public bool imgremovedproduct { get; set; }

        public int bookedTableId { get; set; }

        public int tableId { get; set; }

        public string backroundcolor { get; set; }
    }

    /// <summary>
    /// items, items2 and items1 declare the same members and differ only in the type of
    /// discountAmt: decimal here, nullable decimal in items2, string in items1.
    /// </summary>
    public class items
    {
        public decimal taxId { get; set; }
        public decimal othertax { get; set; }
        public decimal hospitalitytax { get; set; }
        public decimal salestax { get; set; }
        public string itemName { get; set; }
        public int discountQuan { get; set; }
        public string discountType { get; set; }
        /// <summary>
        /// A non-nullable decimal that defaults to 0; an unset discount and a discount of 0 cannot
        /// be told apart here.
        /// </summary>
        public decimal discountAmt { get; set; }
        public int quan { get; set; }
        public List<menuitems> menuvariance { get; set; }
        public int menuItemId { get; set; }
        public int restaurantId { get; set; }
    }

    /// <summary>
    /// Same shape as items except that discountAmt is nullable.
    /// </summary>
    public class items2
    {
        public decimal taxId { get; set; }
        public decimal othertax { get; set; }
        public decimal hospitalitytax { get; set; }
        public decimal salestax { get; set; }
        public string itemName { get; set; }
        public int discountQuan { get; set; }
        public string discountType { get; set; }
        /// <summary>
        /// Assigning this to items.discountAmt needs a default for null, for example discountAmt ??
        /// 0m, which turns null into 0 and keeps 2.50 as 2.50.
        /// </summary>
        public decimal? discountAmt { get; set; }
        public int quan { get; set; }
        public List<menuitems> menuvariance { get; set; }
        public int menuItemId { get; set; }
        public int restaurantId { get; set; }
    }
    
    /// <summary>
    /// Same shape as items except that discountAmt is a string.
    /// </summary>
    public class items1
    {
        public decimal taxId { get; set; }
        public decimal othertax { get; set; }
        public decimal hospitalitytax { get; set; }
        public decimal salestax { get; set; }
        public string itemName { get; set; }
        public int discountQuan { get; set; }
        public string discountType { get; set; }
        /// <summary>
        /// Turning this into a decimal needs a parse; for example "2.50" parses to 2.50, while null
        /// or "" fail with decimal.Parse, and decimal.TryParse returns false and leaves 0.
        /// </summary>
        public string discountAmt { get; set; }
        public int quan { get; set; }
        public List<menuitems> menuvariance { get; set; }
        public int menuItemId { get; set; }
        public int restaurantId { get; set; }
    }

    /// <summary>
    /// One variance entry with its own optional list of customizations, forming the lower level
    /// under items and ImgURLlst.
    /// </summary>
    public class menuitems
    {
        /// <summary>
        /// Non-nullable, so a new instance has a price of 0 rather than no price.
        /// </summary>
        public decimal price { get; set; }
        public string menuvarianceName { get; set; }
        public string imageUrl { get; set; }
        public int menuVariance { get; set; }
        public string description { get; set; }

        /// <summary>
        /// Null until assigned; code that iterates it must check or initialize it first.
        /// </summary>
        public List<MenuCustom> customization { get; set; }
    }

    /// <summary>
    /// Single customization option; its price is nullable, so null (no price given) stays distinct
    /// from 0.
    /// </summary>
    public class MenuCustom
    {
        public int menuCustomizationId { get; set; }
        public int menuvVarianceId { get; set; }
        public string customization { get; set; }
        /// <summary>
        /// Adding to a non-nullable total needs a default, for example price ?? 0m, which turns
        /// null into 0 and keeps 1.25 as 1.25.
        /// </summary>
        public decimal? price { get; set; }
    }

    /// <summary>
    /// Same members as MenuCustom plus menuItemId and Itemname, so one instance can be matched to
    /// an item without the surrounding list.
    /// </summary>
    public class MenuCustomwithprice
    {
    
        public int menuCustomizationId { get; set; }
        public int menuItemId { get; set; }
        public int menuvVarianceId { get; set; }
        public string customization { get; set; }
        public decimal? price { get; set; }
        public string Itemname { get; set; }

    }

    /// <summary>
    /// Table entry whose bookedseat1 list holds per-seat seatstatus records and is null until
    /// assigned.
    /// </summary>
    public class TableDetails
    {
        public int tableNo { get; set; }
        public int noofSeat { get; set; }
        public List<seatstatus> bookedseat1 { get; set; }
        public bool imgaddedproduct { get; set; }
        public bool imgremovedproduct { get; set; }
        public int tableId { get; set; }
    }

    /// <summary>
    /// All identifiers are ints and status is free text; no value set for status is enforced here.
    /// </summary>
    public class clTable
    {
        public int userId { get; set; }
        public int tableId { get; set; }
        public int restaruntId { get; set; }
        public int bookedTableId { get; set; }
        public string status { get; set; }
    }
    /// <summary>
    /// tableNo is a string here although TableDetails and clTablenosBookedseats use an int.
    /// </summary>
    public class clTablebilltypeprepare
    {
        public string tableNo { get; set; }

        public int gustCount { get; set; }

        public int prepareorderid { get; set; }
        public string billtype { get; set; }
        
    }

    /// <summary>
    /// Active is a string, not a bool, so a caller has to compare text to decide whether a seat is
    /// active.
    /// </summary>
    public class seatstatus
    {
        public int bookedTableId { get; set; }
        public int bookedseat { get; set; }
        public int waiterid { get; set; }
        public string status { get; set; }
        public string Active { get; set; }
    }

    /// <summary>
    /// prize is a decimal and gusitid a string; orderitem holds a list of these.
    /// </summary>
    public class splitem
    {
        public string customize { get; set; }
        public decimal prize { get; set; }
        public string gusitid { get; set; }
    }

    /// <summary>
    /// Nearly every value, including amounts and ids, is a string; only the three tax fields are
    /// decimals and isvisible is a bool.
    /// </summary>
    public class Orderdetails
    {
        public string rest { get; set; }
        public string orderId { get; set; }
        public string order { get; set; }
        public string orderDate { get; set; }
        public string itemName { get; set; }
        /// <summary>
        /// A string here, while orderitem.iTEMprice is a decimal, so moving a price between them
        /// needs parsing.
        /// </summary>
        public string iTEMprice { get; set; }
        public string type { get; set; }
        public string resturantName { get; set; }
        public string name { get; set; }
        public string emailId { get; set; }
        public string qty { get; set; }
        public string taxAmt { get; set; }
        public string disAmt { get; set; }
        public string tipsAmt { get; set; }
        public string amountPaid { get; set; }
        public string deliveryAmt { get; set; }
        public string couponPer { get; set; }
        public string couponAmt { get; set; }
        public string imageUrl { get; set; }
        public string menuVarianceId { get; set; }
        public string menuitemid { get; set; }
        public string description { get; set; }
        public string TableNo { get; set; }
        public string GustId { get; set; }
        public decimal salestax { get; set; }
        public decimal hospitalitytax { get; set; }
        public decimal othertax { get; set; }
        public string billtype { get; set; }
        /// <summary>
        /// Null until assigned; each orderitem in it may carry its own splitem list.
        /// </summary>
        public List<orderitem> orderitem { get; set; }
        public bool isvisible { get; set; }
        public string SplCmnts1 { get; set; }
    }

    /// <summary>
    /// Line of an order; iTEMprice and salestax are decimals while qty, couponAmt and discountQuan
    /// are strings.
    /// </summary>
    public class orderitem
    {
        public string itemName { get; set; }
        public decimal hospitalitytax { get; set; }
        public decimal othertax { get; set; }
        public string taxId { get; set; }
        public string qty { get; set; }
        public string couponAmt { get; set; }
        public string couponType { get; set; }
        public string discountQuan { get; set; }
        public string gustId { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Nested list of splitem, null until assigned.
        /// </summary>
        public List<splitem> splitem { get; set; }
        public string imageUrl { get; set; }

        public decimal iTEMprice { get; set; }
        public decimal salestax { get; set; }


    }


    /// <summary>
    /// Flat order row with string values and three decimal tax fields; splItem is a single string
    /// here, not a list like orderitem.splitem.
    /// </summary>
    public class Orderlist
    {
        public string orderId { get; set; }

        public string order { get; set; }

        public string MenuId { get; set; }

        public string RestrntName { get; set; }

        public string OrderNo { get; set; }

        public string Orderdate { get; set; }

        public string Itemname { get; set; }

        public string Itemprice { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string GustId { get; set; }

        public string Qty { get; set; }

        public string TaxAmt { get; set; }

        public string DiscAmt { get; set; }

        public string TipsAmt { get; set; }

        public string DeliveryAmt { get; set; }

        public string CouponPer { get; set; }

        public string AmountPaid { get; set; }

        public string Image1 { get; set; }
        /// <summary>
        /// lblPrice is a separate string with no link to Itemprice or AmountPaid.
        /// </summary>
        public string lblPrice { get; set; }

        public string TableNo { get; set; }


        public decimal salestax { get; set; }

        public decimal hospitalitytax { get; set; }

        public decimal othertax { get; set; }
        public string billtype { get; set; }

        /// <summary>
        /// Both Image1 and imageUrl exist as independent strings.
        /// </summary>
        public string imageUrl { get; set; }

        public string splItem { get; set; }
        public bool isvisible { get; set; }

        public string SplCmnts1 { get; set; }
    }

    /// <summary>
    /// Two strings only; guestnum is text, so numeric order or math needs parsing.
    /// </summary>
    public class GuestOrderlist
    { 
        public string orderitemname { get; set; }

        public string guestnum { get; set; }
    } 

    /// <summary>
    /// Close to Orderlist but with numbered names (Itemname1, price1, Qty1, Tax1), no order or
    /// imageUrl member, and an added decimal exras.
    /// </summary>
    public class Orderlist1
    {
        public string orderId { get; set; }

       

        public string MenuId { get; set; }

        public string RestrntName { get; set; }

        public string OrderNo { get; set; }

        public string Orderdate { get; set; }

        public string Itemname1 { get; set; }
        
        public string price1 { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string GustId { get; set; }

        public string Qty1 { get; set; }

        public string Tax1 { get; set; }

        public string DiscAmt { get; set; }

        public string TipsAmt { get; set; }

        public string DeliveryAmt { get; set; }

        public string CouponPer { get; set; }

        public string AmountPaid { get; set; }

        public string Image1 { get; set; }
        public string lblPrice { get; set; }

        public string TableNo { get; set; }


        public decimal salestax { get; set; }

        public decimal hospitalitytax { get; set; }

        public decimal othertax { get; set; }
        public string billtype { get; set; }

        public string splItem { get; set; }
        public bool isvisible { get; set; }

        public string SplCmnts1 { get; set; }
        /// <summary>
        /// A decimal, unlike the string amount fields around it, so it can be summed directly.
        /// </summary>
        public decimal exras { get; set; }

    }

    /// <summary>
    /// Order row without the tax decimals, TableNo, billtype or isvisible of Orderlist; only the
    /// item name, price and quantity names carry the suffix 2.
    /// </summary>
    public class Orderlist2
    {
        public string orderId { get; set; }



        public string MenuId { get; set; }

        public string RestrntName { get; set; }

        public string OrderNo { get; set; }

        public string Orderdate { get; set; }

        public string Itemname2 { get; set; }

        public string price2 { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string GustId { get; set; }

        public string Qty2 { get; set; }

        public string TaxAmt { get; set; }

        public string DiscAmt { get; set; }

        public string TipsAmt { get; set; }

        public string DeliveryAmt { get; set; }

        public string CouponPer { get; set; }

        public string AmountPaid { get; set; }

        public string Image1 { get; set; }
        public string lblPrice { get; set; }
    }

    

    /// <summary>
    /// Same members as Orderlist2, with the suffix 3 on item name, price and quantity.
    /// </summary>
    public class Orderlist3
    {
        public string orderId { get; set; }



        public string MenuId { get; set; }

        public string RestrntName { get; set; }

        public string OrderNo { get; set; }

        public string Orderdate { get; set; }

        public string Itemname3 { get; set; }

        public string price3 { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string GustId { get; set; }

        public string Qty3 { get; set; }

        public string TaxAmt { get; set; }

        public string DiscAmt { get; set; }

        public string TipsAmt { get; set; }

        public string DeliveryAmt { get; set; }

        public string CouponPer { get; set; }

        public string AmountPaid { get; set; }

        public string Image1 { get; set; }
        public string lblPrice { get; set; }
    }

    /// <summary>
    /// Same members as Orderlist2, with the suffix 4 on item name, price and quantity.
    /// </summary>
    public class Orderlist4
    {
        public string orderId { get; set; }



        public string MenuId { get; set; }

        public string RestrntName { get; set; }

        public string OrderNo { get; set; }

        public string Orderdate { get; set; }

        public string Itemname4 { get; set; }

        public string price4 { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string GustId { get; set; }

        public string Qty4 { get; set; }

        public string TaxAmt { get; set; }

        public string DiscAmt { get; set; }

        public string TipsAmt { get; set; }

        public string DeliveryAmt { get; set; }

        public string CouponPer { get; set; }

        public string AmountPaid { get; set; }

        public string Image1 { get; set; }

        public string lblPrice { get; set; }
    }

    /// <summary>
    /// Same members as Orderlist2, with the suffix 5 on item name, price and quantity.
    /// </summary>
    public class Orderlist5
    {
        public string orderId { get; set; }



        public string MenuId { get; set; }

        public string RestrntName { get; set; }

        public string OrderNo { get; set; }

        public string Orderdate { get; set; }

        public string Itemname5 { get; set; }

        public string price5 { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string GustId { get; set; }

        public string Qty5 { get; set; }

        public string TaxAmt { get; set; }

        public string DiscAmt { get; set; }

        public string TipsAmt { get; set; }

        public string DeliveryAmt { get; set; }

        public string CouponPer { get; set; }

        public string AmountPaid { get; set; }

        public string Image1 { get; set; }

        public string lblPrice { get; set; }
    }

    /// <summary>
    /// Same members as Orderlist2, with the suffix 6 on item name, price and quantity.
    /// </summary>
    public class Orderlist6
    {
        public string orderId { get; set; }



        public string MenuId { get; set; }

        public string RestrntName { get; set; }

        public string OrderNo { get; set; }

        public string Orderdate { get; set; }

        public string Itemname6 { get; set; }

        public string price6 { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string GustId { get; set; }

        public string Qty6 { get; set; }

        public string TaxAmt { get; set; }

        public string DiscAmt { get; set; }

        public string TipsAmt { get; set; }

        public string DeliveryAmt { get; set; }

        public string CouponPer { get; set; }

        public string AmountPaid { get; set; }

        public string Image1 { get; set; }

        public string lblPrice { get; set; }
    }

    /// <summary>
    /// Same members as Orderlist2, with the suffix 7 on item name, price and quantity.
    /// </summary>
    public class Orderlist7
    {
        public string orderId { get; set; }



        public string MenuId { get; set; }

        public string RestrntName { get; set; }

        public string OrderNo { get; set; }

        public string Orderdate { get; set; }

        public string Itemname7 { get; set; }

        public string price7 { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string GustId { get; set; }

        public string Qty7 { get; set; }

        public string TaxAmt { get; set; }

        public string DiscAmt { get; set; }

        public string TipsAmt { get; set; }

        public string DeliveryAmt { get; set; }

        public string CouponPer { get; set; }

        public string AmountPaid { get; set; }

        public string Image1 { get; set; }

        public string lblPrice { get; set; }
    }

    /// <summary>
    /// Same members as Orderlist2, with the suffix 8 on item name, price and quantity.
    /// </summary>
    public class Orderlist8
    {
        public string orderId { get; set; }



        public string MenuId { get; set; }

        public string RestrntName { get; set; }

        public string OrderNo { get; set; }

        public string Orderdate { get; set; }

        public string Itemname8 { get; set; }

        public string price8 { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string GustId { get; set; }

        public string Qty8 { get; set; }

        public string TaxAmt { get; set; }

        public string DiscAmt { get; set; }

        public string TipsAmt { get; set; }

        public string DeliveryAmt { get; set; }

        public string CouponPer { get; set; }

        public string AmountPaid { get; set; }

        public string Image1 { get; set; }

        public string lblPrice { get; set; }
    }


    /// <summary>
    /// Sales line whose Price is a decimal while Discount, Tax and CopounAmount are strings;
    /// Discountpercentage is a separate decimal.
    /// </summary>
    public class clientSalesOrderItems
    {
        public string itemName { get; set; }
        public string CustomizeName { get; set; }
        public int CustId { get; set; }

        public string VarianceName { get; set; }

        public string description { get; set; }

        public decimal Price { get; set; }

        public string Qty { get; set; }

        /// <summary>
        /// long here, while the other types use int for menuItemId; int converts to long
        /// implicitly, but long to int needs a cast, and in an unchecked context 2147483648 becomes
        /// -2147483648.
        /// </summary>
        public long menuItemId { get; set; }

        /// <summary>
        /// Also long, so the same cast rule applies when copying into an int menuVarianceId.
        /// </summary>
        public long MenuVarianceId { get; set; }

        public string ImageURL { get; set; }

        public string Discount { get; set; }

        public string Discounttype { get; set; }
        public decimal Discountpercentage { get; set; }

        public string Tax { get; set; }

        public string CopounAmount { get; set; }

        public string SplCmnts { get; set; }

        public string guestUID { get; set; }

        public int guestuserId { get; set; }

        public string tableno { get; set; }

        public decimal salestax { get; set; }

        public decimal hospitalitytax { get; set; }

        public decimal othertax { get; set; }

        public int subCategoryId { get; set; }

        /// <summary>
        /// Defaults to false on a new instance, matching ProductDetails.isExtras, which is also a
        /// bool.
        /// </summary>
        public bool isExtras { get; set; }
    }

    /// <summary>
    /// Pairs an int table number with an int count of booked seats.
    /// </summary>
    public class clTablenosBookedseats
    {
        public int tableno { get; set; }

        public int bookedseats { get; set; }
    }

    /// <summary>
    /// Pairs an int table number with its int table id.
    /// </summary>
    public class clTablenoTableIds
    {
        public int tableno { get; set; }

        public int tableid { get; set; }
    }

    /// <summary>
    /// Same pairing idea as the two types above but both values are strings, so comparing with
    /// their int tableno needs conversion.
    /// </summary>
    public class clTablenosGuestnos
    {
        public string tableno { get; set; }

        public string Guestnos { get; set; }
    }

    #endregion

    #endregion
}
