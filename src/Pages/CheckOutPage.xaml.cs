/*
 * The check-out screen for one tool: it binds to a controller built from that tool and passes the
 * status picker's change and the check-out button on to it.
 */
using System;
using ToolManagement.Common;
using ToolManagement.Models;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckOutPage : BasePage
    {
        CheckOutPageController controller;

        public CheckOutPage(Tool tool)
        {
            InitializeComponent();
            controller = CheckOutPageController.Init(tool);
            BindingContext = controller;
        }

        /// <summary>
        /// Hands the sender and arguments to the controller unchanged.
        /// </summary>
        public void OnStatusChanged(object sender, EventArgs e)
        {
            controller.OnStatusChanged(sender, e);
        }
        public void OnCheckOut(object sender, EventArgs e)
        {
            controller.CheckOut();
        }
    }
}
