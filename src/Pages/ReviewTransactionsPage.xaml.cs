/*
 * Page code-behind that builds its controller with ReviewTransactionsPageController.Init, binds
 * the XAML to it, and forwards each OnAppearing to it after the base page's own handling.
 */
using ToolManagement.Common;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReviewTransactionsPage : BasePage
    {
        ReviewTransactionsPageController controller;

        public ReviewTransactionsPage()
        {
            InitializeComponent();
            controller = ReviewTransactionsPageController.Init();
            BindingContext = controller;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            controller.OnAppearing();
        }
    }
}
