using ToolManagement.Common;
using ToolManagement.Controllers;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
    /// <summary>
    /// The first page: it hands over to the main menu when someone is signed in, else to the
    /// login page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPage : BasePage
    {
        public RootPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (MellavioContext.Instance.UserClaims != null)
                App.Instance.LoadMainMenu();
            else
                App.Instance.LoadLogin();
        }
    }
}
