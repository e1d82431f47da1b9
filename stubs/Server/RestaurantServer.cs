// Stand-in for the RalneLio restaurant backend (not served here): every endpoint the waiter app calls, under /api/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace RalneLio.Server
{
    public static class RestaurantServer
    {
        static readonly JsonSerializerOptions Out = new JsonSerializerOptions { PropertyNamingPolicy = null };
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly object[] None = new object[0];

        static IResult J(object o) => Results.Json(o, Out);
        static IResult T(string s) => Results.Text(s, "text/plain");
        static string S(HttpContext c, string key) => c.Request.Query[key].ToString().Trim();
        static int I(HttpContext c, string key) => int.TryParse(S(c, key), out var v) ? v : 0;
        static string Money(decimal d) => d.ToString("0.00", Inv);
        static decimal Dec(string s) => decimal.TryParse((s ?? "").Trim(), NumberStyles.Number, Inv, out var d) ? d : 0;

        public static WebApplication Start(string url, string seedPath = null)
        {
            var db = Store.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            // No file watching on the content root (many servers may run in one test process).
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = new[] { "--hostBuilder:reloadConfigOnChange=false" },
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            var app = builder.Build();

            void Get(string path, Func<HttpContext, IResult> f) => app.MapGet("/api/" + path, (HttpContext c) => { lock (db) return f(c); });
            // A form body (fields that must stay out of URLs, such as passwords).
            void Post(string path, Func<IFormCollection, IResult> f) => app.MapPost("/api/" + path, async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                lock (db) return f(form);
            });

            Get("Menu/Hours", c =>
            {
                var r = db.Restaurant(I(c, "RestaruntId"));
                return r == null ? J(None) : J(new[] { new { stHours = r.StHours, endHours = r.EndHours } });
            });

            Post("Waiter/Waiterlogin", f =>
            {
                var w = db.Waiters.FirstOrDefault(x => string.Equals(x.Login, f["UserId"].ToString().Trim(), StringComparison.OrdinalIgnoreCase) && x.Password == f["password"].ToString());
                return w == null ? J(None) : J(new[] { new { userId = w.UserId, userName = w.UserName, mobile = w.Mobile, restaurantId = w.RestaurantId, name = w.Name } });
            });

            Get("Waiter/Forgotpassword", c =>
            {
                var w = db.Waiters.FirstOrDefault(x => string.Equals(x.Login, S(c, "UserId"), StringComparison.OrdinalIgnoreCase));
                if (w == null) return J(new[] { new { reset = "Failure" } });
                w.Password = "Tmp" + Random.Shared.Next(1000, 10000) + "a@";
                Console.WriteLine("To " + w.UserName + " (" + w.Mobile + "): your new RalneLio password is " + w.Password);
                return J(new[] { new { reset = "Success" } });
            });

            Get("Table/TableApp", c => J(db.Tables.Where(t => t.RestaurantId == I(c, "RestaurantId")).OrderBy(t => t.TableNo).Select(t => new
            {
                tableId = t.TableId,
                tableNo = t.TableNo,
                noofSeat = t.NoofSeat,
                bookedseat1 = db.Bookings.Where(b => b.TableId == t.TableId)
                    .Select(b => new { bookedTableId = b.Id, bookedseat = b.Seats, waiterid = b.WaiterId, status = "Booked", Active = "Active" }).ToList()
            })));

            // A tap on a table this waiter holds frees it.
            Get("WaiterOrder/api/WaiterOrder/WaiterDeselect", c =>
            {
                int uid = I(c, "UserId"), tid = I(c, "Tableid");
                var t = db.Tables.FirstOrDefault(x => x.TableId == tid) ?? db.Tables.FirstOrDefault(x => tid == 0 && x.TableNo == I(c, "tableno"));
                var b = t == null ? null : db.Bookings.FirstOrDefault(x => x.TableId == t.TableId && x.WaiterId == uid);
                if (b == null) return T("NotDeleted");
                db.Bookings.Remove(b);
                foreach (var s in db.Sessions.Where(x => x.WaiterId == uid).ToList())
                {
                    s.TableNo = string.Join(",", Store.Nos(s.TableNo).Where(n => n != t.TableNo.ToString(Inv)));
                    if (s.TableNo == "") db.Sessions.Remove(s);
                }
                return T("Deleted");
            });

            // tableno carries the table id
            Get("Table/UpdateWaiter", c =>
            {
                var b = db.Bookings.FirstOrDefault(x => x.Id == I(c, "Bookedtableid"));
                if (b == null) return J(None);
                b.WaiterId = I(c, "waiterid");
                b.Seats = I(c, "seatno");
                return T("Updated");
            });

            // tableno carries the table id
            Get("Table/InsertWaiter", c =>
            {
                var t = db.Tables.FirstOrDefault(x => x.TableId == I(c, "tableno") && x.RestaurantId == I(c, "RestaurantId"));
                if (t == null) return J(None);
                var b = db.Bookings.FirstOrDefault(x => x.TableId == t.TableId);
                if (b == null) db.Bookings.Add(b = new Booking { Id = db.NextBooking++, TableId = t.TableId });
                b.WaiterId = I(c, "waiterid");
                b.Seats = I(c, "Bookseat");
                return T("Inserted");
            });

            Get("WaiterOrder/api/WaiterOrder/WaiterTabledata", c => J(db.Sessions.Where(s => s.WaiterId == I(c, "UserID"))
                .Select(s => new { prepareorderid = s.Id, tableNo = s.TableNo, billtype = s.Billtype, gustCount = s.GustCount })));

            // One prepared session per set of tables; it replaces the waiter's sessions on the same tables.
            Get("WaiterOrder/api/WaiterOrder/Waiterprepare", c =>
            {
                int uid = I(c, "UserId");
                string tables = string.Join(",", Store.Nos(S(c, "tableno")));
                if (db.Waiter(uid) == null || tables == "") return J(None);
                db.Sessions.RemoveAll(s => s.WaiterId == uid && Store.Overlap(s.TableNo, tables));
                var session = new Session { Id = db.NextSession++, WaiterId = uid, TableNo = tables, Billtype = S(c, "billtype"), GustCount = I(c, "Gustcount") };
                db.Sessions.Add(session);
                return T(session.Id.ToString(Inv));
            });

            Get("Menu/Sub", c => J(db.Categories.Where(x => x.RestaurantId == I(c, "RestaruntId"))
                .Select(x => new { categoryId = x.CategoryId, categoryName = x.CategoryName, appImageUrl = x.AppImageUrl })));

            // One element per subcategory. Remaining = not yet in a Pending order of the restaurant.
            Get("Menuitem/Allitemstest", c => J(BySubCategory(db, db.Items.Where(i => i.RestaurantId == I(c, "res")))));
            Get("Menuitem/Remainingitemstest", c =>
            {
                int rid = I(c, "res");
                var ordered = db.Orders.Where(o => o.RestaurantId == rid && o.Type == "Pending")
                    .SelectMany(o => o.Rounds).SelectMany(r => r.Items).Select(i => i.MenuItemId).ToHashSet();
                return J(BySubCategory(db, db.Items.Where(i => i.RestaurantId == rid && !ordered.Contains(i.MenuItemId))));
            });

            // food/ and Food/ alike: routes ignore case
            Get("food/GetItemDetails", c =>
            {
                var i = db.Items.FirstOrDefault(x => x.MenuItemId == I(c, "ItemID"));
                if (i == null) return J(None);
                var v = i.Variances.FirstOrDefault() ?? new Variance { Name = "", ImageUrl = "", Description = "" };
                return J(new[] { new
                {
                    menuItemId = i.MenuItemId, itemName = i.ItemName, description = v.Description, imageUrl = v.ImageUrl,
                    price = Money(v.Price), menuVariance = v.Id, menuVarianceId = v.Id, VarianceName = v.Name,
                    CustId = 0, couponAmt = i.CouponAmt, couponType = i.CouponType ?? "",
                    discountQuan = i.DiscountQuan, salestax = i.Salestax, hospitalitytax = i.Hospitalitytax, othertax = i.Othertax
                } });
            });

            Get("Menuitem/Searchresult", c =>
            {
                string text = S(c, "search");
                int rid = I(c, "ResId");
                return J(db.Items.Where(i => (rid == 0 || i.RestaurantId == rid) && (i.ItemName ?? "").Contains(text, StringComparison.OrdinalIgnoreCase)).Select(ItemJson));
            });

            // POST: the cart becomes an order (a new round of the waiter's Pending order on the same tables).
            app.MapPost("/api/WaiterOrder/api/WaiterOrder/WaiterPayoutDelivery", async (HttpContext c) =>
            {
                PayoutOrder body;
                try { body = await JsonSerializer.DeserializeAsync<PayoutOrder>(c.Request.Body, Store.ReadOptions); }
                catch (JsonException) { body = null; }
                lock (db) return PlaceOrder(db, body);
            });

            Get("WaiterOrder/api/Myorder/WaiterReorder", c => J(db.Orders.Where(o => o.WaiterId == I(c, "Customer_ID")).OrderByDescending(o => o.OrderId).Select(o =>
            {
                var lines = o.Rounds.SelectMany(r => r.Items).ToList();
                return new
                {
                    orderId = o.OrderId.ToString(Inv), order = o.Rounds.Last().Letter, rest = o.Rest, orderDate = o.OrderDate,
                    itemName = string.Join(", ", lines.Select(i => i.ItemName).Distinct()),
                    qty = lines.Sum(i => Dec(i.Qty)).ToString("0.##", Inv),
                    amountPaid = Money(o.Rounds.Sum(r => r.Net)), type = o.Type,
                    imageUrl = db.Variance(lines[0].MenuVarianceId)?.ImageUrl ?? "", TableNo = o.TableNo
                };
            })));

            // One element per item line (OrderDetails reads its top-level item fields); a round's orderitem[] (read by
            // ModifyOrder and Checkout) rides on its first line
            Get("WaiterOrder/api/Myorder/WaiterOrderDetails", c =>
            {
                var o = db.Orders.FirstOrDefault(x => x.OrderId == I(c, "OrderId"));
                if (o == null) return J(None);
                return J(o.Rounds.SelectMany(r => r.Items.Select((line, n) => new
                {
                    orderId = o.OrderId.ToString(Inv), order = r.Letter, orderDate = r.Date, type = o.Type, rest = o.Rest,
                    TableNo = o.TableNo, billtype = o.Billtype, disAmt = o.DisAmt, tipsAmt = o.TipsAmt,
                    taxAmt = Money(o.Rounds.Sum(x => x.Tax)), amountPaid = Money(o.Rounds.Sum(x => x.Net)),
                    SplCmnts1 = o.SplCmnts1, couponAmt = "0",
                    itemName = line.ItemName, qty = line.Qty, iTEMprice = Money(line.Price),
                    imageUrl = db.Variance(line.MenuVarianceId)?.ImageUrl ?? "",
                    orderitem = r.Items.Take(n == 0 ? r.Items.Count : 0).Select(i => new
                    {
                        itemName = i.ItemName, qty = i.Qty, iTEMprice = i.Price, gustId = i.GuestUID,
                        salestax = i.Salestax, hospitalitytax = i.Hospitalitytax, othertax = i.Othertax,
                        splitem = i.Extras.Select(e => new { customize = e.ShortName, prize = e.Price, gusitid = e.GuestuserId }).ToList()
                    }).ToList()
                })));
            });

            Get("Checkout/Tips", c =>
            {
                var r = db.Restaurant(I(c, "Resturant"));
                return r == null ? J(None) : J(r.Tips.Select((p, n) => new { tipsId = n + 1, tipsPercentage = p }));
            });

            // A flat amount, never "0"
            Get("Checkout/CouponValidate", c =>
            {
                var r = db.Restaurant(I(c, "Restarunt"));
                var code = S(c, "Coupon");
                var hit = r?.Coupons.FirstOrDefault(k => string.Equals(k.Key, code, StringComparison.OrdinalIgnoreCase));
                return hit?.Key == null || Dec(hit.Value.Value) <= 0 ? J(None) : J(new[] { new { couponAmt = hit.Value.Value } });
            });

            // The order's status; its tables and the waiter's prepared session are freed.
            Get("ViewOrders/OrderWaiterStatus", c =>
            {
                var o = db.Orders.FirstOrDefault(x => x.OrderId == I(c, "OrderId"));
                var type = S(c, "OrderType");
                if (o == null || type == "") return J(None);
                o.Type = type;
                var nos = Store.Nos(o.TableNo);
                var ids = db.Tables.Where(t => t.RestaurantId == o.RestaurantId && nos.Contains(t.TableNo.ToString(Inv))).Select(t => t.TableId).ToList();
                db.Bookings.RemoveAll(b => ids.Contains(b.TableId));
                int uid = I(c, "UserId") == 0 ? o.WaiterId : I(c, "UserId");
                db.Sessions.RemoveAll(s => (s.WaiterId == uid || s.WaiterId == o.WaiterId) && Store.Overlap(s.TableNo, o.TableNo));
                return T("Success");
            });

            // No api/ segment in the middle
            Post("WaiterOrder/WaiterReset", f =>
            {
                var w = db.Waiter(int.TryParse(f["CustomerId"].ToString().Trim(), out var id) ? id : 0);
                string oldPass = f["oldPass"].ToString(), pw = f["password"].ToString();
                if (w == null || w.Password != oldPass || pw.Trim() == "") return J(new[] { new { reset = "Failure" } });
                w.Password = pw;
                return J(new[] { new { reset = "Success" } });
            });

            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        static IResult PlaceOrder(Store db, PayoutOrder body)
        {
            var w = body == null ? null : db.Waiter(body.UserId);
            if (w == null || body.Items == null || body.Items.Count == 0) return J(None);
            int rid = body.RestaurantId != 0 ? body.RestaurantId : w.RestaurantId;
            string tables = string.Join(",", Store.Nos(body.TableNo));
            string now = DateTime.Now.ToString("dd-MM-yyyy HH:mm", Inv);
            foreach (var i in body.Items)
            {
                i.ItemName ??= ""; i.VarianceName ??= ""; i.SplCmnts ??= ""; i.Discount ??= "0";
                i.Qty = string.IsNullOrWhiteSpace(i.Qty) ? "1" : i.Qty.Trim();
                i.GuestUID = Store.Guests(i.GuestUID);
                if (i.GuestUID == "") i.GuestUID = "1";
                i.Tableno = string.Join(",", Store.Nos(i.Tableno ?? tables));
                i.Extras = (i.Extras ?? new List<PayoutExtra>()).Where(e => e != null).ToList();
                foreach (var e in i.Extras)
                {
                    e.ShortName ??= "";
                    e.GuestuserId = Store.Guests(e.GuestuserId);
                    if (e.GuestuserId == "") e.GuestuserId = Store.Nos(i.GuestUID)[0];
                }
            }
            var o = db.Orders.FirstOrDefault(x => x.WaiterId == w.UserId && x.Type == "Pending" && Store.SameTables(x.TableNo, tables));
            if (o == null)
            {
                o = new Order
                {
                    OrderId = db.NextOrder++, WaiterId = w.UserId, RestaurantId = rid, Rest = db.Restaurant(rid)?.Name ?? "",
                    TableNo = tables, Billtype = body.Billtype ?? "", GustCount = body.GustCount, OrderDate = now
                };
                db.Orders.Add(o);
            }
            o.Rounds.Add(new Round { Letter = ((char)('A' + o.Rounds.Count)).ToString(), Date = now, Tax = body.Tax, Net = body.NetAmount, Items = body.Items });
            return T(o.OrderId.ToString(Inv));
        }

        static object ItemJson(MenuItem i) => new
        {
            menuItemId = i.MenuItemId, itemName = i.ItemName, restaurantId = i.RestaurantId, quan = i.Quan,
            discountAmt = i.DiscountAmt, discountType = i.DiscountType ?? "", discountQuan = i.DiscountQuan,
            salestax = i.Salestax, hospitalitytax = i.Hospitalitytax, othertax = i.Othertax, taxId = i.TaxId,
            menuvariance = i.Variances.Select(v => new
            {
                menuVariance = v.Id, menuvarianceName = v.Name, price = v.Price, imageUrl = v.ImageUrl, description = v.Description,
                customization = v.Extras.Select(e => new { menuCustomizationId = e.Id, menuvVarianceId = v.Id, customization = e.Name, price = e.Price }).ToList()
            }).ToList()
        };

        static IEnumerable<object> BySubCategory(Store db, IEnumerable<MenuItem> items)
        {
            var list = items.ToList();
            return db.SubCategories.Where(s => list.Any(i => i.SubCategoryId == s.SubCategoryId)).Select(s => new
            {
                subCategoryId = s.SubCategoryId, subCategoryName = s.SubCategoryName,
                categoryName = db.Categories.FirstOrDefault(k => k.CategoryId == s.CategoryId)?.CategoryName,
                menuitem = list.Where(i => i.SubCategoryId == s.SubCategoryId).Select(ItemJson).ToList()
            }).ToList();
        }
    }
}
