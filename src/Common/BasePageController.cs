/*
 * Gives the page controllers change notification for bindings, plus helpers to show and dismiss
 * the shared busy overlay and to post a toast. The subclasses shown call OnPropertyChanged from
 * their setters and pair each ShowHud with a HideHud on both the success and the failure path.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Plugin.Hud;

namespace ToolManagement.Common
{
    /// <summary>
    /// Base for the page controllers that pages bind to: change notification, the busy overlay and
    /// toasts.
    /// </summary>
    public class BasePageController : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Takes the name explicitly, so CallerMemberName does not fill in the caller's own member
        /// name.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        protected void ShowHud()
        {
            CrossHud.Current.Show();
        }

        protected void HideHud()
        {
            CrossHud.Current.Dismiss();
        }

        protected void Toast(string message)
        {
            ToastManager.Instance.ShowToast(message);
        }
    }
}
