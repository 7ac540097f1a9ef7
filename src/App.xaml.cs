/*
 * Xamarin.Forms application root that sets up one global AutoMapper mapping between Tool and
 * ToolTransaction, starts on RootPage, and swaps the entire MainPage between a login screen and a
 * navigation-wrapped main menu. The static Instance lets other code trigger those swaps.
 */
using ToolManagement.Models;
using ToolManagement.Pages;

using Xamarin.Forms;
using AutoMapper;

namespace ToolManagement
{
    public partial class App : Application
    {
        /// <summary>
        /// Valid only while MainPage is a NavigationPage, as after LoadMainMenu; otherwise the cast
        /// throws.
        /// </summary>
        public NavigationPage MainNavigationPage => (NavigationPage)MainPage;

        public static App Instance { get; private set; }

        public App()
        {
            InitializeComponent();
            Instance = this;

            Mapper.Initialize(e =>
            {
                // ReverseMap also registers the ToolTransaction-to-Tool direction.
                e.CreateMap<Tool, ToolTransaction>().ReverseMap();
            });

            MainPage = new RootPage();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        public void LoadMainMenu()
        {
            MainPage mainPage = new MainPage();

            NavigationPage navigationPage = new NavigationPage(mainPage)
            {
                BarTextColor = Color.White
            };
            NavigationPage.SetHasNavigationBar(navigationPage, false);

            // Replacing MainPage discards the previous page stack.
            MainPage = navigationPage;
        }

        public void LoadLogin()
        {
            MainPage = new LoginPage();
        }
    }
}
