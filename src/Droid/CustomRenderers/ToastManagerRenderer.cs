/*
 * Registered as the Android IShowToast dependency. It shows each message as a long toast.
 */
using Android.Widget;
using ToolManagement.Common;

[assembly: Xamarin.Forms.Dependency(typeof(ToolManagement.Droid.CustomRenderers.ToastManagerRenderer))]

namespace ToolManagement.Droid.CustomRenderers
{
    public class ToastManagerRenderer: IShowToast
    {
        public ToastManagerRenderer()
        {
        }

        public void ShowToast(string message)
        {
            // The application context is used, so no activity reference is needed.
            var context = Android.App.Application.Context;

            Toast.MakeText(context, message, ToastLength.Long).Show();
        }
    }
}
