/*
 * Resolves the shared IShowToast through the Xamarin.Forms DependencyService on first use and
 * returns that cached object after that; a null result is retried on the next access.
 */
using Xamarin.Forms;

namespace ToolManagement.Common
{
    public static class ToastManager
    {
        private static IShowToast _instance;
        public static IShowToast Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = DependencyService.Get<IShowToast>();
                }
                return _instance;
            }
        }
    }
}
