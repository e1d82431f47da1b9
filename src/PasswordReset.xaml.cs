/*
 * Lets a signed-in user change their password. Reset_clicked checks the old, new and confirm
 * fields in that order and stops at the first problem with a message in lblError, then hands off
 * to GetResetDetails. That method shows a loading popup and posts both passwords with the stored
 * user id as form data. It then reads a JSON list back and reports the first item's reset value in
 * lblSuccess or lblError.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordReset : ContentPage
    {
        /// <summary>
        /// These three are copied from GlobalValue once, when the page is created, so later changes
        /// to GlobalValue are not seen here.
        /// </summary>
        private string username = GlobalValue.MemberName;
        private int memberId = GlobalValue.MemberId;
        private int userId = GlobalValue.UserId;
        /// <summary>
        /// Reused by GetResetDetails to read the response stream straight into objects.
        /// </summary>
        private JsonSerializer _serializer = new JsonSerializer();
        public PasswordReset()
        {

            InitializeComponent();           
        }

        public void bckbtn_clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new MasterDetailMenuMaster());        
        }
        public void Reset_clicked(object sender, EventArgs e)
        {
            // Both labels are cleared first so a message from an earlier attempt does not stay
            // beside the new result.
            lblSuccess.Text = "";
            lblError.Text = "";
            try
            {             
                if (!NetworkCheck.IsInternet())
                {
                    DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                    return;
                }
                if (txtOldPassword.Text == null || txtOldPassword.Text.Trim() == string.Empty)
                {
                    lblError.Text = "Please Enter Old Password";
                    return;

                }
                if (txtNewPassword.Text == null || txtNewPassword.Text.Trim() == string.Empty)
                {
                    lblError.Text = "Please Enter New Password";
                    return;
                }

                else
                {
                    // Needs at least one lowercase letter, uppercase letter, digit and one of
                    // $@!%*?&, then a first character from letters, digits or those symbols
                    // followed by 7 to 20 characters of any kind; for example Abcdef1! (8
                    // characters) passes, while Abcdefg1 fails for lack of a symbol.
                    if (!Regex.Match(txtNewPassword.Text, @"^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])(?=.*[$@$!%*?&])[A-Za-z\d$@$!%*?&].{7,20}$").Success)
                    {
                        lblError.Text = "Password should have, Min 8 charecter, Atleast One UpperCase, Lowercase, Number & Special Charecter";
                        return;
                    }
                    // Compared after trimming, so values that differ only in surrounding spaces
                    // count as equal.
                    if (txtOldPassword.Text.Trim() == txtNewPassword.Text.Trim())
                    {
                        lblError.Text = "Please Enter New Password should be not equal to Old Password";
                        return;

                    }
                }

                if (txtConfirmPassword.Text == null || txtConfirmPassword.Text.Trim() == string.Empty)
                {
                    lblError.Text = "Please Enter Confirm Password";
                    return;
                }
                                               
                else if (txtConfirmPassword.Text.Trim() != txtNewPassword.Text.Trim())
                {
                    lblError.Text = "Please Enter Confirm Password as Same as New Password";
                    return;

                }
                // GetResetDetails is async void and is not awaited, so the catch below does not
                // see its failures; it has its own catch.
                GetResetDetails();

            }
            catch(Exception ex) 
            {
                DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());             
            }
        }

        public async void GetResetDetails()
        {
            if (!NetworkCheck.IsInternet())
            {
                DependencyService.Get<Imessage>().LongAlert("Please check your Internet Connection");
                return;
            }
            LoaderPage LoadingPage = new LoaderPage();
            // The popup is removed again in the Success, Failure, non-OK and exception branches
            // below.
            await PopupNavigation.PushAsync(LoadingPage, true);

            string uri = string.Empty;


            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                 
                        uri = WebApi.Apiurl() + "WaiterOrder/WaiterReset";
                        // Both passwords are sent trimmed, and the CustomerId field carries the
                        // userId value, not memberId.
                        var content = new FormUrlEncodedContent(new Dictionary<string, string> { { "oldPass", txtOldPassword.Text.Trim() },
                         { "password", txtNewPassword.Text.Trim() }, { "CustomerId", userId.ToString() } });
                        // Strips surrounding whitespace and double quotes from the built URL.
                        uri = uri.Trim().Trim('"');

                    HttpResponseMessage response = await _httpClient.PostAsync(uri, content);
                    // Throws for any non-2xx status, which goes to the catch below, where the
                    // popup is removed and the message shown.
                    response.EnsureSuccessStatusCode();

                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var reader = new System.IO.StreamReader(stream))
                    using (JsonTextReader json = new JsonTextReader(reader))
                    {
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            // Expects a JSON array and reads only the first element; an empty
                            // array throws at index 0 and is handled by the catch.
                            var resetResults = _serializer.Deserialize<List<Passworddetails>>(json);
                            var st = resetResults[0].reset;

                            // Exact, case-sensitive match against the two expected words.
                            if (st == "Success")
                            {
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(LoadingPage, true);
                                lblSuccess.Text = "Password reset successfully";
                            }
                            else if (st == "Failure")
                            {
                                await Task.Delay(50);
                                await PopupNavigation.RemovePageAsync(LoadingPage, true);
                                lblError.Text = "Reset password is not changed";
                            }
                        }
                        else
                        {
                            await Task.Delay(50);
                            await PopupNavigation.RemovePageAsync(LoadingPage, true);
                            lblError.Text = "Reset password is not changed";
                        }

                    }
                }
                catch (Exception ex)
                {
                    await Task.Delay(50);
                    await PopupNavigation.RemovePageAsync(LoadingPage, true);
                    DependencyService.Get<Imessage>().LongAlert(ex.Message.ToString());

                }
            }
        }
        /// <summary>
        /// Does the same as bckbtn_clicked, opening the menu page modally.
        /// </summary>
        public void Back_Click(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new MasterDetailMenuMaster());
        }
   }
}
