/*
 * Backs the login screen: typing in either field re-checks whether Log in is offered, and
 * LoginCommand runs Login, which disables the button, shows the overlay and calls
 * AuthenticationController. Success loads the main menu; failure hides the overlay, sets the
 * button from the fields again and toasts the reason.
 */
using System;
using ToolManagement.Common;
using ToolManagement.Controllers;
using Xamarin.Forms;

namespace ToolManagement.Pages
{
    public class LoginPageController : BasePageController
    {
        private string username;
        private string password;
        /// <summary>
        /// Starts false, so the button stays off until both fields qualify.
        /// </summary>
        private bool isLoginEnabled;
        private Command loginCommand;

        /// <summary>
        /// Compared ordinally, so a change of case alone counts as a change.
        /// </summary>
        public string Username { get => username; set { if (string.Equals(username, value, StringComparison.Ordinal)) return; username = value; OnPropertyChanged(nameof(Username)); EvaluateData(); } }
        public string Password { get => password; set { if (string.Equals(password, value, StringComparison.Ordinal)) return; password = value; OnPropertyChanged(nameof(Password)); EvaluateData(); } }
        public bool IsLoginEnabled { get => isLoginEnabled; private set { if (isLoginEnabled == value) return; isLoginEnabled = value; OnPropertyChanged(nameof(IsLoginEnabled)); } }
        public Command LoginCommand { get => loginCommand; private set { if (Equals(loginCommand, value)) return; loginCommand = value; OnPropertyChanged(nameof(LoginCommand)); } }

        public static LoginPageController Init()
        {
            return new LoginPageController();
        }

        private LoginPageController()
        {
            LoginCommand = new Command(Login);
        }

        /// <summary>
        /// On success the main menu replaces this page; a failure is toasted and the page stays.
        /// </summary>
        public async void Login()
        {
            // Off during the call so that a second tap cannot start another login.
            IsLoginEnabled = false;
            ShowHud();
            try
            {
                await AuthenticationController.Instance.Login(Username, Password);
                HideHud();
                App.Instance.LoadMainMenu();
            }
            catch (Exception ex)
            {
                HideHud();
                // Turns the button back on only if the fields still qualify.
                EvaluateData();
                Toast(ex.Message);
            }
        }

        /// <summary>
        /// A user name of only spaces does not count, but any non-empty password does, spaces
        /// included.
        /// </summary>
        private void EvaluateData()
        {
            // Log in is offered only once both a user name and a password are typed.
            IsLoginEnabled = !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrEmpty(Password);
        }
    }
}
