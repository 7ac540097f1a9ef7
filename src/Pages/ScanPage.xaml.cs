using System.Threading.Tasks;
using ToolManagement.Common;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanPage : BasePage
    {
        readonly TaskCompletionSource<string> barcode = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        public ScanPage()
        {
            InitializeComponent();
            preview.BarcodeScanned += (sender, code) => barcode.TrySetResult(code);
        }

        /// <summary>
        /// Shows the scanner and gives the first code read, or null when the user goes back. The
        /// page stays on the stack for the caller to remove.
        /// </summary>
        public static async Task<string> ScanBarcode()
        {
            var page = new ScanPage();
            await App.Instance.MainNavigationPage.PushAsync(page);
            return await page.barcode.Task;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            barcode.TrySetResult(null);
        }
    }
}
