using System;
using Xamarin.Forms;

namespace ToolManagement
{
    /// <summary>
    /// The scanner's view; the platform's reader hands each code it reads to OnBarcodeScanned.
    /// </summary>
    public class CameraPreview : View
    {
        public event EventHandler<string> BarcodeScanned;

        public void OnBarcodeScanned(string code)
        {
            BarcodeScanned?.Invoke(this, code);
        }
    }
}
