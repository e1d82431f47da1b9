/*
 * Holds app-wide state as public static fields on a Xamarin.Forms Application subclass, so any
 * page can read or write them without passing values along. Every field is static, so all
 * instances and pages share one copy. Fields start at zero, false, an empty string or an empty
 * list. Nothing here resets them, so values last for the life of the process until some code
 * overwrites them.
 */
using System.Collections.Generic;

namespace RalneLio
{
    public class GlobalValue : Xamarin.Forms.Application
    {
        public static int UserId = 0;
        public static bool IsPopupclosed = false;
        public static int GuestMemberId = 0;
        public static int RestuarantId = 0;
        public static string strglobalbilltype = string.Empty;
        public static int Tablenumber = 0;
        public static int Tablestoatalseats = 0;
        public static int GuestCount = 0;
        public static string Mobilenumber = string.Empty;
        public static int GuestNum = 0;
        public static bool presented = false;
        public static string storeLocation = string.Empty;
        public static string startTime = string.Empty;
        public static string EndTime = string.Empty;
        public static string MemberName = string.Empty;
        public static int MemberId = 0;
        /// <summary>
        /// default(decimal) is zero, so this nullable starts at 0m and not null, and a HasValue
        /// check on it is true from the start.
        /// </summary>
        public static decimal? Subtotal = default(decimal);
        public static int NetPay = 0;
        /// <summary>
        /// The list is created once and shared, so adding to or clearing it changes the same
        /// collection every page reads.
        /// </summary>
        public static List<clientSalesOrderItems> lstclientsalesorderitems = new List<clientSalesOrderItems>();        public static string Addressline1 = string.Empty;
        public static string Addressline2 = string.Empty;
        public static string city = string.Empty;
        public static string state = string.Empty;
        public static string zip = string.Empty;
        public static string minimumvalue = string.Empty;
        public static string maxmimumvalue = string.Empty;
        public static string checkCategory = string.Empty;
        public static int ratingcnt = 0;
        public static int Starscnt = 0;
        public static int MenuVarinceId = 0;
        /// <summary>
        /// Like Subtotal, each of these nullable amounts starts at 0m, not null.
        /// </summary>
        public static decimal? NetAmount = default(decimal);
        public static decimal? OrderAmount = default(decimal);
        public static decimal? CoupnAmount = default(decimal);
        public static decimal? DeliveryCharges = default(decimal);
        public static decimal? taxpercent = default(decimal);
        public static decimal? tips = default(decimal);
        public static int cartcount = 0;
        public static int deliveryId = 0;
        public static string Offerfilter = string.Empty;
        public static string selecttime = string.Empty;
        /// <summary>
        /// These lists are created once at startup and are never replaced here, so callers must
        /// clear them explicitly to drop old entries.
        /// </summary>
        public static List<clTablenosBookedseats> lstTablenoseatnos = new List<clTablenosBookedseats>();
        public static List<clTablenoTableIds> lstTablenoTableIds = new List<clTablenoTableIds>();
        public static List<clTablenosGuestnos> lsttabenoGuestno = new List<clTablenosGuestnos>();
        public static List<MenuCustomwithprice> lstGlobalmenuCustomization = new List<MenuCustomwithprice>();
    }
}
