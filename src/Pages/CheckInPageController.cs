/*
 * Backs the check-in screen: Init copies the tool's display fields, the date defaults to today and
 * CheckInCommand runs CheckIn. CheckIn copies the newest local record for the tool into a new
 * transaction, marks it checked in on the chosen date with no associate, saves it locally and,
 * with internet access, runs a full Sync. Either way the overlay is hidden, the button re-enabled
 * and the page popped; a failure also toasts the exception message.
 */
using System;
using ToolManagement.Common;
using ToolManagement.Controllers;
using ToolManagement.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ToolManagement.Pages
{
    public class CheckInPageController : BasePageController
    {
        private string toolId;
        private string serialNumber;
        private string description;
        private string status;
        private string outTo;
        private string jobName;
        private DateTime dateIn = DateTime.Today;
        private Command checkInCommand;
        private bool isCheckInButtonEnabled = true;

        /// <summary>
        /// Text setters ignore a change that differs only in case, so no notification fires for it.
        /// </summary>
        public string ToolId { get => toolId; private set { if (string.Equals(toolId, value, StringComparison.InvariantCultureIgnoreCase)) return; toolId = value; OnPropertyChanged(nameof(ToolId)); } }
        public string SerialNumber { get => serialNumber; private set { if (string.Equals(serialNumber, value, StringComparison.InvariantCultureIgnoreCase)) return; serialNumber = value; OnPropertyChanged(nameof(SerialNumber)); } }
        public string Description { get => description; private set { if (string.Equals(description, value, StringComparison.InvariantCultureIgnoreCase)) return; description = value; OnPropertyChanged(nameof(Description)); } }
        public string Status { get => status; private set { if (string.Equals(status, value, StringComparison.InvariantCultureIgnoreCase)) return; status = value; OnPropertyChanged(nameof(Status)); } }
        public string OutTo { get => outTo; private set { if (string.Equals(outTo, value, StringComparison.InvariantCultureIgnoreCase)) return; outTo = value; OnPropertyChanged(nameof(OutTo)); } }
        public string JobName { get => jobName; private set { if (string.Equals(jobName, value, StringComparison.InvariantCultureIgnoreCase)) return; jobName = value; OnPropertyChanged(nameof(JobName)); } }
        /// <summary>
        /// The only public setter, for the date picker binding.
        /// </summary>
        public DateTime DateIn { get => dateIn; set { if (dateIn == value) return; dateIn = value; OnPropertyChanged(nameof(DateIn)); } }
        public Command CheckInCommand { get => checkInCommand; private set { if (Equals(checkInCommand, value)) return; checkInCommand = value; OnPropertyChanged(nameof(CheckInCommand)); } }
        public bool IsCheckInButtonEnabled { get => isCheckInButtonEnabled; private set { if (isCheckInButtonEnabled == value) return; isCheckInButtonEnabled = value; OnPropertyChanged(nameof(IsCheckInButtonEnabled)); } }

        /// <summary>
        /// Status takes the printed label, not the stored enum name.
        /// </summary>
        public static CheckInPageController Init(Tool tool)
        {
            return new CheckInPageController
            {
                ToolId = tool.ToolId,
                SerialNumber = tool.Serial,
                Description = tool.Description,
                Status = tool.PrintedStatus(),
                OutTo = tool.OutTo,
                JobName = tool.JobName
            };
        }
        private CheckInPageController()
        {
            CheckInCommand = new Command(CheckIn);
        }

        public async void CheckIn()
        {
            // Disabled while saving so that a second tap cannot add a duplicate transaction.
            IsCheckInButtonEnabled = false;
            ShowHud();
            try
            {
                // The new transaction starts as a copy of the newest transaction or tool record.
                var prevTransaction = await DatabaseController.Instance.GetNewestTransactionOrTool(ToolId);
                // Fields the mapping copies, such as job and rental data, carry over unless
                // overwritten below.
                var transaction = AutoMapper.Mapper.Map<ToolTransaction>(prevTransaction);
                // This also fixes Milliseconds, the value the server uses to name a rejected
                // transaction.
                transaction.PerformedOn = DateTime.Now;
                transaction.Action = ToolAction.CheckIn;
                transaction.SetStatus(ToolStatus.CheckedIn);
                transaction.DateIn = DateIn.ToJulian();
                transaction.OutTo = null;
                transaction.AssociateId = 0;
                transaction.AssociateName = null;
                // With no one signed in UserClaims is null, so this throws and the catch toasts
                // the message.
                transaction.User = MellavioContext.Instance.UserClaims.Name;
                transaction.DateUpdated = DateTime.Now.ToJulian();

                // Saved on the phone first; synchronized now only when on line.
                await DatabaseController.Instance.AddToolTransaction(transaction);

                // Offline, the transaction waits for the next Synchronize; if Sync throws, the
                // saved transaction stays on the phone.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    await SyncController.Instance.Sync();

                HideHud();
                IsCheckInButtonEnabled = true;

                await App.Instance.MainNavigationPage.PopAsync();
            }
            catch (Exception ex)
            {
                HideHud();
                IsCheckInButtonEnabled = true;

                // The page is popped on failure too, then the message shown.
                await App.Instance.MainNavigationPage.PopAsync();
                Toast(ex.Message);
            }
        }
    }
}
