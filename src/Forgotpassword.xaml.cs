/*
 * Runs the forgot-password screen: Submit_clicked checks that a user name was typed and that the
 * device is online, then hands off to GetForgotDetails. GetForgotDetails shows a loader popup,
 * asks the web API to reset that user's password and reads a JSON list of results. A first result
 * whose reset field is "Success" leads to an alert and a modal MainPage. Any other answer shows an
 * error label, and a failed request shows the exception message. Back_Click closes the modal page.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Forgotpassword : ContentPage
    {
        /// <summary>
        /// One serializer is reused to read each response stream.
        /// </summary>
        private JsonSerializer _serializer = new JsonSerializer();
        public Forgotpassword()
        {
            InitializeComponent();
        }

        public void Submit_clicked(object sender, EventArgs e)
        {
            // Cleared first so an error from an earlier attempt does not stay on screen.
            lblError.Text = "";
            try
            {
                if (Txtusername.Text == null || Txtusername.Text.Trim() == string.Empty)
                {
                    lblError.Text = "Please Enter User Name";
                    return;
                }
                if (!NetworkCheck.IsInternet())
                {
                    DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                    return;
                }
                // Not awaited. GetForgotDetails is async void and reports its own failures, so
                // errors after its first await never reach this catch.
                GetForgotDetails();
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
            }
        }

        public async void GetForgotDetails()
        {
            LoaderPage LoadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(LoadingPage, true);

            string uri = string.Empty;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    // The user name is trimmed and percent-escaped so spaces or symbols cannot
                    // break the query string.
                    uri = WebApi.Apiurl() + "Waiter/Forgotpassword?UserId=" + Uri.EscapeDataString(Txtusername.Text.Trim());
                    uri = uri.Trim().Trim('"');

                    HttpResponseMessage response = await _httpClient.GetAsync(uri);
                    response.EnsureSuccessStatusCode();

                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var reader = new System.IO.StreamReader(stream))
                    using (JsonTextReader json = new JsonTextReader(reader))
                    {
                        var resetResults = _serializer.Deserialize<List<Passworddetails>>(json);
                        await Task.Delay(50);
                        await PopupNavigation.RemovePageAsync(LoadingPage, true);
                        // A null or empty list, or any reset value other than "Success", is
                        // treated as an unknown user.
                        if (resetResults != null && resetResults.Count > 0 && resetResults[0].reset == "Success")
                        {
                            DependencyService.Get<Imessage>().LongAlert("New password sent to your mobile");
                            await Navigation.PushModalAsync(new MainPage());
                        }
                        else
                        {
                            lblError.Text = "Please Enter the Valid User Name";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The loader is removed on failure too, so it does not stay over the page
                    // after a failed request.
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(LoadingPage, true);
                    DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
                }
            }
        }

        public void Back_Click(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
