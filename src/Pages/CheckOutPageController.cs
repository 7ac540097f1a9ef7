/*
 * Backs a tool check-out screen: it holds the tool, job, associate, status and rental fields the
 * page binds to, and writes a new check-out transaction from them. Init copies the tool's details
 * into a fresh instance. From then on every property change passes through WhenPropertyChanged,
 * which re-decides whether check-out is allowed and, for the job and the rental properties, reruns
 * UpdateRates to recompute which rental controls are editable and what the rates are. The job and
 * associate come from the two commands, which open picker pages and store the result. CheckOut
 * reloads the job, the associate and the newest record for the tool, builds the transaction, saves
 * it, syncs when online and leaves the page.
 */
using System;
using System.Collections.Generic;
using ToolManagement.Common;
using ToolManagement.Controllers;
using ToolManagement.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ToolManagement.Pages
{
    public class CheckOutPageController : BasePageController
    {
        private string toolId;
        private string serialNumber;
        private string description;
        private string value;
        /// <summary>
        /// Null until a job is picked through JobSelectedCommand; EvaluateData checks it, and
        /// UpdateRates reads its Value.
        /// </summary>
        private long? jobInternalId;
        /// <summary>
        /// Prompt text shown in place of a job name until one is chosen; associateName below works
        /// the same way.
        /// </summary>
        private string jobName = "select a job";
        private string projectManager;
        private string rentalKicker;
        private List<Tuple<ToolStatus, string>> toolStatuses;
        private ToolStatus toolStatus;
        private int toolStatusSelectedIndex;
        private DateTime dateOut = DateTime.Today;
        private long? associateId;
        private string associateName = "select an associate";
        private bool chargeRental;
        private bool overrideRates;
        /// <summary>
        /// Rates and flat fee are in whole currency units; CheckOut multiplies overridden ones by
        /// 100 when storing them, so a flat fee of 25.50 is stored as 2550.
        /// </summary>
        private decimal dailyRate;
        private decimal weeklyRate;
        private decimal monthlyRate;
        private decimal flatFee;
        private Command jobSelectedCommand;
        private Command associateSelectedCommand;
        /// <summary>
        /// Enablement flags recomputed by UpdateRates, WhenPropertyChanged and EvaluateData;
        /// IsCheckOutButtonEnabled can only be set from inside this class.
        /// </summary>
        private bool isChargeRentalEnabled;
        private bool isOverrideRatesEnabled;
        private bool areRatesEnabled;
        private bool isFlatFeeEnabled;
        private bool isCheckOutButtonEnabled;

        /// <summary>
        /// Each setter returns early when the value is unchanged, so PropertyChanged fires only on
        /// a real change. String setters compare case-insensitively, so going from "abc" to "ABC"
        /// is neither stored nor announced.
        /// </summary>
        public string ToolId { get => toolId; private set { if (string.Equals(toolId, value, StringComparison.InvariantCultureIgnoreCase)) return; toolId = value; OnPropertyChanged(nameof(ToolId)); } }
        public string SerialNumber { get => serialNumber; private set { if (string.Equals(serialNumber, value, StringComparison.InvariantCultureIgnoreCase)) return; serialNumber = value; OnPropertyChanged(nameof(SerialNumber)); } }
        public string Description { get => description; private set { if (string.Equals(description, value, StringComparison.InvariantCultureIgnoreCase)) return; description = value; OnPropertyChanged(nameof(Description)); } }
        public string Value { get => value; private set { if (string.Equals(this.value, value, StringComparison.InvariantCultureIgnoreCase)) return; this.value = value; OnPropertyChanged(nameof(Value)); } }

        public long? JobInternalId { get => jobInternalId; private set { if (jobInternalId == value) return; jobInternalId = value; OnPropertyChanged(nameof(JobInternalId)); } }
        public string JobName { get => jobName; set { if (string.Equals(jobName, value, StringComparison.InvariantCultureIgnoreCase)) return; jobName = value; OnPropertyChanged(nameof(JobName)); } }
        public string ProjectManager { get => projectManager; private set { if (string.Equals(projectManager, value, StringComparison.InvariantCultureIgnoreCase)) return; projectManager = value; OnPropertyChanged(nameof(ProjectManager)); } }
        public string RentalKicker { get => rentalKicker; private set { if (string.Equals(rentalKicker, value, StringComparison.InvariantCultureIgnoreCase)) return; rentalKicker = value; OnPropertyChanged(nameof(RentalKicker)); } }

        /// <summary>
        /// The list is compared by reference, so assigning a new list with the same items still
        /// raises a change.
        /// </summary>
        public List<Tuple<ToolStatus, string>> ToolStatuses { get => toolStatuses; private set { if (Equals(toolStatuses, value)) return; toolStatuses = value; OnPropertyChanged(nameof(ToolStatuses)); } }
        public ToolStatus ToolStatus { get => toolStatus; set { if (toolStatus == value) return; toolStatus = value; OnPropertyChanged(nameof(ToolStatus)); } }
        public int ToolStatusSelectedIndex { get => toolStatusSelectedIndex; set { if (toolStatusSelectedIndex == value) return; toolStatusSelectedIndex = value; OnPropertyChanged(nameof(ToolStatusSelectedIndex)); } }
        public DateTime DateOut { get => dateOut; set { if (dateOut == value) return; dateOut = value; OnPropertyChanged(nameof(DateOut)); } }

        public long? AssociateId { get => associateId; private set { if (associateId == value) return; associateId = value; OnPropertyChanged(nameof(AssociateId)); } }
        public string AssociateName { get => associateName; set { if (string.Equals(associateName, value, StringComparison.InvariantCultureIgnoreCase)) return; associateName = value; OnPropertyChanged(nameof(AssociateName)); } }

        public bool ChargeRental { get => chargeRental; set { if (chargeRental == value) return; chargeRental = value; OnPropertyChanged(nameof(ChargeRental)); } }
        public bool OverrideRates { get => overrideRates; set { if (overrideRates == value) return; overrideRates = value; OnPropertyChanged(nameof(OverrideRates)); } }
        public decimal DailyRate { get => dailyRate; set { if (dailyRate == value) return; dailyRate = value; OnPropertyChanged(nameof(DailyRate)); } }
        public decimal WeeklyRate { get => weeklyRate; set { if (weeklyRate == value) return; weeklyRate = value; OnPropertyChanged(nameof(WeeklyRate)); } }
        public decimal MonthlyRate { get => monthlyRate; set { if (monthlyRate == value) return; monthlyRate = value; OnPropertyChanged(nameof(MonthlyRate)); } }
        public decimal FlatFee { get => flatFee; set { if (flatFee == value) return; flatFee = value; OnPropertyChanged(nameof(FlatFee)); } }

        public Command JobSelectedCommand { get => jobSelectedCommand; private set { if (Equals(jobSelectedCommand, value)) return; jobSelectedCommand = value; OnPropertyChanged(nameof(JobSelectedCommand)); } }
        public Command AssociateSelectedCommand { get => associateSelectedCommand; private set { if (Equals(associateSelectedCommand, value)) return; associateSelectedCommand = value; OnPropertyChanged(nameof(AssociateSelectedCommand)); } }

        public bool IsChargeRentalEnabled { get => isChargeRentalEnabled; set { if (isChargeRentalEnabled == value) return; isChargeRentalEnabled = value; OnPropertyChanged(nameof(IsChargeRentalEnabled)); } }
        public bool IsOverrideRatesEnabled { get => isOverrideRatesEnabled; set { if (isOverrideRatesEnabled == value) return; isOverrideRatesEnabled = value; OnPropertyChanged(nameof(IsOverrideRatesEnabled)); } }
        public bool AreRatesEnabled { get => areRatesEnabled; set { if (areRatesEnabled == value) return; areRatesEnabled = value; OnPropertyChanged(nameof(AreRatesEnabled)); } }
        public bool IsFlatFeeEnabled { get => isFlatFeeEnabled; set { if (isFlatFeeEnabled == value) return; isFlatFeeEnabled = value; OnPropertyChanged(nameof(IsFlatFeeEnabled)); } }
        public bool IsCheckOutButtonEnabled { get => isCheckOutButtonEnabled; private set { if (isCheckOutButtonEnabled == value) return; isCheckOutButtonEnabled = value; OnPropertyChanged(nameof(IsCheckOutButtonEnabled)); } }


        /// <summary>
        /// The object initializer runs after the private constructor has attached
        /// WhenPropertyChanged, so these assignments already go through it. None of them triggers
        /// UpdateRates, so no rate lookup happens before a job is chosen. The value is formatted to
        /// text here; UpdateRates and CheckOut read the numeric value again from the database.
        /// </summary>
        public static CheckOutPageController Init(Tool tool)
        {
            return new CheckOutPageController
            {
                ToolId = tool.ToolId,
                SerialNumber = tool.Serial,
                Description = tool.Description,
                Value = tool.Value.ToMellavioCurrency(),
                IsCheckOutButtonEnabled = false
            };
        }
        private CheckOutPageController()
        {
            JobSelectedCommand = new Command(OnJobSelectedCommand);
            AssociateSelectedCommand = new Command(OnAssociateSelectedCommand);
            // Attached before the defaults below are assigned, so those assignments also reach
            // WhenPropertyChanged; with no job or associate yet, EvaluateData keeps the check-out
            // button off.
            PropertyChanged += WhenPropertyChanged;

            // The field already starts at 0, so the guard returns early and no change is raised;
            // index 0 matches the first entry of ToolStatuses, which is also the status set next.
            ToolStatusSelectedIndex = 0;
            ToolStatus = ToolStatus.CheckedOutToAssociate;

            // Three check-out statuses, each paired with its display text; OnStatusChanged reads
            // Item1 back from the picked pair.
            ToolStatuses = new List<Tuple<ToolStatus, string>>
            {
                new Tuple<ToolStatus, string>(ToolStatus.CheckedOutToAssociate, ToolStatus.CheckedOutToAssociate.PrintedStatus()),
                new Tuple<ToolStatus, string>(ToolStatus.CheckedOutForMaintenance, ToolStatus.CheckedOutForMaintenance.PrintedStatus()),
                new Tuple<ToolStatus, string>(ToolStatus.CheckOutForCalibration, ToolStatus.CheckOutForCalibration.PrintedStatus())
            };
        }

        /// <summary>
        /// Handles every change on this controller, including ones it raises itself, so a single
        /// set can cascade into further changes and further UpdateRates calls.
        /// </summary>
        private void WhenPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // EvaluateData only writes IsCheckOutButtonEnabled, so skipping that property stops
            // its own change from causing a second evaluation.
            switch (e.PropertyName)
            {
                case nameof(IsCheckOutButtonEnabled):
                    break;
                default:
                    EvaluateData();
                    break;
            }

            // Only these four properties recompute rates; editing DailyRate, WeeklyRate or
            // MonthlyRate directly does not call UpdateRates, so those edits stay until one of
            // these changes.
            switch (e.PropertyName)
            {
                case nameof(ChargeRental):
                    // enable override rates if the rental is going to be charged, otherwise it remain disabled
                    if (ChargeRental) IsOverrideRatesEnabled = true;
                    // if rental will no be charged, then the rates are simple not overridden
                    else
                    {
                        // Clearing OverrideRates raises its own change, which runs UpdateRates
                        // once more besides the call below.
                        IsOverrideRatesEnabled = false;
                        OverrideRates = false;
                    }
                    UpdateRates();
                    break;
                case nameof(JobInternalId):
                    UpdateRates();
                    break;
                case nameof(OverrideRates):
                    UpdateRates();
                    break;
                case nameof(FlatFee):
                    UpdateRates();
                    break;
            }
        }

        /// <summary>
        /// Needs both a job and an associate, since the Value reads below throw otherwise;
        /// EvaluateData enables the button only when both are set. On success and on failure alike
        /// the page is popped.
        /// </summary>
        public async void CheckOut()
        {
            // Disabled first so a second tap cannot start another check-out while the awaits below
            // are pending.
            IsCheckOutButtonEnabled = false;
            ShowHud();
            try
            {
                // All three lookups come before AddToolTransaction, so a failure here means
                // nothing is added.
                var prevTransaction = await DatabaseController.Instance.GetNewestTransactionOrTool(ToolId);
                var job = await DatabaseController.Instance.GetJob(JobInternalId.Value);
                var associate = await DatabaseController.Instance.GetAssociate(AssociateId.Value);

                // The new record starts as a mapping of the newest transaction or tool; fields not
                // overwritten below keep the mapped values, and transaction.Value used later comes
                // from that mapping.
                var transaction = AutoMapper.Mapper.Map<ToolTransaction>(prevTransaction);
                transaction.PerformedOn = DateTime.Now;
                transaction.JobInternalId = job.InternalId;
                transaction.JobId = job.JobId;
                transaction.JobName = job.JobName;
                transaction.ProjectManagerId = job.ProjectManagerId;
                transaction.ProjectManager = job.ProjectManager;
                transaction.RentKicker = job.RentalKicker;
                transaction.RentMaxPerc = job.MaxRental;
                transaction.RentPercent = job.RentalPercent;
                transaction.GenContractor = job.GenCont;
                transaction.ContInternalId = job.GenContIntId;
                transaction.SetStatus(ToolStatus);
                transaction.Action = ToolAction.CheckOut;
                transaction.DateOut = DateOut.ToJulian();
                transaction.DueDate = DateTime.Now.ToJulian();
                transaction.OutTo = associate.Name;
                transaction.AssociateId = associate.InternalId;
                transaction.AssociateName = associate.Name;

                transaction.User = MellavioContext.Instance.UserClaims.Name;
                transaction.DateUpdated = DateTime.Now.ToJulian();

                // Rent amounts are stored in hundredths. With rental off, no rent amount is set
                // here, so they keep what the mapping produced.
                transaction.RentFlag = ChargeRental;
                transaction.RentOverride = OverrideRates;
                if (transaction.RentFlag)
                {
                    if (transaction.RentOverride)
                    {
                        // A positive flat fee takes over and the periodic rates are zeroed,
                        // matching UpdateRates, which zeroes and locks the rate fields once
                        // FlatFee is above 0.
                        if (FlatFee > 0)
                        {
                            transaction.RentFlatFee = (long) (FlatFee * 100);
                            transaction.RentMonthly = 0L;
                            transaction.RentWeekly = 0L;
                            transaction.RentDaily = 0L;
                        }
                        else
                        {
                            transaction.RentFlatFee = 0L;
                            transaction.RentMonthly = (long) (MonthlyRate * 100);
                            transaction.RentWeekly = (long) (WeeklyRate * 100);
                            transaction.RentDaily = (long) (DailyRate * 100);
                        }
                    }
                    else
                    {
                        // Same formula as UpdateRates but on transaction.Value without dividing by
                        // 100, so results stay in hundredths. For Value 150000 and RentalPercent
                        // 10: r is 0.1, monthly 15000, daily (int)(15000*2/30) = 1000, weekly
                        // 7000.
                        var r = job.RentalPercent / 100.0;
                        var v = transaction.Value;

                        transaction.RentFlatFee = 0L;
                        transaction.RentMonthly = (int)(v * r);
                        transaction.RentWeekly = (int)(v * r * 2.0 / 30.0 * 7.0);
                        transaction.RentDaily = (int)(v * r * 2.0 / 30.0);
                    }
                }

                await DatabaseController.Instance.AddToolTransaction(transaction);

                // Sync runs only when the device reports internet access; otherwise only
                // AddToolTransaction has run.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    await SyncController.Instance.Sync();

                HideHud();
                IsCheckOutButtonEnabled = true;

                await App.Instance.MainNavigationPage.PopAsync();
            }
            catch (Exception ex)
            {
                // The failure path restores the button and leaves the page like success does, then
                // shows the exception message as a toast.
                HideHud();
                IsCheckOutButtonEnabled = true;

                await App.Instance.MainNavigationPage.PopAsync();
                Toast(ex.Message);
            }
        }

        /// <summary>
        /// Opens the job picker and waits; a null result leaves the current job untouched. Setting
        /// JobInternalId raises its change, which re-evaluates the check-out button and reruns
        /// UpdateRates for the new job.
        /// </summary>
        private async void OnJobSelectedCommand(object data)
        {
            var job = await SelectJobPage.Select();
            if (job == null) return;
            JobInternalId = job.InternalId;
            JobName = job.JobName;
            ProjectManager = job.ProjectManager;
            RentalKicker = job.RentalKicker.ToMellavioCurrency();
        }

        /// <summary>
        /// A null result keeps the current associate. Setting AssociateId re-evaluates the
        /// check-out button but does not touch rates.
        /// </summary>
        private async void OnAssociateSelectedCommand(object data)
        {
            var associate = await SelectAssociatePage.Select();
            if (associate == null) return;
            AssociateId = associate.InternalId;
            AssociateName = associate.Name;
        }

        /// <summary>
        /// The sender must be a Picker whose ItemsSource holds the tuples from ToolStatuses and
        /// which has an item selected, since the cast and indexing below assume both.
        /// </summary>
        public void OnStatusChanged(object sender, EventArgs e)
        {
            // this is easier than the fancier binding techniques :)
            var picker = sender as Picker;
            var status = picker.ItemsSource[picker.SelectedIndex] as Tuple<ToolStatus, string>;
            ToolStatus = status.Item1;
        }

        /// <summary>
        /// Check-out needs both a job and an associate; status and date always have values.
        /// </summary>
        private void EvaluateData()
        {
            IsCheckOutButtonEnabled = AssociateId.HasValue && JobInternalId.HasValue;
        }

        /// <summary>
        /// Recomputes which rental controls are editable and the displayed rates from the chosen
        /// job and the newest transaction or tool record; it reads JobInternalId.Value, so it
        /// expects a job to be set.
        /// </summary>
        private async void UpdateRates()
        {
            var job = await DatabaseController.Instance.GetJob(JobInternalId.Value);
            var tool = await DatabaseController.Instance.GetNewestTransactionOrTool(ToolId);

            // With no job record found, every rental option is switched off and the rates are
            // cleared.
            if (job == null)
            {
                IsChargeRentalEnabled = false;
                IsOverrideRatesEnabled = false;
                ChargeRental = false;
                OverrideRates = false;
                AreRatesEnabled = false;
                IsFlatFeeEnabled = false;
                MonthlyRate = 0;
                WeeklyRate = 0;
                DailyRate = 0;
                return;
            }

            // Stored amounts are in hundredths, so tool value and kicker are divided by 100 into
            // whole units and the percent becomes a fraction: Value 150000 and RentalPercent 10
            // give tVal 1500 and rPerc 0.1.
            var rPerc = job.RentalPercent / 100.0;
            var tVal = tool.Value / 100.0;
            var kicker = job.RentalKicker / 100.0;

            // Rental can be charged only when the tool's value is at least the job's kicker; a
            // kicker of 50000 (500.00) is reached by a tool worth 1500.00.
            var reachesKicker = tVal >= kicker;

            // Rental is switched on when it becomes possible and off when it is not; otherwise the
            // user's choice stands. This set raises ChargeRental's change, which calls UpdateRates
            // again. The equality guard in the setter stops the repeat once the value settles.
            if (IsChargeRentalEnabled != reachesKicker) ChargeRental = reachesKicker;
            IsChargeRentalEnabled = reachesKicker;

            // With rental off, override and all rate fields are locked and the rates cleared.
            if (!ChargeRental)
            {
                IsOverrideRatesEnabled = false;
                OverrideRates = false;
                AreRatesEnabled = false;
                IsFlatFeeEnabled = false;
                MonthlyRate = 0;
                WeeklyRate = 0;
                DailyRate = 0;
                return;
            }

            // Without override the rates are computed and read-only and any flat fee is cleared; a
            // nonzero fee reset to 0 raises FlatFee's change and another UpdateRates run.
            if (!OverrideRates)
            {
                AreRatesEnabled = false;
                IsFlatFeeEnabled = false;
                FlatFee = 0;
            }
            else
            {
                // With override the flat fee is editable, and the three rates only while no flat
                // fee is entered.
                IsFlatFeeEnabled = true;
                AreRatesEnabled = FlatFee == 0;
            }

            // A positive flat fee replaces the periodic rates, the same rule CheckOut follows when
            // storing.
            if (FlatFee > 0)
            {
                MonthlyRate = 0;
                WeeklyRate = 0;
                DailyRate = 0;
            }
            else
            {
                // With the example values, monthly is 150, daily (int)(150*2/30) = 10 and weekly
                // 70; the casts truncate fractions. These are recomputed on each run, also with
                // override on, so they replace rates typed earlier.
                MonthlyRate = (int)(tVal * rPerc);
                WeeklyRate = (int)(tVal * rPerc * 2.0 / 30.0 * 7.0);
                DailyRate = (int)(tVal * rPerc * 2.0 / 30.0);
            }
        }

    }
}
