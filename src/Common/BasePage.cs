/*
 * Base content page that hides the navigation bar on every page derived from it.
 */
using ToolManagement.Controllers;
using Xamarin.Forms;

namespace ToolManagement.Common
{
    public class BasePage : ContentPage
    {
        public BasePage() : base()
        {
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
