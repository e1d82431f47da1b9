/*
 * Stores a waiter's order lines in a local SQLite file and reads them back. It uses two tables:
 * ProductDetail rows and clExtras rows. The constructor opens one async connection and makes sure
 * both tables exist before any other method uses that connection. Each query filters one table on
 * some mix of waiter id, table number, menu item id, variance id, guest id and short name. It
 * returns the library's Task without awaiting it, so callers await the list, the count or the
 * single row. Writes pass the object straight to the connection, which matches rows by primary
 * key.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalneLio.Model;
using SQLite;

namespace RalneLio.Data
{
    public class LocalStorage
    {
        /// <summary>
        /// Shared by every method. It is set once in the constructor and never replaced.
        /// </summary>
        private SQLiteAsyncConnection database;
        public LocalStorage(string dbPath)
        {
            database = new SQLiteAsyncConnection(dbPath);
            // Wait blocks the constructor until each table exists, so a query issued right after
            // construction does not hit a missing table.
            database.CreateTableAsync<ProductDetail>().Wait();
            database.CreateTableAsync<clExtras>().Wait();
        }

        /// <summary>
        /// Get Item by waiter id
        /// </summary>
        public Task<List<ProductDetail>> GetItemsguestuserAsync(long waiterId)
        {
            // Returns every ProductDetail row for this waiter, across all tables and guests. An
            // empty list means no match.
            return database.Table<ProductDetail>().Where(i => i.WaiterId == waiterId).ToListAsync();
        }
        /// <summary>
        /// Get Item by waiter id
        /// </summary>
        public Task<List<clExtras>> GetItemsextras(int waiterId)
        {
            return database.Table<clExtras>().Where(i => i.WaiterId == waiterId).ToListAsync();
        }
        /// <summary>
        /// Matches on all six fields and returns only the first hit, or null if there is none. With
        /// no ordering, which duplicate comes back is not fixed by the query.
        /// </summary>
        public Task<clExtras> isGetItemsextrasbywaiter(int menuItemId, int MenuvarianceId, string Tableno, string guestuserId,string shortname, int intWaiterid)
        {
            return database.Table<clExtras>().Where(i => i.menuItemId == menuItemId && i.MenuvarianceId == MenuvarianceId && i.Tableno == Tableno
            && i.guestuserId == guestuserId && i.shortName==shortname && i.WaiterId == intWaiterid).FirstOrDefaultAsync();
        }
        /// <summary>
        /// Same filter as the next-but-one list query without the short name, so extras with
        /// different short names are all returned.
        /// </summary>
        public Task<List<clExtras>> isGetItemsextrasbywaitergetordertolist(int menuItemId, int MenuvarianceId, string Tableno, string guestuserId, int intWaiterid)
        {
            return database.Table<clExtras>().Where(i => 
              i.menuItemId == menuItemId
            && i.MenuvarianceId == MenuvarianceId && i.Tableno == Tableno
            && i.guestuserId == guestuserId && i.WaiterId == intWaiterid).ToListAsync();
        }
        /// <summary>
        /// Same filter as GetItemsextrasdelAsync, but the waiter id is an int instead of a long.
        /// </summary>
        public Task<List<clExtras>> GetItemsextralisttableno(string Tableno,int intWaiterid)
        {
            return database.Table<clExtras>().Where(i => i.Tableno == Tableno && i.WaiterId == intWaiterid).ToListAsync();
        }
        /// <summary>
        /// Same six-field filter as isGetItemsextrasbywaiter, but it returns all matches instead of
        /// the first.
        /// </summary>
        public Task<List<clExtras>> isGetItemsextrasbywaitertolist(int menuItemId, int MenuvarianceId, string Tableno, string guestuserId, string shortname, int intWaiterid)
        {
            return database.Table<clExtras>().Where(i =>
              i.menuItemId == menuItemId
            && i.MenuvarianceId == MenuvarianceId && i.Tableno == Tableno
            && i.guestuserId == guestuserId && i.shortName == shortname && i.WaiterId == intWaiterid).ToListAsync();
        }

        /// <summary>
        /// Has no waiter filter, so matching extras from every waiter are returned.
        /// </summary>
        public Task<List<clExtras>> GetItemsextrasbywaiter(int menuItemId, int MenuvarianceId, string Tableno, string guestuserId)
        {
            return database.Table<clExtras>().Where(i => i.menuItemId == menuItemId 
            && i.MenuvarianceId == MenuvarianceId && i.Tableno == Tableno 
            && i.guestuserId == guestuserId).ToListAsync();
        }

        /// <summary>
        /// Get Item by waiter id
        /// </summary>
        public Task<List<ProductDetail>> GetItemsguestusertablenoAsync(long waiterId,string strTablno)
        {
            return database.Table<ProductDetail>().Where(i => i.WaiterId == waiterId && i.Tableno == strTablno).ToListAsync();
        }
        /// <summary>
        /// Get Item by waiter id
        /// </summary>
        public Task<List<clExtras>> GetItemsextrasdelAsync(long waiterId, string strTablno)
        {
            return database.Table<clExtras>().Where(i => i.WaiterId == waiterId && i.Tableno == strTablno).ToListAsync();
        }
        public Task<List<ProductDetail>> GetItemsGuestAsync(long guestId)
        {
            return database.Table<ProductDetail>().Where(i => i.GuestId == guestId).ToListAsync();
        }
        public Task<ProductDetail> GetItemsAsync(int id)
        {
            // Looks up by proId, which UpdateProductDetailsItemAsync treats as the row key. It
            // yields null when no row has that id.
            return database.Table<ProductDetail>()
                            .Where(i => i.proId == id)
                            .FirstOrDefaultAsync();
        }
        public Task<ProductDetail> GetItemsguestuserid(string tablno, int waterid, int menuitemeid)
        {
            return database.Table<ProductDetail>()
                            .Where(i => i.Tableno == tablno && i.menuItemId == menuitemeid && i.WaiterId == waterid )
                            .FirstOrDefaultAsync();
        }
        public Task<List<ProductDetail>> GetItemsguestuseridtolist(string tablno, int waterid, int menuitemeid)
        {
            return database.Table<ProductDetail>()
                            .Where(i => i.Tableno == tablno   && i.menuItemId == menuitemeid && i.WaiterId == waterid)
                            .ToListAsync();
        }
        /// <summary>
        /// Matches on menu item id alone, across all tables and waiters, and returns the first hit.
        /// </summary>
        public Task<ProductDetail> GetItemsprodctAsync(long id)
        {
            return database.Table<ProductDetail>()
                            .Where(i => i.menuItemId == id)
                            .FirstOrDefaultAsync();
        }
        public Task<ProductDetail> GetItemsprodctwithtableAsync(long id,string  strTablno)
        {
            return database.Table<ProductDetail>()
                            .Where(i => i.menuItemId == id && i.Tableno == strTablno)
                            .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Get entire products
        /// </summary>
        public Task<List<ProductDetail>> GetProductDetailsprimarykey()
        {
            return database.Table<ProductDetail>().ToListAsync();
        }
        /// <summary>
        /// Counts only ProductDetail rows; extras are not included.
        /// </summary>
        public Task<int> count()
        {
            return database.Table<ProductDetail>().CountAsync();
        }

        /// <summary>
        /// Save Items
        /// </summary>
        public Task<int> SaveProductDetailsItemAsync(ProductDetail detail)
        {
            return database.InsertAsync(detail);
        }

        public Task<int> UpdateProductDetailsItemAsync(ProductDetail detail)
        {
            // A proId of zero marks a detail not yet stored. For example, proId 5 updates row 5,
            // while proId 0 is inserted as a new row. An update for a nonzero id with no matching
            // row changes nothing and inserts nothing.
            if (detail.proId != 0)
            {
                return database.UpdateAsync(detail);
            }
            else
            {
                return database.InsertAsync(detail);
            }

        }
        public Task<int> DeleteProduct(ProductDetail detail)
        {
            // Deletes the row whose primary key equals this object's key. The other field values
            // are not compared.
            return database.DeleteAsync(detail);
        }
        public Task<int> DeleteExtrs(clExtras extra)
        {
            return database.DeleteAsync(extra);
        }
        /// <summary>
        /// Save Items
        /// </summary>
        public Task<int> SaveExtraItemAsync(clExtras objextra)
        {
            // Always inserts, even when an identical extra is already stored, so repeated calls
            // add duplicate rows.
            return database.InsertAsync(objextra);
        }
    }
}
