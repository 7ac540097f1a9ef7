/*
 * The check-in screen for one tool; it builds a controller from that tool and binds to it, so
 * every action goes through the controller.
 */
using ToolManagement.Common;
using ToolManagement.Models;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckInPage : BasePage
    {
        CheckInPageController controller;

        public CheckInPage(Tool tool)
        {
            InitializeComponent();
            controller = CheckInPageController.Init(tool);
            BindingContext = controller;
        }
    }
}
