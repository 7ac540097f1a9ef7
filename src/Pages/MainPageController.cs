/*
 * Drives the main page: it holds the bindable texts, colours and enabled flags for the page's
 * buttons and turns each button press into a navigation, scan, sync or logout action. OnAppearing
 * disables the buttons and, when SyncController asks for it, runs a first download under a HUD. It
 * then subscribes to connectivity changes, requests camera permission, counts the stored
 * transactions and fills the three status buttons before enabling the buttons again. Each
 * per-action enabled flag is derived by ANDing AreButtonsEnabled with a private capability flag,
 * so the setters on both sides raise the derived property's change notice. OnDisappearing removes
 * the connectivity handler that OnAppearing added.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using ToolManagement.Common;
using ToolManagement.Controllers;
using ToolManagement.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ToolManagement.Pages
{
    public class MainPageController : ToolManagement.Common.BasePageController
    {
        string checkedOutToolsButtonText;
        /// <summary>
        /// The setter ignores a value that is ordinally equal to the current one, so bindings are
        /// only notified on a real change; a change in letter case still counts as a change.
        /// </summary>
        public string CheckedOutToolsButtonText
        {
            get { return checkedOutToolsButtonText; }
            set
            {
                if (string.Equals(checkedOutToolsButtonText, value,  StringComparison.Ordinal))
                {
                    return;
                }
                checkedOutToolsButtonText = value;
                RaisePropertyChanged(nameof(CheckedOutToolsButtonText));
            }
        }
  
        Color checkedOutToolsButtonColor;
        public Color CheckedOutToolsButtonColor
        {
            get { return checkedOutToolsButtonColor; }
            set
            {
                if (checkedOutToolsButtonColor == value)
                {
                    return;
                }
                checkedOutToolsButtonColor = value;
                RaisePropertyChanged(nameof(CheckedOutToolsButtonColor));
            }
        }

        string maintenanceToolsButtonText;
        public string MaintenanceToolsButtonText
        {
            get { return maintenanceToolsButtonText; }
            set
            {
                if (string.Equals(maintenanceToolsButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }
                maintenanceToolsButtonText = value;
                RaisePropertyChanged(nameof(MaintenanceToolsButtonText));
            }
        }

        Color maintenanceToolsButtonColor;
        public Color MaintenanceToolsButtonColor
        {
            get { return maintenanceToolsButtonColor; }
            set
            {
                if (maintenanceToolsButtonColor == value)
                {
                    return;
                }
                maintenanceToolsButtonColor = value;
                RaisePropertyChanged(nameof(MaintenanceToolsButtonColor));
            }
        }

        string outOfServiceToolsButtonText;
        public string OutOfServiceToolsButtonText
        {
            get { return outOfServiceToolsButtonText; }
            set
            {
                if (string.Equals(outOfServiceToolsButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }
                outOfServiceToolsButtonText = value;
                RaisePropertyChanged(nameof(OutOfServiceToolsButtonText));
            }
        }

        Color outOfServiceToolsButtonColor;
        public Color OutOfServiceToolsButtonColor
        {
            get { return outOfServiceToolsButtonColor; }
            set
            {
                if (outOfServiceToolsButtonColor == value)
                {
                    return;
                }
                outOfServiceToolsButtonColor = value;
                RaisePropertyChanged(nameof(OutOfServiceToolsButtonColor));
            }
        }
  
        /// <summary>
        /// Starts false, so every action button stays disabled until the first OnAppearing has
        /// finished.
        /// </summary>
        bool areButtonsEnabled = false;
        public bool AreButtonsEnabled
        {
            get { return areButtonsEnabled; }
            // Only OnAppearing toggles this, turning it off at the start of its work and back on
            // at the end.
            private set
            {
                if (areButtonsEnabled == value)
                {
                    return;
                }
                areButtonsEnabled = value;
                // The three derived flags have no setters of their own, so a bound button only
                // re-reads them when a notice is raised here; without these lines the buttons
                // would keep their old enabled state.
                RaisePropertyChanged(nameof(IsReviewTransactionsEnabled));
                RaisePropertyChanged(nameof(IsSynchronizeEnabled));
                RaisePropertyChanged(nameof(IsScanToolEnabled));
                RaisePropertyChanged(nameof(AreButtonsEnabled));
            }
        }
        public bool IsReviewTransactionsEnabled
        {
            // For example, with the buttons enabled but no stored transactions this is false, so
            // the review button stays off.
            get { return AreButtonsEnabled && HasTransactions; }
        }
        public bool IsSynchronizeEnabled
        {
            get { return AreButtonsEnabled && CanSynchronize; }
        }
        public bool IsScanToolEnabled
        {
            get { return AreButtonsEnabled && CanScanTool; }
        }


        /// <summary>
        /// Kept as the exact inverse of CanSynchronize by ConnectivityChanged, so the warning shows
        /// whenever sync is unavailable.
        /// </summary>
        bool isNoInternetWarningVisible = false;
        public bool IsNoInternetWarningVisible
        {
            get { return isNoInternetWarningVisible; }
            set
            {
                if (isNoInternetWarningVisible == value)
                {
                    return;
                }
                isNoInternetWarningVisible = value;
                RaisePropertyChanged(nameof(IsNoInternetWarningVisible));
            }
        }


        Command checkedOutToolListCommand;
        /// <summary>
        /// The command properties are assigned once in the constructor and have private setters, so
        /// bindings see a single Command instance for the controller's lifetime.
        /// </summary>
        public Command CheckedOutToolListCommand
        {
            get { return checkedOutToolListCommand; }
            private set
            {
                if (object.Equals(checkedOutToolListCommand, value))
                {
                    return;
                }
                checkedOutToolListCommand = value;
                RaisePropertyChanged(nameof(CheckedOutToolListCommand));
            }
        }

        Command maintenanceToolListCommand;
        public Command MaintenanceToolListCommand
        {
            get { return maintenanceToolListCommand; }
            private set
            {
                if (object.Equals(maintenanceToolListCommand, value))
                {
                    return;
                }
                maintenanceToolListCommand = value;
                RaisePropertyChanged(nameof(MaintenanceToolListCommand));
            }
        }

        Command outOfServiceCommand;
        public Command OutOfServiceCommand
        {
            get { return outOfServiceCommand; }
            private set
            {
                if (object.Equals(outOfServiceCommand, value))
                {
                    return;
                }
                outOfServiceCommand = value;
                RaisePropertyChanged(nameof(OutOfServiceCommand));
            }
        }


        bool hasTransactions = false;
        /// <summary>
        /// This is private and is read only through IsReviewTransactionsEnabled, which is why its
        /// setter also notifies that property.
        /// </summary>
        bool HasTransactions
        {
            get { return hasTransactions; }
            set
            {
                if (hasTransactions == value)
                {
                    return;
                }
                hasTransactions = value;
                RaisePropertyChanged(nameof(IsReviewTransactionsEnabled));
                RaisePropertyChanged(nameof(HasTransactions));
            }
        }

        bool canSynchronize = false;
        bool CanSynchronize
        {
            get { return canSynchronize; }
            set
            {
                if (canSynchronize == value)
                {
                    return;
                }
                canSynchronize = value;
                RaisePropertyChanged(nameof(IsSynchronizeEnabled));
                RaisePropertyChanged(nameof(CanSynchronize));
            }
        }

        bool canScanTool = false;
        bool CanScanTool
        {
            get { return canScanTool; }
            set
            {
                if (canScanTool == value)
                {
                    return;
                }
                canScanTool = value;
                RaisePropertyChanged(nameof(IsScanToolEnabled));
                RaisePropertyChanged(nameof(CanScanTool));
            }
        }
        /// <summary>
        /// The three status buttons' texts and colours are filled each time the page appears.
        /// </summary>
        public static MainPageController Init()
        {
            return new MainPageController();
        }
        public MainPageController() : base()
        {
            // The commands are created before the page binds to them, so the status buttons work
            // as soon as they are enabled.
            CheckedOutToolListCommand = new Command(OnCheckedOutToolListCommand);
            MaintenanceToolListCommand = new Command(OnMaintenanceToolListCommand);
            OutOfServiceCommand = new Command(OnOutOfServiceCommand);
        }
        /// <summary>
        /// The tool groups behind the three status buttons.
        /// </summary>
        static readonly Predicate<Tool> CheckedOutTools = t => t.GetStatus() == ToolStatus.CheckedOutToAssociate;
        /// <summary>
        /// The maintenance group covers two statuses, and because the predicate uses OR a tool in
        /// either status is counted once.
        /// </summary>
        static readonly Predicate<Tool> MaintenanceTools = t => t.GetStatus() == ToolStatus.CheckedOutForMaintenance || t.GetStatus() == ToolStatus.CheckOutForCalibration;
        /// <summary>
        /// This group depends on the reason text and not on status, so a tool can fall in both this
        /// group and one of the others and be counted on both buttons.
        /// </summary>
        static readonly Predicate<Tool> OutOfServiceTools = t => !string.IsNullOrWhiteSpace(t.OutOfServiceReason);

        /// <summary>
        /// Each status command pushes a ToolListPage filtered by the matching group predicate.
        /// </summary>
        public async void OnCheckedOutToolListCommand()
        {
            await App.Instance.MainNavigationPage.PushAsync(new ToolListPage(CheckedOutTools));
        }
        public async void OnMaintenanceToolListCommand()
        {
            await App.Instance.MainNavigationPage.PushAsync(new ToolListPage(MaintenanceTools));
        }
        public async void OnOutOfServiceCommand()
        {
            await App.Instance.MainNavigationPage.PushAsync(new ToolListPage(OutOfServiceTools));
        }
        #region Actions
        public async void OnAppearing()
        {
            // OnAppearing runs every time the page reappears, so the buttons go off and come back
            // on after each return from another page.
            AreButtonsEnabled = false;
            await Task.Delay(333);
            // The first download runs only when ShouldInit reports true, and the HUD covers it.
            if (await SyncController.Instance.ShouldInit())
            {
                ShowHud();
                // A failed download is reported as a toast, and startup goes on with what the
                // phone already holds.
                try
                {
                    await SyncController.Instance.Init();
                }
                catch (Exception ex)
                {
                    Toast(ex.Message);
                }
                HideHud();
            }
            // Each OnAppearing adds one handler and each OnDisappearing removes one, so the two
            // calls must stay paired or the handler fires more than once per change.
            Connectivity.ConnectivityChanged += ConnectivityChanged;
            // The direct call sets both flags from the current network state instead of waiting
            // for the first change event.
            ConnectivityChanged();
            // This is false when the permission is denied or when checking or requesting it
            // throws.
            CanScanTool = await InitCamera();
            int toolTransactionCount = await DatabaseController.Instance.GetToolTransactionCount();
            HasTransactions = toolTransactionCount > 0;
            await UpdateStatusButtons();

            // This line is reached only after every await above has completed.
            AreButtonsEnabled = true;
        }

        public void OnDisappearing()
        {
            Connectivity.ConnectivityChanged -= ConnectivityChanged;
        }

        /// <summary>
        /// The scanned barcode is looked up. A match opens the check-in or check-out page, and a
        /// miss returns to the root page with a toast. The scan page is then removed in both cases.
        /// </summary>
        public async void Scan()
        {
            string barcode = await ScanPage.ScanBarcode();
            Tool tool = await DatabaseController.Instance.GetNewestTransactionOrTool(barcode);
            if (tool != null)
            {
                await ShowCheckPage(tool);
            }
            else
            {
                // The app pops to the root page before showing the toast, so the user lands back
                // on the main page.
                await App.Instance.MainNavigationPage.PopToRootAsync();
                Toast("Invalid Tool Id");
            }
            // RemoveScanPage is not awaited, so Scan returns while the removal is still pending.
            RemoveScanPage();
        }
        public async void ToolList()
      {
            ToolListPage page = new ToolListPage();
            await App.Instance.MainNavigationPage.PushAsync(page);
        }
        public async void OnReviewTransactions()
        {
            ReviewTransactionsPage page = new ReviewTransactionsPage();
            await App.Instance.MainNavigationPage.PushAsync(page);
        }
        public async Task OnSynchronize()
        {
            // DisplayAlert returns true only when the user chooses Sync.
            var result = await App.Instance.MainNavigationPage.DisplayAlert("Synchronize?", "This action will take a while.", "Sync", "Cancel");
            if(!result)
            {
                return;
            }
            ShowHud();
            // A null or whitespace message, including an empty summary string, produces no toast.
            string message = null;
            try
            {
                SyncSummary summary = await SyncController.Instance.Sync();
                int toolTransactionCount = await DatabaseController.Instance.GetToolTransactionCount();
                // The transactions are recounted after the sync so the review button reflects what
                // the sync left in the database.
                HasTransactions = toolTransactionCount > 0;
                message = summary.ToString();
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                // HideHud sits in the finally block so the HUD is hidden whether the sync succeeds
                // or throws.
                HideHud();
                if(!string.IsNullOrWhiteSpace(message))
                {
                    Toast(message);
                }
            }

        }
        public async Task OnLogout()
        {
            var result = await App.Instance.MainNavigationPage.DisplayAlert("Log out", "Are you sure you wish to continue?", "Log out", "Cancel");
            if (!result)
            {
                return;
            }
            // Logout finishes before the login page is loaded.
            await AuthenticationController.Instance.Logout();
            App.Instance.LoadLogin();
        }
        public async Task OnDebug()
        {
            // The selected category is not used here.
            await SelectCategoryPage.Select();
        }
        #endregion
        #region Helpers
        async void RemoveScanPage()
        {
            // After a short wait, the first ScanPage in the navigation stack is removed.
            await Task.Delay(100);
            App.Instance.MainNavigationPage.RemoveFirstInstanceOfPage<ScanPage>();
        }
        async Task ShowCheckPage(Tool tool)
        {
            // Only a CheckedIn tool goes to check-out, and every other status goes to check-in.
            if (tool.GetStatus() != ToolStatus.CheckedIn)
            {
                await App.Instance.MainNavigationPage.PushAsync(new CheckInPage(tool));
            }
            else
            {
                await App.Instance.MainNavigationPage.PushAsync(new CheckOutPage(tool));
            }
        }
        async Task UpdateStatusButtons()
        {
            // All tools are loaded once, and every group filters the same list.
            var tools = await ToolListPageController.LoadTools(t => true);
            // A tool is late when its due date is before today.
            Func<Predicate<Tool>, int> late = group => tools.FindAll(group).FindAll(t => t.DueDate.ToJulianDate() < DateTime.Today).Count;
            // For example, if three checked-out tools exist and one of them was due yesterday,
            // checkedOutLate is 1, because a tool due today is not counted; a button shows only
            // its late count, not the group's size.
            int checkedOutLate = late(CheckedOutTools), maintenanceLate = late(MaintenanceTools), outOfServiceLate = late(OutOfServiceTools);
            CheckedOutToolsButtonText = $"Checked Out ({checkedOutLate} late)";
            // The error colour is used when at least one tool in the group is late, and the
            // primary colour otherwise.
            CheckedOutToolsButtonColor = checkedOutLate > 0 ? C.Colors.ErrorCollor : C.Colors.PrimaryCollor;
            MaintenanceToolsButtonText = $"Maintenance ({maintenanceLate} late)";
            MaintenanceToolsButtonColor = maintenanceLate > 0 ? C.Colors.ErrorCollor : C.Colors.PrimaryCollor;
            OutOfServiceToolsButtonText = $"Out of Service ({outOfServiceLate} late)";
            OutOfServiceToolsButtonColor = outOfServiceLate > 0 ? C.Colors.ErrorCollor : C.Colors.PrimaryCollor;
        }
        /// <summary>
        /// This overload adapts the event signature to the parameterless version, so the event and
        /// the initial call in OnAppearing run the same code.
        /// </summary>
        void ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            ConnectivityChanged();
        }
        void ConnectivityChanged()
        {
            // Only full Internet access allows sync; any other NetworkAccess value disables it and
            // shows the warning.
            CanSynchronize = Connectivity.NetworkAccess == NetworkAccess.Internet;
            IsNoInternetWarningVisible = Connectivity.NetworkAccess != NetworkAccess.Internet;
        }
        async Task<bool> InitCamera()
        {
            try
            {
                // The existing status is checked first, and the user is prompted only when it is
                // not already granted.
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (status != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                    // If the result lacks a camera entry, status keeps its earlier non-granted
                    // value and the method returns false.
                    if (results.ContainsKey(Permission.Camera))
                        status = results[Permission.Camera];
                }

                return status == PermissionStatus.Granted;
            }
            catch (Exception)
            {
                // Any exception from the permission plugin is treated as no camera access.
                return false;
            }
        }
        #endregion
    }
}
