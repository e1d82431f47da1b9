using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalneLio.Model;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ItemsPage
    {
        public int guestuserId = 1;
        List<ProductDetails> addcart;
        public int RestId;
        public int guestid;
        public string memberId;
        public string Guestid;

        public SearchPage(string text)
        {
            InitializeComponent();
            ProductsList1.ItemTemplate = new DataTemplate(CreateSearchItemCell);
            txtSearch.Text = text;
            Searchtext.Text = text;
            this.waiterId = GlobalValue.UserId;
            this.RestId = GlobalValue.RestuarantId;
            this.guestid = GlobalValue.GuestMemberId;
            lblUserName.Text = GlobalValue.MemberName;

            GetSearchDetails();
            GetTableDetailbyWaiterid();
            StartCartTimer();
            Location.Text = GlobalValue.storeLocation;

        }

        public void SideMenu_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new MasterDetailMenuMaster());
        }

        public new async void AddtoCart_Clicked(object sender, EventArgs e)
        {

            Grid gqrow = (Grid)((Button)sender).Parent;
            Grid grdmain = (Grid)((StackLayout)gqrow.Children[0]).Children[0];
            Label lblm = (Label)((StackLayout)grdmain.Children[1]).Children[0];




            var sp = lblm.FormattedText.Spans[2];
            var splcust = lblm.FormattedText.Spans[4];
            if (splcust.Text == null)
            {
                splcust.Text = string.Empty;
            }
            var spanDesc = ((Label)((AbsoluteLayout)((StackLayout)grdmain.Children[0]).Children[0]).Children[1]).FormattedText.Spans[1];
            Entry txtquan = (Entry)gqrow.Children[4];
            Label lblitemid = (Label)gqrow.Children[10];
            Label lbl = (Label)gqrow.Children[11];

            Label lblsub = (Label)gqrow.Children[12];
            int intsubcat = Convert.ToInt32(lblsub.Text);

            if (lbl.Text == null)
            {
                lbl.Text = string.Empty;
            }
            Entry Quan = (Entry)gqrow.Children[7];
            if (Quan.Text == null || Quan.Text.Trim() == string.Empty || !int.TryParse(Quan.Text, out int qty) || qty == 0)
            {
                await DisplayAlert("Alert", "Please Enter the Valid Quantity", "OK");
                return;
            }

            char[] charsToTrim = { ',', '.', '-' };//Trim special symbols
            string DefaultQty = Quan.Text.Trim(charsToTrim);
            string splCmnts = txtquan.Text.Trim();
            if (strseltable == null || strseltable == string.Empty)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Table");
                return;
            }
            if (strselguest == null || strselguest == string.Empty)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Guest");
                return;
            }

            int intItemid= Convert.ToInt32(lblitemid.Text.Trim());
            int CusId = lbl.Text.Trim() == string.Empty ? 0 : Convert.ToInt32(lbl.Text.Trim());
            var strBillName = sp.Text != null ? sp.Text.Trim() : string.Empty;
            string Customname = splcust.Text == null ? string.Empty : splcust.Text.Trim();
            var price = Convert.ToDecimal(spanDesc.Text.Trim());

            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);

            try
            {
                string itemid = Convert.ToString(((Button)sender).CommandParameter);
                var apicall = string.Empty;

                using (var _httpClient = new HttpClient())
                {
                    apicall = WebApi.Apiurl() + "Food/GetItemDetails?ItemID=" + itemid;
                    apicall = apicall.Trim().Trim(new Char[] { '"' });
                    HttpResponseMessage response = await _httpClient.GetAsync(apicall);
                    response.EnsureSuccessStatusCode();

                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    using (JsonTextReader strJSON = new JsonTextReader(reader))
                    {
                        ProductDetail objProductdetail = new ProductDetail();
                        var _result_contents = _serializer.Deserialize<List<ProductDetails>>(strJSON);
                        ProductDetails pdm = _result_contents[0];
                        objProductdetail.menuItemId = pdm.menuItemId;
                        objProductdetail.MenuvarianceId = intItemid;
                        objProductdetail.CustomizeId = CusId;
                        objProductdetail.itemName = pdm.itemName;
                        objProductdetail.CustmizeName = Customname;
                        objProductdetail.varianceName = strBillName;
                        objProductdetail.description = pdm.description;
                        objProductdetail.discount = Convert.ToDecimal(pdm.couponAmt);
                        objProductdetail.discounttype = Convert.ToString(pdm.couponType);
                        objProductdetail.discountqty = Convert.ToInt32(pdm.discountQuan);
                        objProductdetail.couponAmt = Convert.ToInt32(pdm.couponAmt);
                        objProductdetail.couponType = pdm.couponType;
                        objProductdetail.price = price;
                        objProductdetail.imageUrl = pdm.imageUrl;
                        objProductdetail.saleTax = pdm.salestax;
                        objProductdetail.hospitaltytax = pdm.hospitalitytax;
                        objProductdetail.OtherTax = pdm.othertax;
                        objProductdetail.quantity = DefaultQty;
                        objProductdetail.splcmnts = splCmnts;
                        objProductdetail.guestuserId = Convert.ToString(strselguest);
                        objProductdetail.WaiterId = waiterId;
                        objProductdetail.Tableno = Convert.ToString(strseltable);
                        objProductdetail.subCategoryId = intsubcat;

                        //Get the GuestNo sequences for Tableno
                        if (!GlobalValue.lsttabenoGuestno.Any(x => x.tableno == Convert.ToString(strseltable)))
                        {
                            GlobalValue.lsttabenoGuestno.Add(new clTablenosGuestnos()
                            {
                                tableno = Convert.ToString(strseltable),
                                Guestnos = "Guests" + strselguest
                            });
                        }
                        else
                        {
                            int indexOfGuestTableno = GlobalValue.lsttabenoGuestno.FindIndex(x => x.tableno == Convert.ToString(strseltable));
                            if (!GlobalValue.lsttabenoGuestno[indexOfGuestTableno].Guestnos.Replace("Guests", "").Split(',').Contains(strselguest))
                            {
                                GlobalValue.lsttabenoGuestno[indexOfGuestTableno].Guestnos =  GlobalValue.lsttabenoGuestno[indexOfGuestTableno].Guestnos + ',' + strselguest;
                            }

                        }
                        await Task.Delay(50);

                        await App.Database.SaveProductDetailsItemAsync(objProductdetail);
                        DependencyService.Get<Imessage>().LongAlert("Item Added to the Cart");
                        await PopupNavigation.RemovePageAsync(loadingPage, true);
                    }

                }

            }
            catch (Exception ss)
            {
                await Task.Delay(50);
                await PopupNavigation.RemovePageAsync(loadingPage, true);
                DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
            }
        }
        public async void GetSearchDetails()
        {
            lstmenuCustomization = new List<MenuCustomwithprice>();
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            var apicall = string.Empty;
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            if (guestid == 0)
            {
                Guestid = null;
            }
            else
            {
                Guestid = Convert.ToString(GlobalValue.GuestMemberId);
            }
            using (var _httpClient = new HttpClient())
            {
                JsonSerializer _serializer = new JsonSerializer();
                try
                {
                    apicall = WebApi.Apiurl() + "Menuitem/Searchresult?search=" + Uri.EscapeDataString(txtSearch.Text.Trim()) + "&ResId=" + RestId.ToString() + "&User=" + memberId + "&Gust=" + guestid.ToString() + "&System=Waiter";
                    apicall = apicall.Trim().Trim(new Char[] { '"' });
                    HttpResponseMessage response = await _httpClient.GetAsync(apicall);
                    response.EnsureSuccessStatusCode();

                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    using (JsonTextReader json = new JsonTextReader(reader))
                    {
                        var _result_contents = _serializer.Deserialize<List<items>>(json);
                        if (_result_contents.Count > 0)
                        {
                            items1 = new List<ImgURLlst>();
                            for (var index = 0; index < _result_contents.Count; index++)
                            {
                                var _result = _result_contents[index];
                                for (int i = 0; i < _result.menuvariance.Count; i++)
                                {
                                    if (_result.menuvariance.Count > 1)
                                    {
                                        var strm = _result.menuvariance[i];
                                        for (int j = 0; j < strm.customization.Count; j++)
                                        {
                                            var lstc = strm.customization[j];
                                            if (strm.customization.Count > 0)
                                            {
                                                { lstmenuCustomization.Add(new MenuCustomwithprice { customization = (lstc).customization, menuCustomizationId = (lstc).menuCustomizationId, price = ((lstc).price == null) ? (decimal?)0.00 : (lstc).price, menuItemId = _result.menuItemId, menuvVarianceId = (lstc).menuvVarianceId, Itemname = _result.itemName }); }
                                            }
                                        }

                                        items1.Add(new ImgURLlst { imgaddedproduct = false, Price = Convert.ToString(strm.price), Menuvarincename = strm.menuvarianceName, ImageUrl = strm.imageUrl, MenuVariance = strm.menuVariance, Description = strm.description, Subcategoryname = string.Empty, subcategoryId = -1, menuItem = null, Itemname = _result.itemName, Menuvariance = _result.menuvariance, RestId = (_result).restaurantId, MenuitemId = (_result).menuItemId, Qauntity = (_result).quan, Discountamt = (_result).discountAmt, Discounttype = (_result).discountType, Discountquan = (_result).discountQuan, Saletax = (_result).salestax, Hospitaltax = (_result).hospitalitytax, Othertax = (_result).othertax, TaxId = (_result).taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime, Extrasdesc = "" });
                                    }
                                    else
                                    {
                                        var strm = _result.menuvariance[i];
                                        for (int j = 0; j < strm.customization.Count; j++)
                                        {
                                            var lstc = strm.customization[j];
                                            if (strm.customization.Count > 0)
                                            {
                                                { lstmenuCustomization.Add(new MenuCustomwithprice { customization = (lstc).customization, menuCustomizationId = (lstc).menuCustomizationId, price = ((lstc).price == null) ? (decimal?)0.00 : (lstc).price, menuItemId = _result.menuItemId, menuvVarianceId = (lstc).menuvVarianceId, Itemname = _result.itemName }); }
                                            }
                                        }

                                        items1.Add(new ImgURLlst { imgaddedproduct = false, Price = Convert.ToString(strm.price), Menuvarincename = strm.menuvarianceName, ImageUrl = strm.imageUrl, MenuVariance = strm.menuVariance, Description = strm.description, Subcategoryname = string.Empty, subcategoryId = -1, menuItem = null, Itemname = _result.itemName, Menuvariance = _result.menuvariance, RestId = (_result).restaurantId, MenuitemId = (_result).menuItemId, Qauntity = (_result).quan, Discountamt = (_result).discountAmt, Discounttype = (_result).discountType, Discountquan = (_result).discountQuan, Saletax = (_result).salestax, Hospitaltax = (_result).hospitalitytax, Othertax = (_result).othertax, TaxId = (_result).taxId, StartTime = GlobalValue.startTime, EndTme = GlobalValue.EndTime, Extrasdesc = "" });
                                    }
                                }


                            }
                            if (lstmenuCustomization.Count > 0)
                            {
                                for (int i = 0; i < lstmenuCustomization.Count; i++)
                                {
                                    var selitemid = lstmenuCustomization[i].menuvVarianceId;
                                    int indexOfitem = items1.FindIndex(x => x.MenuVariance == selitemid);
                                    if (indexOfitem >= 0)
                                    {
                                        items1[indexOfitem].imgaddedproduct = true;
                                    }
                                }
                            }
                            ProductsList1.ItemsSource = items1;
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage, true);
                        }
                        else
                        {
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(loadingPage, true);
                            await DisplayAlert("Alert", "No Records Found", "OK");
                        }
                    }


                }
                catch (Exception ef)
                {
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                    DependencyService.Get<Imessage>().LongAlert(ef.Message.ToString());
                }


            }
        }
       
    }
   
}
