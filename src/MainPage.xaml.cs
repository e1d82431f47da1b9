/*
 * Login page for waiters. On construction it loads the restaurant's opening hours into
 * GlobalValue. On login it checks connectivity and input, then posts the credentials. On success
 * it copies the returned member fields into GlobalValue and Application.Current.Properties and
 * opens the tables screen modally. Both requests go through WebApi.Apiurl() and read a JSON array
 * with the shared serializer, using only its first element.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;
using System.IO;
using Xamarin.Forms;
using System.ComponentModel;
using Rg.Plugins.Popup.Services;

namespace RalneLio
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// One serializer instance is reused for both the hours and the login responses.
        /// </summary>
        JsonSerializer _serializer = new JsonSerializer();
        public bool IsPresented { get; set; } = false;

        public MainPage()
        {
            InitializeComponent();
            // Not awaited, so the constructor returns before the hours arrive and
            // GlobalValue.startTime/EndTime stay unset until the request finishes.
            GetHoursDetails();
        }
        public void ShwPwrd_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Flips masking on each tap, so taps alternate between hidden and visible text.
                if (Txtpassword.IsPassword == true)
                {
                    Txtpassword.IsPassword = false;
                }
                else
                {
                    Txtpassword.IsPassword = true;
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
            }
        }
        public async void Login_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When offline, only an alert is shown and neither the field checks nor the
                // request run.
                var isInternet = NetworkCheck.IsInternet();
                if (isInternet == false)
                {
                    DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                }
                else
                {
                    // Whitespace-only input counts as empty: "  " trims to "", so the error label
                    // is set and no request is sent.
                    if (Txtusername.Text == null || Txtusername.Text.Trim() == string.Empty)
                    {
                        lblError.Text = "Please Enter User Name";
                        return;
                    }
                    if (Txtpassword.Text == null || Txtpassword.Text.Trim() == string.Empty)
                    {
                        lblError.Text = "Please Enter Password";
                        return;
                    }
                    // GetMemberDetails is async void and not awaited, so this handler returns at
                    // once. Failures during the request are handled inside that method, not by the
                    // catch below.
                    GetMemberDetails();
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());

                return;
            }

        }
        public async void GetHoursDetails()
        {
            var isInternet = NetworkCheck.IsInternet();
            if (isInternet == false)
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            // The hours are always requested for restaurant 1.
            int restaurantId = 1;
            string strHoursUrl;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    strHoursUrl = WebApi.Apiurl() + "Menu/Hours?RestaruntId=" + restaurantId;
                    // Removes surrounding whitespace and any leading or trailing double quotes
                    // that the configured base URL may carry.
                    var url = strHoursUrl.Trim().TrimStart('"').TrimEnd('"');
                    using (HttpResponseMessage response = await _httpClient.GetAsync(url))
                    {
                        // A non-success status throws here, which sends control to the catch and
                        // its generic network alert.
                        response.EnsureSuccessStatusCode();
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            using (JsonTextReader json = new JsonTextReader(reader))
                            {
                                List<category> listHours = _serializer.Deserialize<List<category>>(json);
                                // An empty array leaves the previous GlobalValue hours untouched.
                                if (listHours.Count > 0)
                                {
                                    var objItems = listHours[0];
                                    GlobalValue.startTime = objItems.stHours;
                                    GlobalValue.EndTime = objItems.endHours;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DependencyService.Get<Imessage>().ShortAlert("Network Failure Please Try Again.");
                    return;
                }
            }
        }

        public async void GetMemberDetails()
        {
            // The loader popup is pushed before the try, so every exit inside the try or catch
            // must remove it.
            LoaderPage loadingPage = new LoaderPage();
            await PopupNavigation.PushAsync(loadingPage);
            string strLoginUrl;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    strLoginUrl = WebApi.Apiurl() + "Waiter/Waiterlogin";
                    var url = strLoginUrl.Trim().TrimStart('"').TrimEnd('"');
                    // Sends form-encoded fields UserId and password, both trimmed.
                    var content = new FormUrlEncodedContent(new Dictionary<string, string> { { "UserId", Txtusername.Text.Trim() }, { "password", Txtpassword.Text.Trim() } });
                    using (HttpResponseMessage response = await _httpClient.PostAsync(url, content))
                    {
                        response.EnsureSuccessStatusCode();
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            using (JsonTextReader json = new JsonTextReader(reader))
                            {
                                List<MemberDetails> lstmemberDetails = _serializer.Deserialize<List<MemberDetails>>(json);
                                // A non-empty array means the login was accepted. The first entry
                                // supplies the session values.
                                if (lstmemberDetails.Count > 0)
                                {
                                    var objMember = lstmemberDetails[0];
                                    GlobalValue.UserId = objMember.userId;
                                    GlobalValue.MemberName = objMember.userName;
                                    GlobalValue.Mobilenumber = objMember.mobile;
                                    GlobalValue.RestuarantId = objMember.restaurantId;
                                    GlobalValue.storeLocation = objMember.name;

                                    // Stores the username as typed, not the server's userName.
                                    // Also drops any saved "Password" key and keeps the member's
                                    // userId under "CustomerId".
                                    Application.Current.Properties["MemberName"] = Txtusername.Text.Trim();
                                    Application.Current.Properties.Remove("Password");
                                    Application.Current.Properties["CustomerId"] = objMember.userId;
                                    // Short pause before dismissing the loader, and before the
                                    // modal push that follows.
                                    await Task.Delay(70);
                                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                                    // Not awaited, so the method ends while the tables screen is
                                    // still opening.
                                    Navigation.PushModalAsync(new MasterDetailMenuDetail("Tables"));

                                }
                                else
                                {
                                    await Task.Delay(50);
                                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                                    // An empty array is the rejected-login case, shown in the
                                    // label rather than as an alert.
                                    lblError.Text = "Please Enter the Valid EmailId and Password";
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the request, a failure status or deserialization land here.
                    // The loader is dismissed before the message is shown.
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                    DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());
                    return;
                }
            }
        }
        public void Forgot_clicked(object sender, EventArgs e)
        {
            // Opens the password recovery page modally, without awaiting it.
            Navigation.PushModalAsync(new Forgotpassword());
        }
    }
}
