/*
 * Backs the tool editing page: each constructor builds the XAML view, creates an
 * EditToolPageController from nothing, a Tool or a tool id, and makes it the binding context. The
 * save and scan handlers forward to that controller.
 */
using System;
using ToolManagement.Common;
using ToolManagement.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditToolPage : BasePage
    {
        /// <summary>
        /// Set once by whichever constructor runs; both handlers dereference it.
        /// </summary>
        EditToolPageController controller;

        public EditToolPage()
        {
            InitializeComponent();
            controller = new EditToolPageController(false);
            BindingContext = controller;
        }
        public EditToolPage(Tool tool)
        {
            InitializeComponent();
            controller = new EditToolPageController(tool, true);
            BindingContext = controller;
        }
        public EditToolPage(string toolId)
        {
            InitializeComponent();
            controller = new EditToolPageController(toolId, false);
            BindingContext = controller;
        }


        /// <summary>
        /// Event handler signature matches XAML wiring; all save logic lives in the controller.
        /// </summary>
        public void OnSave(object sender, EventArgs e)
        {
            controller.Save();
        }
        public void OnScanToolId(object sender, EventArgs e)
        {
            controller.ScanToolId();
        }
    }
}
