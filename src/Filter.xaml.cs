/*
 * A popup lets the user pick a menu category, an offer type or a min/max price range, and stores
 * the choice for a Filterproduct page. On construction it fetches the restaurant's sub-menu
 * categories over HTTP and binds their names to the Ctgry1 flow list. Each choice writes to a
 * GlobalValue static field, opens Filterproduct as a modal page, then removes this popup, so
 * Filterproduct reads its filter from that shared state. Closing the popup sets no filter.
 */
namespace RalneLio
{
    using System;
    using System.Net.Http;
    using Newtonsoft.Json;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms;
    using System.Collections.Generic;
    using System.IO;
    using DLToolkit.Forms.Controls;
    using Xamarin.Forms.Xaml;
    using Plugin.InputKit.Shared.Controls;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Filter
    {
        /// <summary>
        /// Only the category names are copied, into lblmenuname; the list is replaced on each fetch
        /// that returns at least one category.
        /// </summary>
        List<category> Ctgry;

        List<ImgURLlst> items1;
        int memberId = GlobalValue.MemberId;
        /// <summary>
        /// systm is sent as the System query parameter; ctgrName keeps the last checked category.
        /// </summary>
        string systm = "Waiter", ctgrName;
        JsonSerializer _serializer = new JsonSerializer();

        public int restId;
        string offtype;

        public Filter()
        {
            InitializeComponent();

            // restId must be set before the fetch because the request URL embeds it.
            restId = GlobalValue.RestuarantId;
            // Not awaited, so the constructor returns first and the list fills in later.
            GetMenuDetails();
        }

        public async void GetMenuDetails()
        {
            // When offline the list is left empty and no request is made.
            if(!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            string url = string.Empty;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    // With restId 7 this appends "Menu/Sub?RestaruntId=7&System=Waiter" to the
                    // base URL.
                    url = WebApi.Apiurl() + "Menu/Sub?RestaruntId=" + this.restId + "&System=" + systm+"";
                    // Strips surrounding whitespace and double quotes from the combined URL.
                    url = url.Trim().Trim('\"');
                    HttpResponseMessage response = await _httpClient.GetAsync(url);
                    // A non-success status throws here and ends in the generic failure alert
                    // below.
                    response.EnsureSuccessStatusCode();
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader streamReader = new StreamReader(stream))
                    using (JsonTextReader jsonTextReader = new JsonTextReader(streamReader))
                    {
                        List<category> categories = _serializer.Deserialize<List<category>>(jsonTextReader);
                        // An empty result leaves any earlier FlowItemsSource in place.
                        if (categories.Count > 0)
                        {
                            Ctgry = new List<category>();
                            for (int i = 0; i < categories.Count; i++)
                            {
                                var item = categories[i];
                                Ctgry.Add(new category()
                                {
                                    lblmenuname = item.categoryName
                                });
                            }

                            Ctgry1.FlowItemsSource = Ctgry;
                        }
                    }
                }
                catch (Exception)
                {
                    DependencyService.Get<Imessage>().LongAlert("Network Failure Please Try Again.");
                }
            }
        }

        public async void checkbox_checkchanged(object sender, EventArgs e)
        {
            try
            {
                // The checkbox's CommandParameter carries the category; Convert.ToString turns
                // null into an empty string.
                var ctgrtype = ((Plugin.InputKit.Shared.Controls.CheckBox)sender).CommandParameter;
                ctgrName = Convert.ToString(ctgrtype);
                GlobalValue.checkCategory = ctgrName;
               
                // The push is not awaited, so the popup's removal starts straight away.
                Navigation.PushModalAsync(new Filterproduct());
                await PopupNavigation.RemovePageAsync(this, true);
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
            }
        }

        public async void checkoffer_clicked(object sender, EventArgs e)
        {
            try
            {
                // Same flow as a category choice, but the value goes to GlobalValue.Offerfilter.
                var ctgrtype = ((Plugin.InputKit.Shared.Controls.CheckBox)sender).CommandParameter;
                offtype = Convert.ToString(ctgrtype);
                GlobalValue.Offerfilter = offtype;
                Navigation.PushModalAsync(new Filterproduct());
                await PopupNavigation.RemovePageAsync(this, true);
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
            }
        }

        public async void Submit_clicked(object sender, EventArgs e)
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            try
            {
                // Each validation failure writes to lblError and returns, keeping the popup open.
                if (this.txtMinValue.Text == null || this.txtMinValue.Text.Trim() == string.Empty)
                {
                    this.lblError.Text = "please enter Min price";
                    return;
                }
                if (this.txtMaxValue.Text == null || this.txtMaxValue.Text.Trim() == string.Empty)
                {
                    this.lblError.Text = "please enter Max price";
                    return;
                }

                // Non-integer text such as "12.5" makes Convert.ToInt32 throw; the catch shows the
                // message as a toast.
                int minvalue = Convert.ToInt32(this.txtMinValue.Text);
                int maxvalue = Convert.ToInt32(this.txtMaxValue.Text);


                // Equal bounds pass, e.g. 100 and 100; 200 and 100 are rejected.
                if (minvalue > maxvalue)
                {
                    this.lblError.Text = "please enter Max price greater than Min price";
                    return;
                }

                // The raw text is stored, not the parsed integers.
                GlobalValue.minimumvalue = this.txtMinValue.Text;
                GlobalValue.maxmimumvalue = this.txtMaxValue.Text;

                Navigation.PushModalAsync(new Filterproduct());
                await PopupNavigation.RemovePageAsync(this, true);
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
            }
        }

        async void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Pops the top popup without touching any GlobalValue filter.
            await PopupNavigation.PopAsync(true);
        }
    }
}
