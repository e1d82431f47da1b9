/*
 * Shows a waiter's menu screen. On construction it fetches the restaurant's menu categories over
 * HTTP, maps them into menupage items and binds them to Ctgry, showing a loader popup while the
 * request runs. Taps on a category, search, the side menu, the cart and back each push a modal
 * page, and the hardware back button is swallowed. A repeating five-second timer reads the
 * waiter's local cart rows, merges them into ProductDetails entries and shows the entry count in
 * lblcount. The timer is restarted on each appearance and retired on disappearance through the
 * shared timerRun counter.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using RalneLio.Model;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using System.Linq;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        private JsonSerializer _serializer = new JsonSerializer();
        /// <summary>
        /// Category rows built from the last fetch; replaced only when the response has at least
        /// one entry, so an empty response leaves the existing binding untouched.
        /// </summary>
        List<menupage> items1;

        public int restId;
        /// <summary>
        /// Rebuilt from scratch on every GetCartCount call; its entry count is what lblcount shows.
        /// </summary>
        private List<ProductDetails> addcart;
        public int waiterId;
        int timerRun; // the cart count timer of the page's current showing; an older one stops at its next tick

        public MenuPage()
        {
            InitializeComponent();
            lblUserName.Text = GlobalValue.MemberName;
            restId = GlobalValue.RestuarantId;
            waiterId = GlobalValue.UserId;
            Location.Text = GlobalValue.storeLocation;

            // GetMenudetails is async void, so the constructor does not wait for it and the
            // categories appear later. StartTimer bumps timerRun here; if OnAppearing follows, it
            // bumps it again and this first timer stops at its first tick.
            GetMenudetails();
            StartTimer();
        }

        public async void GetMenudetails()
        {
            // Without a connection no loader is pushed and only the alert is raised.
            bool check_connection = NetworkCheck.IsInternet();
            if (check_connection != false)
            {
                string systm = "Waiter";

                LoaderPage loadingPage = new LoaderPage();
                await PopupNavigation.PushAsync(loadingPage);

                string uri_Sub = string.Empty;
                using (HttpClient _httpClient = new HttpClient())
                {
                    try
                    {
                        uri_Sub = WebApi.Apiurl() + "Menu/Sub?RestaruntId=" + restId + "&System=" + systm;
                        // Trim removes whitespace and double quotes only at the ends of the
                        // assembled string, such as a leading quote coming from the base URL.
                        uri_Sub = uri_Sub.Trim().Trim(new Char[] { '"' });
                        var response = await _httpClient.GetAsync(uri_Sub);
                        // A non-success status throws here and lands in the catch, which closes
                        // the loader and shows the exception message.
                        response.EnsureSuccessStatusCode();

                        using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var reader = new System.IO.StreamReader(stream))
                        using (var json = new JsonTextReader(reader))
                        {
                            // Deserializes straight from the stream. If the body is JSON null,
                            // data is null and the Count check throws into the catch.
                            var data = _serializer.Deserialize<List<menupage>>(json);
                            bool check = data.Count > 0;
                            if (check == true)
                            {
                                items1 = new List<menupage>();
                                for (int i = 0; i < data.Count; i++)
                                {
                                    var menuCategory = data[i];
                                    // Copies only the name, id and image into the fields the
                                    // category list uses.
                                    items1.Add(new menupage
                                    {

                                        lblmenuname = menuCategory.categoryName,
                                        lblcategotyid = menuCategory.categoryId,
                                        image1 = menuCategory.appImageUrl,

                                    });
                                }
                                Ctgry.FlowItemsSource = items1;
                                // The short delay before removing the loader is repeated on the
                                // success, empty and failure paths, so the pushed popup is removed
                                // on each of them.
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }
                            else
                            {
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(loadingPage);
                            }
                        }
                    }
                    catch (Exception t)
                    {
                        await Task.Delay(50);
                        await PopupNavigation.RemovePageAsync(loadingPage);
                        DependencyService.Get<Imessage>().LongAlert(t.Message.ToString());
                    }
                }
            }
            else
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the user leaves only through
        /// Back_Click or the other buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        public void SideMenu_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new MasterDetailMenuMaster());
        }

        public void Category_clicked(object sender, System.EventArgs e)
        {
            // The tap's parameter is converted to a string for Multiproduct; a null parameter
            // becomes an empty string.
            var item = Convert.ToString(((TappedEventArgs)e).Parameter);
            Navigation.PushModalAsync(new Multiproduct(item), true);
        }

        public void Search_clicked(object sender, System.EventArgs e)
        {
            // Null or empty text does nothing; whitespace-only text is still searched.
            if (txtSearch.Text == null || txtSearch.Text == "" || txtSearch.Text == string.Empty)
            {
                return;
            }
            else
            {
                Navigation.PushModalAsync(new SearchPage(txtSearch.Text), true);
            }
        }

        public void addtocart_clicked(object sender, System.EventArgs e)
        {
            Navigation.PushModalAsync(new Addtocart());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each appearance starts a fresh timer and retires whichever one was running.
            StartTimer();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Bumping the counter makes the running timer return false at its next tick, so the
            // cart is not polled while the page is hidden.
            timerRun++;
        }

        private async void StartTimer()
        {
            // The closure keeps this timer's number. For example, if a later StartTimer or
            // OnDisappearing moves timerRun to 3 while run is 2, the next tick stops this timer.
            int run = ++timerRun;
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if (run != timerRun)
                {
                    return false;
                }
                // GetCartCount is run on the main thread because it updates lblcount.
                Device.BeginInvokeOnMainThread(() =>
                {
                    GetCartCount();
                });
                return true; // True = Repeat again, False = Stop the timer
            });
        }

        public void Back_Click(object sender, System.EventArgs e)
        {
            Navigation.PushModalAsync(new MasterDetailMenuDetail("menu"));
        }

        public async void GetCartCount()
        {
            // Each call rebuilds addcart from these rows, so quantities never pile up across
            // ticks.
            List<ProductDetail> cartItems = await App.Database.GetItemsguestuserAsync(waiterId);
            addcart = new List<ProductDetails>();

            //To iterate the cart list 
            foreach (var data in cartItems)
            {
                //Checking for duplication
                bool alreadyExisting = false;

                //Condition for existing items check
                if (data.MenuvarianceId != 0)
                {
                    // A row counts as existing when an entry has the same item (and the same
                    // variance when MenuvarianceId is nonzero) and a guestUID string that differs
                    // from this row's guestuserId.
                    alreadyExisting = addcart.Any(x => x.menuItemId == data.menuItemId && x.menuVarianceId == data.MenuvarianceId && x.guestUID != data.guestuserId);
                }
                else
                {
                    alreadyExisting = addcart.Any(x => x.menuItemId == data.menuItemId && x.guestUID != data.guestuserId);
                }

                int initqty = 0;

                //If item is already Existing, update the Qty instead of adding the item again 
                if (alreadyExisting)
                {
                    int index = 0;
                    int Userid = Convert.ToInt32(data.guestuserId);
                    if (data.MenuvarianceId != 0)
                    {
                        // FindIndex matches on item and variance only, without the guest
                        // condition, and returns the first such entry.
                        index = addcart.FindIndex(x => x.menuItemId == data.menuItemId && x.menuVarianceId == data.MenuvarianceId);
                    }
                    else
                    {
                        index = addcart.FindIndex(x => x.menuItemId == data.menuItemId);
                    }
                    // Quantities are summed as integers. For example, an entry with Qty 2 plus a
                    // row with quantity 3 gives 5, and the row's guest id is appended to guestUID
                    // after " , ".
                    int Quantity = Convert.ToInt32(addcart[index].Qty) + Convert.ToInt32(data.quantity);
                    addcart[index].Qty = Convert.ToString(Quantity);
                    string guestuserId = addcart[index].guestUID + " , " + data.guestuserId;
                    addcart[index].guestUID = guestuserId;
                }
                else
                {
                    // A new entry gets guestUID "Guest " plus the id, and a Qty equal to the row's
                    // quantity, since initqty is 0.
                    addcart.Add(new ProductDetails()
                    {
                        itemName = data.itemName,
                        VarianceName = data.varianceName,
                        CustomizeName = data.CustmizeName,
                        CustId = data.CustomizeId,
                        menuItemId = data.menuItemId,
                        description = data.description,
                        imageUrl = data.imageUrl,
                        SplCmnts = data.splcmnts,
                        price = Convert.ToString(data.price),
                        discount = Convert.ToString(data.discount),
                        menuVarianceId = data.MenuvarianceId,
                        guestUID = "Guest " + data.guestuserId,
                        Qty = Convert.ToString(Convert.ToDecimal(initqty) + Convert.ToDecimal(data.quantity)),
                    });
                }
            }

            // The label shows the number of entries, not the summed quantity; an empty cart clears
            // the label instead of showing 0.
            if (addcart.Count > 0)
            {
                lblcount.Text = Convert.ToString(addcart.Count);
            }
            else
            {
                lblcount.Text = string.Empty;
            }

        }
    }
}
