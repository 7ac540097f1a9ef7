using Android.App;
using Android.OS;
using Android.Scanner;
using RelativeLayout = Android.Widget.RelativeLayout;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ToolManagement.Droid
{
    [Activity(Label = "Tool Management", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        public static MainActivity Instance { get; private set; }

        /// <summary>
        /// The reader that scans; unset means the phone's dedicated scanner.
        /// </summary>
        public ScanningDevice ScanningDevice { get; set; }

        public BarcodeScannerConnectionState ConnectionState { get; private set; }

        private BarcodeReader reader;
        private CameraPreview activePreview;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Instance = this;

            Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }

        /// <summary>
        /// Connects the reader and starts scanning; each code read goes to the preview on screen.
        /// Only the dedicated scanner is fitted, so any other device is unavailable.
        /// </summary>
        public void setActiveReader(RelativeLayout container, CameraPreview preview)
        {
            activePreview = preview;
            if (ScanningDevice != ScanningDevice.MXScanner)
            {
                ConnectionState = BarcodeScannerConnectionState.Unavailable;
                return;
            }

            if (ConnectionState != BarcodeScannerConnectionState.Connected)
            {
                ConnectionState = BarcodeScannerConnectionState.Connecting;
                reader = new BarcodeReader();
                reader.Scanned += (sender, code) => activePreview?.OnBarcodeScanned(code);
                reader.Connect();
                ConnectionState = BarcodeScannerConnectionState.Connected;
            }
            reader.StartScan();
        }

        /// <summary>
        /// Stops scanning for the preview that leaves, and disconnects the reader when asked.
        /// </summary>
        public void releaseReader(bool disconnect, CameraPreview preview)
        {
            if (preview != activePreview || reader == null)
                return;

            activePreview = null;
            reader.StopScan();
            if (disconnect)
            {
                ConnectionState = BarcodeScannerConnectionState.Disconnecting;
                reader.Disconnect();
                reader = null;
                ConnectionState = BarcodeScannerConnectionState.Disconnected;
            }
        }
    }
}
