/*
 * Shows the menu items of the current restaurant that carry a discount. The constructor starts
 * GetOffers, which checks connectivity and shows a loading popup. It then downloads all menu items
 * from the web API, keeps those with a non-zero discount and binds them to lstOffers. The popup is
 * removed whether the request succeeds or fails, and a long alert reports a missing connection or
 * a failed request.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Offers : ContentPage
    {
        List<ImgURLlst> items1;
        Newtonsoft.Json.JsonSerializer _serializer = new Newtonsoft.Json.JsonSerializer();
        public Offers()
        {
            InitializeComponent();
            // GetOffers is async void, so the constructor returns before the list is filled.
            GetOffers();
        }

        public void Back_Click(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new MasterDetailMenuMaster());
        }

        public async void GetOffers()
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    string urlPath = WebApi.Apiurl() + "Menuitem/Allitemstest?Cus_Id=1&GustId=&res=" + GlobalValue.RestuarantId + "&System=Waiter";
                    // Strips surrounding whitespace and then any double quotes at either end of
                    // the built URL.
                    urlPath = urlPath.Trim().Trim('\"');
                    HttpResponseMessage response = await _httpClient.GetAsync(urlPath);
                    // A non-success status throws here, so control goes to the catch, which
                    // removes the popup and shows the failure alert.
                    response.EnsureSuccessStatusCode();
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var reader = new System.IO.StreamReader(stream))
                    using (JsonTextReader strJSON = new JsonTextReader(reader))
                    {
                        // The response is a list of categories, each with its own menuitem list,
                        // which the loops below flatten.
                        List<ProductDetails> objects_json = _serializer.Deserialize<List<ProductDetails>>(strJSON);
                        items1 = new List<ImgURLlst>();
                        for (var i = 0; i < objects_json.Count; i++)
                        {
                            ProductDetails _objects = objects_json[i];
                            for (var j = 0; j < _objects.menuitem.Count; j++)
                            {
                                items _objects1 = _objects.menuitem[j];
                                // An item whose discountAmt is 0 has no offer and is left out.
                                if (_objects1.discountAmt != 0)
                                {
                                    // Price is the first variance's price as text, or empty when
                                    // there are no variances; for example, variances priced 120
                                    // and 150 give "120".
                                    items1.Add(new ImgURLlst { Itemname = _objects1.itemName, Price = _objects1.menuvariance.Count > 0 ? Convert.ToString(_objects1.menuvariance[0].price) : string.Empty, Discountamt = _objects1.discountAmt, Discounttype = _objects1.discountType, Discountquan = _objects1.discountQuan });
                                }
                            }
                        }
                        // Each call builds a new list and replaces the previous ItemsSource.
                        lstOffers.ItemsSource = items1;
                    }
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                }
                catch (Exception ex)
                {
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                    DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                }
            }
        }
    }
}
