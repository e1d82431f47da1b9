using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalneLio.Common;
using RalneLio.Model;
using Newtonsoft.Json;
using System.Linq;
using RalneLio.Model.SQLite.Dependency;
using RalneLio.Helpers;
using static RalneLio.ApiConstants;
using RalneLio.Controls;
using RalneLio.Views;
using System.Collections.ObjectModel;
using DLToolkit.Forms.Controls;
using RalneLio.Model.SQLite.Entity;
using Rg.Plugins.Popup.Services;
using Plugin.InputKit.Shared.Controls;
using System.Collections.Specialized;
using RalneLio.Model.SQLite;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage
    {
        public ObservableCollection<SpicyStatusItemModel> SpocyList { get; set; }

        public ObservableCollection<Category> categorygroup = new ObservableCollection<Category>();
        public ObservableCollection<TableListModel> tablesGroup = new ObservableCollection<TableListModel>();
        public ObservableCollection<GuestNumberListModel> guestGroup = new ObservableCollection<GuestNumberListModel>();
        public static ObservableCollection<itemsLists> itemgroup = new ObservableCollection<itemsLists>();


        public static Int32 count;

        public object OrdersList { get; private set; }





        public Home()
        {
            InitializeComponent();
            this.BindingContext = new WaiterSettingsModel();
            Search_clicked(null, null);
            lblUserName.Text = Settings.Current.English ? Settings.Current.UserNameEnglish : Settings.Current.UserNameArabic;
            lblcount.Text = count.ToString();
            CategoriesList.ItemsSource = categorygroup;
            drpTable.ItemsSource = tablesGroup;
            drpGuestno.ItemsSource = guestGroup;
            ProductsList1.ItemsSource = CategoriesList.ItemsSource = categorygroup;
            ProductsList2.ItemsSource = itemgroup;
            itemgroup.CollectionChanged += Itemgroup_CollectionChanged;

        }

        private async void Search_clicked(object sender, EventArgs e)
        {
            try
            {
                if (hasInternetConnection())
                {

                    UserDialogs.Instance.ShowLoading("Loading");
                    string url = ApiConstants.ServerUrl + "AppMenu/Getit/13";
                    HttpResponseMessage response = await ApiConstants.Client.GetAsync(url);
                    System.Diagnostics.Debug.WriteLine("response " + response);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        System.Diagnostics.Debug.WriteLine("orders " + content);

                        List<Category> categories = JsonConvert.DeserializeObject<List<Category>>(content);
                        categorygroup.Clear();
                        foreach (Category category in categories)
                        {
                            categorygroup.Add(category);

                        }
                    }
                    await GetAllRestaurantTables();
                    await GetGuestNumber();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                UserDialogs.Instance.HideLoading();
            }
        }

        public async Task GetAllRestaurantTables()
        {
            string Id = Settings.Current.Branch;
            string url = ApiConstants.ServerUrl + "Restuarants/GetAllTables/"+Id;

            HttpResponseMessage response = await ApiConstants.Client.GetAsync(url);

            System.Diagnostics.Debug.WriteLine("response " + response);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                System.Diagnostics.Debug.WriteLine("TableList" + content);
                List<TableListModel> Table = JsonConvert.DeserializeObject<List<TableListModel>>(content);
                tablesGroup.Clear();
                foreach (TableListModel table in Table)
                {
                    tablesGroup.Add(table);
                }
                
            }

        }


        public async Task GetGuestNumber()
        {
            string url = ApiConstants.ServerUrl + "Restuarants/GetGestnumber";
            System.Diagnostics.Debug.WriteLine("GestUrl  " + url);

            HttpResponseMessage response = await ApiConstants.Client.GetAsync(url);

            System.Diagnostics.Debug.WriteLine("response " + response);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                System.Diagnostics.Debug.WriteLine("Guestresponse" + content);
                List<GuestNumberListModel> guestnumber = JsonConvert.DeserializeObject<List<GuestNumberListModel>>(content);
                guestGroup.Clear();
                foreach (GuestNumberListModel GuestNumber in guestnumber)
                {
                    guestGroup.Add(GuestNumber);
                }

            }

        }
        async void Mycart_clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.Bill());
        }

        async void Filter_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (hasInternetConnection())
                {
                    string CategoryList = JsonConvert.SerializeObject(SpocyList);

                    System.Diagnostics.Debug.WriteLine("Spicy List Sent " + CategoryList);
                    var content = new StringContent(CategoryList, Encoding.UTF8, "application/json");

                    HttpResponseMessage Response = await ApiConstants.Client.PostAsync(ServerUrl + "AppMenu/Spicyfliter/13", content);
                    System.Diagnostics.Debug.WriteLine("Content " + Response);
                    var res = Response.Content.ReadAsStringAsync().Result;
                    System.Diagnostics.Debug.WriteLine("content is " + res);
                    if (Response.IsSuccessStatusCode)
                    {
                        List<Category> categories = JsonConvert.DeserializeObject<List<Category>>(res);
                        categorygroup.Clear();
                        foreach (Category category in categories)
                        {
                            categorygroup.Add(category);
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

            }
        }

        void drpTable_SelectedItemChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {


        }

        void drpGuestno_SelectedItemChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {

            imgGuestno.IsVisible = false;
            Seatcount.IsVisible = true;
            Seatcount.ItemsSource = guestGroup;

        }

        async void CommonSearch(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Loading...");
            string search = txtSearch.Text ?? "";
            System.Diagnostics.Debug.WriteLine("search text" + search);
            var content = new StringContent(search);
            HttpResponseMessage Response = await ApiConstants.Client.PostAsync(ServerUrl + "AppMenu/CommonSearch", content);
            System.Diagnostics.Debug.WriteLine("Response " + Response);
            var res = Response.Content.ReadAsStringAsync().Result;
            System.Diagnostics.Debug.WriteLine(res);
            List<Category> categories = JsonConvert.DeserializeObject<List<Category>>(res);
            categorygroup.Clear();
            foreach (Category category in categories)
            {
                categorygroup.Add(category);
            }
            UserDialogs.Instance.HideLoading();
            if(search == "")
            {
                Search_clicked(null,null);
            }
        }

        void SideMenu_Clicked(object sender, EventArgs e)
        {
            (Application.Current.MainPage as MasterDetail).ShowPopup.IsVisible = false;
            Application.Current.MainPage.IsBusy = false;
            MessagingCenter.Send<App>(App.Instance, "ShowMenu");
        }


        async void GuestNum_SelectChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Loading...");
                MessagingCenter.Subscribe<BookTable_pop, Tables>(this, "Hi", (sender1, arg) =>
                {
                    drpTable.Title = arg.number.ToString();


                });
                
                int numofguest = (sender as Dropdown).SelectedItem.ToString().StartsWith("0") ? Convert.ToInt32((sender as Dropdown).SelectedItem.ToString().Substring(1)) : Convert.ToInt32((sender as Dropdown).SelectedItem);
                var Bookings = new TableListModel
                {
                    numofguests = numofguest,
                    datetime = DateTime.Now
                };
                var JsonSend = Newtonsoft.Json.JsonConvert.SerializeObject(Bookings);
                System.Diagnostics.Debug.WriteLine("search text" + JsonSend);
                var content = new StringContent(JsonSend, Encoding.UTF8, "application/json");
               
                    HttpResponseMessage Response = await ApiConstants.Client.PostAsync(ServerUrl + "AppMenu/GetTable", content);
                    System.Diagnostics.Debug.WriteLine("Response " + Response);
                    var res = Response.Content.ReadAsStringAsync().Result;
                    System.Diagnostics.Debug.WriteLine("Response content" + res);
                    List<TableListModel> Table = JsonConvert.DeserializeObject<List<TableListModel>>(res);
                    tablesGroup.Clear();
                    foreach (TableListModel table in Table)
                    {
                        tablesGroup.Add(table);
                    }
                    drpTable.IsVisible = true;
                    UserDialogs.Instance.HideLoading();
                if (Table.Count() == 0)
                {
                    drpTable.IsVisible = false;

                    UserDialogs.Instance.HideLoading();
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                UserDialogs.Instance.HideLoading();
            }

        }


        private void Itemgroup_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (lblcount == null)
                return;
            count = itemgroup.Sum(i => i.Quantity);
            lblcount.Text = count.ToString();
        }

    }
}
