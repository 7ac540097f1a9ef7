/*
 * Checks signing in and out: Phone("admin") signs in while it is built, and Phone() stops at the
 * login page.
 */
using ToolManagement.Controllers;
using ToolManagement.Pages;
using Xamarin.Forms;
using Xunit;

namespace ToolManagement.Tests
{
    public class LoginTests
    {
        [Fact]
        public void SigningInReachesTheMainMenuWithTheClaims()
        {
            using (new Phone("admin"))
            {
                var claims = MellavioContext.Instance.UserClaims;
                Assert.Equal("Alice Admin", claims.Name);
                Assert.True(claims.IsAdmin);
                Assert.False(string.IsNullOrEmpty(claims.MellavioToken));
            }
        }

        [Fact]
        public void AWrongPasswordToastsTheServersErrorAndStays()
        {
            using (var phone = new Phone())
            {
                Phone.WaitFor(() => phone.Screen is LoginPage);
                phone.Type("User name", "admin");
                phone.Type("Password", "wrong");
                phone.Tap("Log in");
                Phone.WaitFor(() => Phone.Toasts.Count > 0);
                Assert.Equal("Invalid user name or password", Phone.Toasts[0]);
                Assert.IsType<LoginPage>(phone.Screen);
                // A failed login leaves the claims null.
                Assert.Null(MellavioContext.Instance.UserClaims);
            }
        }

        [Fact]
        public void LogInStaysDisabledUntilBothAreTyped()
        {
            using (var phone = new Phone())
            {
                Phone.WaitFor(() => phone.Screen is LoginPage);
                phone.Type("User name", "admin");
                // The button turns on only when both fields hold text.
                Assert.False(phone.Find<Button>("Log in").IsEnabled);
                phone.Type("Password", "x");
                Assert.True(phone.Find<Button>("Log in").IsEnabled);
            }
        }

        [Fact]
        public void LoggingOutEmptiesTheDatabaseAndShowsTheLoginPage()
        {
            using (var phone = new Phone("field"))
            {
                Assert.True(DatabaseController.Instance.GetToolCount().Result > 0);
                // The log-out confirmation is answered yes; the local tools are then deleted and
                // the claims are cleared.
                Phone.AnswerAlerts(true);
                phone.Tap("Log out");
                Phone.WaitFor(() => phone.Screen is LoginPage);
                Assert.Equal(0, DatabaseController.Instance.GetToolCount().Result);
                Assert.Null(MellavioContext.Instance.UserClaims);
            }
        }
    }
}
