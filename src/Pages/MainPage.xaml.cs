/*
 * The main menu screen: it binds to its controller, passes appearing and disappearing on to it,
 * and routes each menu button to the matching controller action.
 */
using System;
using ToolManagement.Common;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : BasePage
    {
        MainPageController controller;

        public MainPage()
        {
            InitializeComponent();
            controller = MainPageController.Init();
            BindingContext = controller;
        }

        /// <summary>
        /// The controller runs after the base page's own appearing work.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            controller.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            controller.OnDisappearing();
        }

        /// <summary>
        /// Scan, the tool list and review are called without await; Synchronize, Logout and Debug
        /// are awaited below.
        /// </summary>
        public void OnScan(object sender, EventArgs e)
        {
            controller.Scan();
        }
        public void OnToolList(object sender, EventArgs e)
        {
            controller.ToolList();
        }
        public void OnReviewTransactions(object sender, EventArgs e)
        {
            controller.OnReviewTransactions();
        }
        public async void OnSynchronize(object sender, EventArgs e)
        {
            await controller.OnSynchronize();
        }
        public async void OnLogout(object sender, EventArgs e)
        {
            await controller.OnLogout();
        }
        public async void OnDebug(object sender, EventArgs e)
        {
            await controller.OnDebug();
        }
    }
}
