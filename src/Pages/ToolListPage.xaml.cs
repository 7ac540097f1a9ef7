/*
 * Code-behind for the tool list: the controller built by ToolListPageController.Init from the
 * optional group predicate is the binding context, and the page's appearing, search and add-tool
 * events each go to one controller call.
 */
using System;
using ToolManagement.Common;
using ToolManagement.Models;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolListPage : BasePage
    {
        ToolListPageController controller;

        /// <summary>
        /// With a group, the list shows only the tools in it.
        /// </summary>
        public ToolListPage(Predicate<Tool> group = null)
        {
            InitializeComponent();
            controller = ToolListPageController.Init(group);
            BindingContext = controller;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            controller.OnAppearing();
        }

        public void OnSearch(object sender, EventArgs e)
        {
            controller.Search();
        }
        public void OnAddTool(object sender, EventArgs e)
        {
            controller.AddTool();
        }
    }
}
