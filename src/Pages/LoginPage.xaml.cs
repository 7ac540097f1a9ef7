/*
 * The login screen, bound to a new controller that holds the typed credentials and runs the login.
 */
using ToolManagement.Common;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BasePage
    {
        LoginPageController controller;

        public LoginPage()
        {
            InitializeComponent();
            controller = LoginPageController.Init();
            BindingContext = controller;
        }
    }
}
