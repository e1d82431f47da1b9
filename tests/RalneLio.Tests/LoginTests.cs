/*
 * Checks the login page through the AppTest helpers: the start screen with the restaurant hours
 * held in GlobalValue, a successful login as the waiter, the error label shown for each missing or
 * wrong field, and the eye icon that toggles password masking.
 */
using Xunit;

namespace RalneLio.Tests
{
    public class LoginTests : AppTest
    {
        [Fact]
        public void StartShowsTheLoginPageWithTheRestaurantHours()
        {
            Assert.Contains("== MainPage ==", Phone.Show());
            Assert.Equal("00:00", GlobalValue.startTime);
            Assert.Equal("23:59", GlobalValue.EndTime);
        }

        [Fact]
        public void LoginOpensTheTablesAsTheWaiter()
        {
            Assert.Contains("== Table ==", Login());
            Assert.Equal(1, GlobalValue.UserId);
            Assert.Equal("John Waiter", GlobalValue.MemberName);
            Assert.Contains(Sent, u => u.EndsWith("/api/Waiter/Waiterlogin")); // the password is not in the URL
            // After login the password must not be left in the app's persisted Properties
            // dictionary.
            Assert.False(Xamarin.Forms.Application.Current.Properties.ContainsKey("Password"));
        }

        [Fact]
        public void LoginRefusesMissingFieldsAndAWrongPassword()
        {
            Assert.Contains("label lblError: Please Enter User Name", Do("tap LOGIN"));
            Assert.Contains("label lblError: Please Enter Password", Do("type Txtusername waiter1", "tap LOGIN"));
            // The username typed in the previous Do call is still in its entry, so only the
            // password is added before tapping LOGIN again.
            var shown = Do("type Txtpassword wrong", "tap LOGIN");
            Assert.Contains("label lblError: Please Enter the Valid EmailId and Password", shown);
            Assert.Contains("== MainPage ==", shown);
        }

        [Fact]
        public void TheEyeTogglesThePasswordMasking()
        {
            // Five asterisks stand for the five characters of Abc12, and each tap on
            // Forgotpassword.png flips the masking.
            Assert.Contains("entry Txtpassword: *****", Do("type Txtpassword Abc12"));
            Assert.Contains("entry Txtpassword: Abc12", Do("tap Forgotpassword.png"));
            Assert.Contains("entry Txtpassword: *****", Do("tap Forgotpassword.png"));
        }
    }
}
