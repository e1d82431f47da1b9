/*
 * Runs the waiter's home screen. It loads menu categories and the remaining menu items from the
 * web API into lists, and keeps a seat picker in step with global state. The constructor sets the
 * list templates and copies the restaurant id, waiter id, member name and store location out of
 * GlobalValue. It then starts the startup loads, including GetMenuDetail and GetRemainingItems,
 * and a repeating timer. Each of those two loaders checks connectivity, shows its own loader
 * popup, GETs JSON and binds the rows to a list. Every five seconds the timer rebuilds the seat
 * numbers from GlobalValue.GuestCount and calls GetCartCount, and picking a seat writes the chosen
 * number back to GlobalValue.GuestNum.
 */
using Newtonsoft.Json;
using Plugin.InputKit.Shared.Utils;
using System.Collections.Generic;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home:ItemsPage
    {
        
        /// <summary>
        /// Category rows built by GetMenuDetail and bound to CategoriesList; replaced as a whole on
        /// each load that returns at least one category.
        /// </summary>
        List<menupage> items2;
        List<ProductDetails> addcart;
        /// <summary>
        /// Everything runs in a fixed order: the templates are set first, then the ids and labels
        /// are copied from GlobalValue, then the loads and the timer are started.
        /// </summary>
        public Home()
        {
            InitializeComponent();
            // Templates are assigned before any of the loads below can set an ItemsSource, so
            // every bound row is rendered with them.
            CategoriesList.ItemTemplate = CreateCategoryTemplate();
            ProductsList1.ItemTemplate = LoadDataTemplate();
            ProductsList2.ItemTemplate = LoadDataTemplate();
            // restId must be copied before GetMenuDetail and GetRemainingItems run, because both
            // build their request URLs from it.
            restId = GlobalValue.RestuarantId;
            waiterId = GlobalValue.UserId;
            lblUserName.Text = GlobalValue.MemberName;
            Location.Text = GlobalValue.storeLocation;
            // These calls are not awaited. Each async void loader runs up to its first await and
            // then returns, so the requests overlap and each loader pushes its own LoaderPage
            // popup.
            GetMenuDetail();
            GetAllItems();
            GetRemainingItems();
            GetTableDetailbyWaiterid();
            // Started last, so the first seat refresh comes at least five seconds after the loads
            // have begun.
            StartTimer();
        }
        public void SideMenu_Clicked(object sender, EventArgs e)
        {
            // The modal push is not awaited, so the handler returns before the menu page has
            // appeared.
            Navigation.PushModalAsync(new MasterDetailMenuMaster());
        }
    
        /// <summary>
        /// Polls every five seconds for the lifetime of the page, because the callback never
        /// returns false.
        /// </summary>
        private async void StartTimer()
        {
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                // Both refreshes are queued onto the main thread because they change view
                // properties, such as the seat picker's ItemsSource.
                Device.BeginInvokeOnMainThread(getTableDetails);
                Device.BeginInvokeOnMainThread(GetCartCount);

                return true; // True = Repeat again, False = Stop the timer
            });
        }
        /// <summary>
        /// Returning true marks the hardware back button as handled, so it never pops this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        public void Filter_Clicked(object sender, EventArgs e)
        {
            // Opens the Filter page as an animated popup over the home screen; the call is not
            // awaited.
            PopupNavigation.Instance.PushAsync(new Filter(), true);
        }

        /// <summary>
        /// Called by the timer every five seconds, so the seat picker follows GuestCount changes
        /// made anywhere else in the app.
        /// </summary>
        public void getTableDetails()
        {
            // Re-read on every tick rather than cached, because another screen can change it while
            // this page stays open.
            var count = GlobalValue.GuestCount;
            if (Seatcount.ItemsSource != null && Seatcount.ItemsSource.Count == count)
            {
                return; // the same seats: keep the list and the waiter's selection
            }
            // Only counts 1 to 6 produce a list. Any other count leaves the current list as it is:
            // with a count of 0, a list that is still null stays null. A count of 3 while two
            // seats are shown replaces the list with "1", "2", "3" and drops the current
            // selection.
            if (count == 1)
            {
                List<string> seatNumbers = new List<string>() { "1" };
                this.Seatcount.ItemsSource = seatNumbers;
            }
            else if (count == 2)
            {
                List<string> seatNumbers = new List<string>() { "1", "2" };
                this.Seatcount.ItemsSource = seatNumbers;
            }
            else if (count == 3)
            {
                List<string> seatNumbers = new List<string>() { "1", "2", "3" };
                this.Seatcount.ItemsSource = seatNumbers;
            }
            else if (count == 4)
            {
                List<string> seatNumbers = new List<string>() { "1", "2", "3", "4" };
                this.Seatcount.ItemsSource = seatNumbers;
            }
            else if (count == 5)
            {
                List<string> seatNumbers = new List<string>() { "1", "2", "3", "4", "5" };
                this.Seatcount.ItemsSource = seatNumbers;
            }
            else if (count == 6)
            {
                List<string> seatNumbers = new List<string>() { "1", "2", "3", "4", "5", "6" };
                this.Seatcount.ItemsSource = seatNumbers;
            }
        }

        /// <summary>
        /// Fills the category carousel. The no-connection path returns before any popup is pushed,
        /// and every path after the push removes that same loadingPage.
        /// </summary>
        public async void GetMenuDetail()
        {

            // Without a connection, only a toast is shown and no request is made, so
            // CategoriesList keeps whatever it showed before.
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            string urlPath = string.Empty;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    //api call for the Menu drdown
                    urlPath = WebApi.Apiurl() + "Menu/Sub?RestaruntId=" + restId + "&System=" + systm;
                    // Trim() strips outer whitespace and Trim('"') strips double quotes from both
                    // ends, so a base URL or system value wrapped in quotes still gives a plain
                    // address.
                    urlPath = urlPath.Trim().Trim('\"');
                    HttpResponseMessage highscoresResponse = await _httpClient.GetAsync(urlPath);
                    // A non-2xx status throws here. The catch below then removes the loader and
                    // shows the network failure toast.
                    highscoresResponse.EnsureSuccessStatusCode();
                    // The body is streamed through JsonTextReader into the shared _serializer, so
                    // the JSON is never held as one string.
                    using (var stream = await highscoresResponse.Content.ReadAsStreamAsync())
                    {
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            using (JsonTextReader strJSON = new JsonTextReader(reader))
                            {
                                List<menupage> objects_json = _serializer.Deserialize<List<menupage>>(strJSON);
                                // An empty array leaves CategoriesList bound to its previous rows
                                // and only closes the loader.
                                if (objects_json.Count > 0)
                                {
                                    items2 = new List<menupage>();
                                    for (var i = 0; i < objects_json.Count; i++)
                                    {
                                        menupage _objects = objects_json[i];
                                        //Fill the data into the Carouselview
                                        items2.Add(new menupage { lblmenuname = _objects.categoryName, lblcategotyid = _objects.categoryId,image1=_objects.appImageUrl });
                                    }
                                    CategoriesList.ItemsSource = items2;
                                    // The 50 ms pause comes before the popup removal on every exit
                                    // path of this method.
                                    await Task.Delay(50);
                                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                                }
                                else
                                {
                                    await Task.Delay(50);
                                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the try, whether HTTP, stream or JSON, ends here. The
                    // loader is closed first and then the toast is shown.
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                    DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                }
            }
        }

        //Remaining item
        public async void GetRemainingItems()
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            try
            {
                string urlPath = string.Empty;
                using (HttpClient _httpClient = new HttpClient())
                {
                    //api call for remaining menu items
                    urlPath = WebApi.Apiurl() + "Menuitem/Remainingitemstest?Cus_Id=" + memId + "&GustId=" + GuestId + "&res=" + restId + "&System=" + systm;
                    urlPath = urlPath.Trim().Trim('\"');
                    HttpResponseMessage highscoresResponse = await _httpClient.GetAsync(urlPath);
                    highscoresResponse.EnsureSuccessStatusCode();
                    using (var stream = await highscoresResponse.Content.ReadAsStreamAsync())
                    {
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            using (JsonTextReader strJSON = new JsonTextReader(reader))
                            {
                                List<ProductDetails> objects_json = _serializer.Deserialize<List<ProductDetails>>(strJSON);
                                if (objects_json.Count > 0)
                                {
                                    // items1 is replaced, not appended to, so each successful
                                    // non-empty load fully replaces what ProductsList2 shows.
                                    items1 = new List<ImgURLlst>();
                                    for (var i = 0; i < objects_json.Count; i++)
                                    {
                                        ProductDetails _objects = objects_json[i];
                                        // The nesting runs subcategory, then menu item, then
                                        // variance, then customization. Each row copies fields
                                        // from every level, plus the global start and end times.
                                        for (var j = 0; j < _objects.menuitem.Count; j++)
                                        {
                                            items _objects1 = _objects.menuitem[j];
                                            for (var k = 0; k < _objects1.menuvariance.Count; k++)
                                            {
                                                // Both branches emit rows in the same order for a
                                                // variance: first one row per customization, then
                                                // one plain row for the variance itself.
                                                if (_objects1.menuvariance.Count > 1)
                                                {
                                                    menuitems _objects2 = _objects1.menuvariance[k];
                                                    // Example: an item with two variances, the first
                                                    // with three customizations and the second with
                                                    // none, yields 3 + 1 + 0 + 1 = 5 rows.
                                                    for (var m = 0; m < _objects2.customization.Count; m++)
                                                    {
                                                        MenuCustom _objects4 = _objects2.customization[m];
                                                        if (_objects2.customization.Count > 0)
                                                        {
                                                            // Customization rows carry Customisation and
                                                            // customId on top of the variance's fields. Price is
                                                            // the variance price turned into a string with
                                                            // Convert.ToString.
                                                            items1.Add(new ImgURLlst { Customisation = _objects4.customization, customId = _objects4.menuCustomizationId, Price = Convert.ToString(_objects2.price), Menuvarincename = _objects2.menuvarianceName, ImageUrl = _objects2.imageUrl, MenuVariance = _objects2.menuVariance, Description = _objects2.description, Subcategoryname = _objects.subCategoryName, subcategoryId = _objects.subCategoryId, menuItem = _objects.menuitem, Itemname = _objects1.itemName, Menuvariance = _objects1.menuvariance, RestId = _objects1.restaurantId, MenuitemId = _objects1.menuItemId, Qauntity = _objects1.quan, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan, Saletax = _objects1.salestax, Hospitaltax = _objects1.hospitalitytax, Othertax = _objects1.othertax, TaxId = _objects1.taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime });
                                                        }
                                                        else
                                                        {
                                                            items1.Add(new ImgURLlst { Price = Convert.ToString(_objects2.price), Menuvarincename = _objects2.menuvarianceName, ImageUrl = _objects2.imageUrl, MenuVariance = _objects2.menuVariance, Description = _objects2.description, Subcategoryname = _objects.subCategoryName, subcategoryId = _objects.subCategoryId, menuItem = _objects.menuitem, Itemname = _objects1.itemName, Menuvariance = _objects1.menuvariance, RestId = _objects1.restaurantId, MenuitemId = _objects1.menuItemId, Qauntity = _objects1.quan, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan, Saletax = _objects1.salestax, Hospitaltax = _objects1.hospitalitytax, Othertax = _objects1.othertax, TaxId = _objects1.taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime });
                                                        }
                                                    }
                                                    // The plain variance row is added even when there
                                                    // are no customizations, so every variance appears
                                                    // at least once.
                                                    items1.Add(new ImgURLlst { Price = Convert.ToString(_objects2.price), Menuvarincename = _objects2.menuvarianceName, ImageUrl = _objects2.imageUrl, MenuVariance = _objects2.menuVariance, Description = _objects2.description, Subcategoryname = _objects.subCategoryName, subcategoryId = _objects.subCategoryId, menuItem = _objects.menuitem, Itemname = _objects1.itemName, Menuvariance = _objects1.menuvariance, RestId = _objects1.restaurantId, MenuitemId = _objects1.menuItemId, Qauntity = _objects1.quan, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan, Saletax = _objects1.salestax, Hospitaltax = _objects1.hospitalitytax, Othertax = _objects1.othertax, TaxId = _objects1.taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime });
                                                }
                                                else
                                                {
                                                    menuitems _objects2 = _objects1.menuvariance[k];

                                                    for (var m = 0; m < _objects2.customization.Count; m++)
                                                    {
                                                        MenuCustom _objects4 = _objects2.customization[m];
                                                        if (_objects2.customization.Count > 0)
                                                        {
                                                            items1.Add(new ImgURLlst { Customisation = _objects4.customization, customId = _objects4.menuCustomizationId, Price = Convert.ToString(_objects2.price), Menuvarincename = _objects2.menuvarianceName, ImageUrl = _objects2.imageUrl, MenuVariance = _objects2.menuVariance, Description = _objects2.description, Subcategoryname = _objects.subCategoryName, subcategoryId = _objects.subCategoryId, menuItem = _objects.menuitem, Itemname = _objects1.itemName, Menuvariance = _objects1.menuvariance, RestId = _objects1.restaurantId, MenuitemId = _objects1.menuItemId, Qauntity = _objects1.quan, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan, Saletax = _objects1.salestax, Hospitaltax = _objects1.hospitalitytax, Othertax = _objects1.othertax, TaxId = _objects1.taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime });
                                                        }
                                                        else
                                                        {
                                                            items1.Add(new ImgURLlst { Price = Convert.ToString(_objects2.price), Menuvarincename = _objects2.menuvarianceName, ImageUrl = _objects2.imageUrl, MenuVariance = _objects2.menuVariance, Description = _objects2.description, Subcategoryname = _objects.subCategoryName, subcategoryId = _objects.subCategoryId, menuItem = _objects.menuitem, Itemname = _objects1.itemName, Menuvariance = _objects1.menuvariance, RestId = _objects1.restaurantId, MenuitemId = _objects1.menuItemId, Qauntity = _objects1.quan, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan, Saletax = _objects1.salestax, Hospitaltax = _objects1.hospitalitytax, Othertax = _objects1.othertax, TaxId = _objects1.taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime });
                                                        }
                                                    }
                                                    items1.Add(new ImgURLlst { Price = Convert.ToString(_objects2.price), Menuvarincename = _objects2.menuvarianceName, ImageUrl = _objects2.imageUrl, MenuVariance = _objects2.menuVariance, Description = _objects2.description, Subcategoryname = _objects.subCategoryName, subcategoryId = _objects.subCategoryId, menuItem = _objects.menuitem, Itemname = _objects1.itemName, Menuvariance = _objects1.menuvariance, RestId = _objects1.restaurantId, MenuitemId = _objects1.menuItemId, Qauntity = _objects1.quan, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan, Saletax = _objects1.salestax, Hospitaltax = _objects1.hospitalitytax, Othertax = _objects1.othertax, TaxId = _objects1.taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime });
                                                }
                                            }
                                        }
                                    }
                                    // Only ProductsList2 is bound here. On this path the loader is
                                    // removed with no 50 ms pause, unlike in GetMenuDetail.
                                    ProductsList2.ItemsSource = items1;
                                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                                }
                                else
                                {
                                    // An empty result leaves ProductsList2 on its previous rows
                                    // and only closes the loader.
                                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Here the toast is shown before the loader is removed, the reverse of the order
                // in GetMenuDetail.
                DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                await PopupNavigation.RemovePageAsync(loadingPage, true);
            }
        }

        /// <summary>
        /// The seat picker only ever holds the strings "1" to "6" built by getTableDetails, so the
        /// parse gives a number in that range. For example, picking "4" stores 4.
        /// </summary>
        public async void GuestNum_SelectChanged(object sender, SelectedItemChangedArgs e)
        {
          //Storing the Guest seat number 
            GlobalValue.GuestNum = Convert.ToInt32(e.NewItem.ToString());
        }
    }
}
