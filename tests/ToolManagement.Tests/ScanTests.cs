/*
 * Checks that scanning a tool code opens that tool's check-out or check-in page in the scanner's
 * place. It also checks that an unknown code shows a toast and returns to the main menu.
 */
using System.Linq;
using ToolManagement.Pages;
using Xunit;

namespace ToolManagement.Tests
{
    public class ScanTests
    {
        static void ScanTool(Phone phone, string code)
        {
            phone.Tap("Scan tool");
            Phone.WaitFor(() => phone.Screen is ScanPage);
            // The code is queued as the next line the scanner reads from the console input.
            Phone.Scan(code);
        }

        [Theory]
        [InlineData("100001", typeof(CheckOutPage))]
        [InlineData("100003", typeof(CheckInPage))]
        public void ScanningAToolOpensItsCheckPageInPlaceOfTheScanner(string code, System.Type checkPage)
        {
            using (var phone = new Phone("field"))
            {
                ScanTool(phone, code);
                Phone.WaitFor(() => checkPage.IsInstanceOfType(phone.Screen));
                // The scan page is removed shortly after the scan, so its removal is waited for
                // before the stack is compared.
                Phone.WaitFor(() => !App.Instance.MainNavigationPage.Navigation.NavigationStack.OfType<ScanPage>().Any());
                Assert.Equal(new[] { typeof(MainPage), checkPage }, App.Instance.MainNavigationPage.Navigation.NavigationStack.Select(p => p.GetType()));
            }
        }

        [Fact]
        public void AnUnknownCodeToastsInvalidToolId()
        {
            using (var phone = new Phone("field"))
            {
                ScanTool(phone, "NOPE");
                Phone.WaitFor(() => Phone.Toasts.Contains("Invalid Tool Id"));
                Phone.WaitFor(() => phone.Screen is MainPage);
            }
        }
    }
}
