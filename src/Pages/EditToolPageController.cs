/*
 * Backs a Xamarin.Forms page for adding or editing a tool. It exposes bindable properties that
 * raise change notifications, and on save turns them into a ToolTransaction stored through
 * DatabaseController. The two constructors that take a tool or a tool id first run the isEditMode
 * constructor. That constructor wires the commands, the property listener and the out-of-service
 * reason list, then starts InitAsync without awaiting it; the Tool constructor afterwards copies
 * an existing tool in through UpdateFromTool. Save validates and builds an Add or Update
 * transaction, and ProcessTransaction fills it from the properties, stores it and pops the page.
 * Changing either interval property resets its due date through WhenPropertyChanged.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;
using AutoMapper;

using ToolManagement.Controllers;
using ToolManagement.DataAccess;
using ToolManagement.Models;
using ToolManagement.Common;

namespace ToolManagement.Pages
{
    /// <summary>
    /// Keeps the form state in private fields behind properties. Each setter returns early when the
    /// value is unchanged, so a notification fires only on a real change.
    /// </summary>
    public class EditToolPageController : BasePageController
    {
        #region Binding FIelds
        /// <summary>
        /// Starts false, but the isEditMode constructor sets it true, and the tool and tool-id
        /// constructors set it back to false after chaining.
        /// </summary>
        private bool isNew = false;
        private bool isEditable = false;
        private bool isEditMode = false;
        private bool isSaveEnabled = true;
        private string toolId;
        private string status;
        private string modifiedBy;
        private string modifiedOn;
        private string categoryPath;
        /// <summary>
        /// Null until a category is chosen or copied from a tool. IsValid rejects a save while it
        /// is null.
        /// </summary>
        private long? categoryId;
        private string companyName;
        /// <summary>
        /// Null means no company, which PopulateTransaction stores as 0.
        /// </summary>
        private long? companyId;
        private string description;
        private string serialNumber;
        /// <summary>
        /// Held in currency units, while Tool and ToolTransaction keep the amount in hundredths: a
        /// stored 1999 shows here as 19.99.
        /// </summary>
        private double value;
        private string jobNumber;
        private string jobName;
        private string projectManager;
        private string generalContractor;
        private string rentalKicker;
        private string maxRent;
        private string chargeRent;
        private string overrideRates;
        private string dailyRate;
        private string weeklyRate;
        private string monthlyRate;
        private string flatFee;
        private string rentMaxMet;
        private string outTo;
        /// <summary>
        /// Counted in days: WhenPropertyChanged adds it to the current date to give maintDue.
        /// </summary>
        private long maintInterval;
        private DateTime? maintDue;
        /// <summary>
        /// Also counted in days; each change moves calibDue to today plus this many days.
        /// </summary>
        private long calibInterval;
        private DateTime? calibDue;
        private DateTime? oshaExpiration;
        private DateTime? serviceBegan;
        private DateTime? serviceEnded;
        /// <summary>
        /// Pairs each out-of-service status with its display text. The first pair, None with an
        /// empty label, is the default choice.
        /// </summary>
        private List<Tuple<OutOfServiceStatus, string>> oosReasons;
        /// <summary>
        /// Index into oosReasons. PopulateTransaction reads the list at this index, so it must stay
        /// between 0 and 4 for the five-entry list built in the constructor.
        /// </summary>
        private int oosReasonSelectedIndex;
        private string notes;
        private Command selectCategoryCommand;
        private Command selectCompanyCommand;
        /// <summary>
        /// Filled by InitAsync and read only there, to turn a stored CategoryId into a path.
        /// </summary>
        private List<Category> allCategories;
        #endregion


        public string Title => IsNew ? "Add Tool" : "Edit Tool";

        public bool IsNew
        {
            get => isNew;
            private set
            {
                if (isNew == value)
                    return;
                this.isNew = value;
                // Title is computed rather than stored, so it needs its own notification whenever
                // IsNew changes; without it, a bound title would keep the old text.
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(IsNew));
            }
        }

        public bool IsEditable
        {
            get => isEditable;
            private set
            {
                if (isEditable == value)
                    return;
                this.isEditable = value;
                OnPropertyChanged(nameof(IsEditable));
            }
        }

        /// <summary>
        /// Set by the caller in every constructor, and set to false by ScanToolId. When false,
        /// InitAsync fetches a new tool id and Save adds a tool instead of updating one.
        /// </summary>
        public bool IsEditMode
        {
            get => isEditMode;
            set
            {
                if (isEditMode == value)
                    return;
                this.isEditMode = value;
                OnPropertyChanged(nameof(IsEditMode));
            }
        }

        /// <summary>
        /// Starts true. ProcessTransaction sets it false before writing and leaves it false
        /// afterwards, so it stays false once a transaction has been processed.
        /// </summary>
        public bool IsSaveEnabled
        {
            get => isSaveEnabled;
            set
            {
                if (isSaveEnabled == value)
                    return;
                this.isSaveEnabled = value;
                OnPropertyChanged(nameof(IsSaveEnabled));
            }
        }

        public string ToolId
        {
            get => toolId;
            set
            {
                // The fields the user types (tool id, description, serial number, notes) keep a
                // change in letter case alone; the other string properties ignore it and raise no
                // notification.
                if (string.Equals(toolId, value))
                    return;
                this.toolId = value;
                OnPropertyChanged(nameof(ToolId));
            }
        }

        /// <summary>
        /// Status, ModifiedBy and ModifiedOn are set only in UpdateFromTool and are never copied
        /// into a transaction.
        /// </summary>
        public string Status
        {
            get => status;
            private set
            {
                if (string.Equals(status, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public string ModifiedBy
        {
            get => modifiedBy;
            private set
            {
                if (string.Equals(modifiedBy, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.modifiedBy = value;
                OnPropertyChanged(nameof(ModifiedBy));
            }
        }

        public string ModifiedOn
        {
            get => modifiedOn;
            private set
            {
                if (string.Equals(modifiedOn, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.modifiedOn = value;
                OnPropertyChanged(nameof(ModifiedOn));
            }
        }

        /// <summary>
        /// Set from the chosen category in OnSelectCategory, or in InitAsync from CategoryId once
        /// categories load. It is shown text only; CategoryId is what gets saved.
        /// </summary>
        public string CategoryPath
        {
            get => categoryPath;
            private set
            {
                if (string.Equals(categoryPath, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.categoryPath = value;
                OnPropertyChanged(nameof(CategoryPath));
            }
        }

        /// <summary>
        /// Changed only by UpdateFromTool, OnSelectCategory and nothing else in this class.
        /// </summary>
        public long? CategoryId
        {
            get => categoryId;
            private set
            {
                if (Nullable.Equals(categoryId, value))
                    return;
                this.categoryId = value;
                OnPropertyChanged(nameof(CategoryId));
            }
        }

        /// <summary>
        /// CompanyName and CompanyId are set together by OnSelectCompany, and both are copied to
        /// the transaction.
        /// </summary>
        public string CompanyName
        {
            get => companyName;
            private set
            {
                if (string.Equals(companyName, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.companyName = value;
                OnPropertyChanged(nameof(CompanyName));
            }
        }

        public long? CompanyId
        {
            get => companyId;
            private set
            {
                if (Nullable.Equals(companyId, value))
                    return;
                this.companyId = value;
                OnPropertyChanged(nameof(CompanyId));
            }
        }

        public string Description
        {
            get => description;
            set
            {
                if (string.Equals(description, value))
                    return;
                this.description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public string SerialNumber
        {
            get => serialNumber;
            set
            {
                if (string.Equals(serialNumber, value))
                    return;
                this.serialNumber = value;
                OnPropertyChanged(nameof(SerialNumber));
            }
        }

        /// <summary>
        /// Exact double comparison: a value that differs only far past the decimal point still
        /// counts as a change and notifies.
        /// </summary>
        public double Value
        {
            get => value;
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// JobNumber through OutTo describe the tool's current job and rental terms. UpdateFromTool
        /// formats them as text, and nothing in this class writes them back to a transaction.
        /// </summary>
        public string JobNumber
        {
            get => jobNumber;
            private set
            {
                if (string.Equals(jobNumber, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.jobNumber = value;
                OnPropertyChanged(nameof(JobNumber));
            }
        }

        public string JobName
        {
            get => jobName;
            private set
            {
                if (string.Equals(jobName, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.jobName = value;
                OnPropertyChanged(nameof(JobName));
            }
        }

        public string ProjectManager
        {
            get => projectManager;
            private set
            {
                if (string.Equals(projectManager, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.projectManager = value;
                OnPropertyChanged(nameof(ProjectManager));
            }
        }

        public string GeneralContractor
        {
            get => generalContractor;
            private set
            {
                if (string.Equals(generalContractor, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.generalContractor = value;
                OnPropertyChanged(nameof(GeneralContractor));
            }
        }

        public string RentalKicker
        {
            get => rentalKicker;
            private set
            {
                if (string.Equals(rentalKicker, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.rentalKicker = value;
                OnPropertyChanged(nameof(RentalKicker));
            }
        }

        public string MaxRent
        {
            get => maxRent;
            private set
            {
                if (string.Equals(maxRent, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.maxRent = value;
                OnPropertyChanged(nameof(MaxRent));
            }
        }

        public string ChargeRent
        {
            get => chargeRent;
            private set
            {
                if (string.Equals(chargeRent, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.chargeRent = value;
                OnPropertyChanged(nameof(ChargeRent));
            }
        }

        public string OverrideRates
        {
            get => overrideRates;
            private set
            {
                if (string.Equals(overrideRates, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.overrideRates = value;
                OnPropertyChanged(nameof(OverrideRates));
            }
        }

        public string DailyRate
        {
            get => dailyRate;
            private set
            {
                if (string.Equals(dailyRate, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.dailyRate = value;
                OnPropertyChanged(nameof(DailyRate));
            }
        }

        public string WeeklyRate
        {
            get => weeklyRate;
            private set
            {
                if (string.Equals(weeklyRate, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.weeklyRate = value;
                OnPropertyChanged(nameof(WeeklyRate));
            }
        }

        public string MonthlyRate
        {
            get => monthlyRate;
            private set
            {
                if (string.Equals(monthlyRate, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.monthlyRate = value;
                OnPropertyChanged(nameof(MonthlyRate));
            }
        }

        public string FlatFee
        {
            get => flatFee;
            private set
            {
                if (string.Equals(flatFee, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.flatFee = value;
                OnPropertyChanged(nameof(FlatFee));
            }
        }

        public string RentMaxMet
        {
            get => rentMaxMet;
            private set
            {
                if (string.Equals(rentMaxMet, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.rentMaxMet = value;
                OnPropertyChanged(nameof(RentMaxMet));
            }
        }

        public string OutTo
        {
            get => outTo;
            private set
            {
                if (string.Equals(outTo, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.outTo = value;
                OnPropertyChanged(nameof(OutTo));
            }
        }

        /// <summary>
        /// Setting this also moves MaintDue, through the PropertyChanged handler subscribed in the
        /// constructor.
        /// </summary>
        public long MaintInterval
        {
            get => maintInterval;
            set
            {
                if (maintInterval == value)
                    return;
                this.maintInterval = value;
                OnPropertyChanged(nameof(MaintInterval));
            }
        }

        /// <summary>
        /// Uses the lifted == on DateTime?, where two nulls are equal, so clearing an already empty
        /// date raises nothing.
        /// </summary>
        public DateTime? MaintDue
        {
            get => maintDue;
            set
            {
                if (maintDue == value)
                    return;
                this.maintDue = value;
                OnPropertyChanged(nameof(MaintDue));
            }
        }

        /// <summary>
        /// Like MaintInterval, a change here recomputes CalibDue through WhenPropertyChanged.
        /// </summary>
        public long CalibInterval
        {
            get => calibInterval;
            set
            {
                if (calibInterval == value)
                    return;
                this.calibInterval = value;
                OnPropertyChanged(nameof(CalibInterval));
            }
        }

        public DateTime? CalibDue
        {
            get => calibDue;
            set
            {
                if (calibDue == value)
                    return;
                this.calibDue = value;
                OnPropertyChanged(nameof(CalibDue));
            }
        }

        public DateTime? OshaExpiration
        {
            get => oshaExpiration;
            set
            {
                if (oshaExpiration == value)
                    return;
                this.oshaExpiration = value;
                OnPropertyChanged(nameof(OshaExpiration));
            }
        }

        public DateTime? ServiceBegan
        {
            get => serviceBegan;
            set
            {
                if (serviceBegan == value)
                    return;
                this.serviceBegan = value;
                OnPropertyChanged(nameof(ServiceBegan));
            }
        }

        public DateTime? ServiceEnded
        {
            get => serviceEnded;
            set
            {
                if (serviceEnded == value)
                    return;
                this.serviceEnded = value;
                OnPropertyChanged(nameof(ServiceEnded));
            }
        }

        /// <summary>
        /// Compares references, so assigning a new list with the same contents still notifies.
        /// </summary>
        public List<Tuple<OutOfServiceStatus, string>> OosReasons
        {
            get => oosReasons;
            private set
            {
                if (Equals(oosReasons, value))
                    return;
                this.oosReasons = value;
                OnPropertyChanged(nameof(OosReasons));
            }
        }

        public int OosReasonSelectedIndex
        {
            get => oosReasonSelectedIndex;
            set
            {
                if (oosReasonSelectedIndex == value)
                    return;
                this.oosReasonSelectedIndex = value;
                OnPropertyChanged(nameof(OosReasonSelectedIndex));
            }
        }

        public string Notes
        {
            get => notes;
            set
            {
                if (string.Equals(notes, value))
                    return;
                this.notes = value;
                OnPropertyChanged(nameof(Notes));
            }
        }

        public Command SelectCategoryCommand
        {
            get => selectCategoryCommand;
            private set
            {
                if (Equals(selectCategoryCommand, value))
                    return;
                this.selectCategoryCommand = value;
                OnPropertyChanged(nameof(SelectCategoryCommand));
            }
        }

        public Command SelectCompanyCommand
        {
            get => selectCompanyCommand;
            private set
            {
                if (Equals(selectCompanyCommand, value))
                    return;
                this.selectCompanyCommand = value;
                OnPropertyChanged(nameof(SelectCompanyCommand));
            }
        }

        #region Constructors

        /// <summary>
        /// The chained constructor runs first, setting IsNew true, subscribing the listener and
        /// starting InitAsync. This body then sets IsNew back to false and copies the tool; because
        /// the listener is already attached, the interval assignments in UpdateFromTool trigger it.
        /// </summary>
        public EditToolPageController(Tool tool, bool isEditMode) : this(isEditMode)
        {
            this.IsEditMode = isEditMode;
            this.IsNew = false;
            UpdateFromTool(tool);
        }

        /// <summary>
        /// Only the id is known, so every other field keeps the defaults the chained constructor
        /// set, including ServiceBegan at the current time.
        /// </summary>
        public EditToolPageController(string toolId, bool isEditMode) : this(isEditMode)
        {
            this.IsEditMode = isEditMode;
            this.IsNew = false;
            this.ToolId = toolId;
        }

        public EditToolPageController(bool isEditMode)
        {
            // Every constructor passes through here. A controller built directly with this one
            // therefore represents a new tool.
            IsNew = true;
            this.IsEditMode = isEditMode;
            // Default start of service for a new tool; UpdateFromTool replaces it with the stored
            // date.
            ServiceBegan = DateTime.Now;

            SelectCategoryCommand = new Command(OnSelectCategory);
            SelectCompanyCommand = new Command(OnSelectCompany);

            // Subscribed before any caller copies a tool in, so every later interval change,
            // including those in UpdateFromTool, recomputes its due date.
            PropertyChanged += WhenPropertyChanged;
            // The order fixes the indexes: 0 None, 1 Damaged, 2 OutOfService, 3 Stolen, 4 Lost.
            // UpdateFromTool and PopulateTransaction both translate between statuses and these
            // indexes.
            OosReasons = new List<Tuple<OutOfServiceStatus, string>>
            {
                 new Tuple<OutOfServiceStatus, string>(OutOfServiceStatus.None, ""),
                 new Tuple<OutOfServiceStatus, string>(OutOfServiceStatus.Damaged, OutOfServiceStatus.Damaged.Printed()),
                 new Tuple<OutOfServiceStatus, string>(OutOfServiceStatus.OutOfService, OutOfServiceStatus.OutOfService.Printed()),
                 new Tuple<OutOfServiceStatus, string>(OutOfServiceStatus.Stolen, OutOfServiceStatus.Stolen.Printed()),
                 new Tuple<OutOfServiceStatus, string>(OutOfServiceStatus.Lost, OutOfServiceStatus.Lost.Printed())
            };
            // Started without await: it runs until its first await that is not already complete,
            // and the rest finishes later, after the calling constructor body has returned.
            InitAsync(isEditMode);
        }
        #endregion

        /// <summary>
        /// Fires for every property change this object raises, but reacts only to the two
        /// intervals. Example: setting MaintInterval to 30 sets MaintDue to 30 days from now;
        /// setting it to the value it already has raises nothing, so MaintDue stays.
        /// </summary>
        private void WhenPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CalibInterval))
                CalibDue = DateTime.Now.AddDays(CalibInterval);
            else if (e.PropertyName == nameof(MaintInterval))
                MaintDue = DateTime.Now.AddDays(MaintInterval);
        }

        /// <summary>
        /// Copies a stored tool into the properties, converting stored forms for display: dates
        /// become DateTime?, currency fields become text, and the value in hundredths becomes a
        /// double.
        /// </summary>
        private void UpdateFromTool(Tool tool)
        {
            ToolId = tool.ToolId;
            Status = tool.Status;
            ModifiedBy = tool.User;
            ModifiedOn = tool.DateUpdated.ToJulianDate().ToMellavioString();
            CategoryId = tool.CategoryId;
            CompanyName = tool.Company;
            CompanyId = tool.CompanyInternalId.NullableValue();
            Description = tool.Description;
            SerialNumber = tool.Serial;
            // The d suffix makes the division floating-point, so a stored 1999 becomes 19.99
            // instead of 19.
            Value = tool.Value / 100d;
            JobName = tool.JobName;
            JobNumber = tool.JobId;
            ProjectManager = tool.ProjectManager;
            GeneralContractor = tool.GenContractor;
            RentalKicker = tool.RentKicker.ToMellavioCurrency();
            // Rendered as text with a percent sign, so a RentMaxPerc of 15 shows as "15%".
            MaxRent = $"{tool.RentMaxPerc}%";
            ChargeRent = tool.RentFlag.ToFriendlyString();
            OverrideRates = tool.RentOverride.ToFriendlyString();
            DailyRate = tool.RentDaily.ToMellavioCurrency();
            WeeklyRate = tool.RentWeekly.ToMellavioCurrency();
            MonthlyRate = tool.RentMonthly.ToMellavioCurrency();
            FlatFee = tool.RentFlatFee.ToMellavioCurrency();
            RentMaxMet = tool.RentMaxMet.ToFriendlyString();
            OutTo = tool.AssociateName;
            // MaintInterval is set before MaintDue because the interval change makes
            // WhenPropertyChanged write today plus the interval, and the next line replaces that
            // with the stored due date. Swapping the two lines would leave the computed date
            // instead of the stored one.
            MaintInterval = tool.MaintInterval;
            MaintDue = tool.MaintDue.ToJulianDate();
            // Same ordering for calibration: CalibDue is assigned after CalibInterval, so the
            // stored date wins.
            CalibInterval = tool.CalibInterval;
            CalibDue = tool.CalibDue.ToJulianDate();
            OshaExpiration = tool.OshaExp.ToJulianDate();
            ServiceBegan = tool.DateServiceBegan.ToJulianDate();
            ServiceEnded = tool.DateServiceEnd.ToJulianDate();
            var reason = tool.GetOutOfServiceReason();
            // Stays 0, the None entry, when the tool's reason matches no status in the list.
            var reasonIndex = 0;
            foreach(var oosReason in OosReasons)
            {
                if(oosReason.Item1 == reason)
                {
                    // Tuple equality compares the items, so IndexOf returns the index of this
                    // first matching entry.
                    reasonIndex = OosReasons.IndexOf(oosReason);
                    break;
                }
            }
            OosReasonSelectedIndex = reasonIndex;
            Notes = tool.Notes;
        }

        /// <summary>
        /// A tool that is not in edit mode gets its next id from ToolsDataAccess before categories
        /// load. The category path is resolved only if CategoryId has a value once the load
        /// completes, and an id that is not found in the tree gives an empty path.
        /// </summary>
        private async void InitAsync(bool isEditMode)
        {
            if(!IsEditMode)
                ToolId = await ToolsDataAccess.GetNextToolId(MellavioContext.Instance.UserClaims);
            

            allCategories = await DatabaseController.Instance.GetGroupedCategories();
            if(CategoryId.HasValue)
            {
                var category = allCategories.FindByCategoryID(CategoryId.Value);
                CategoryPath = category?.GetPath() ?? "";
            }
        }

        /// <summary>
        /// Waits for the category picker. A null result leaves everything unchanged. A chosen
        /// category replaces both id and path, and also fills Description when it is blank or
        /// whitespace, so an untouched description defaults to the category path.
        /// </summary>
        private async void OnSelectCategory()
        {
            var category = await SelectCategoryPage.Select();
            if(category != null)
            {
                CategoryId = category.CategoryID;
                CategoryPath = category.GetPath();
                if(string.IsNullOrWhiteSpace(Description))
                    Description = CategoryPath;
            }
        }

        /// <summary>
        /// A null result leaves the company unchanged; otherwise the id and name are replaced
        /// together.
        /// </summary>
        private async void OnSelectCompany()
        {
            var company = await SelectCompanyPage.Select();
            if(company != null)
            {
                CompanyId = company.InternalId;
                CompanyName = company.Name;
            }
        }

        /// <summary>
        /// Invalid input stops here after IsValid shows a toast. Editing saves an Update
        /// transaction and synchronises only when there is internet access; adding saves an Add
        /// transaction and then synchronises regardless of connectivity.
        /// </summary>
        public async void Save()
        {
            var mainController = new MainPageController();
            if(!IsValid())
                return;

            if (IsEditMode)
            {
                await SaveTool();
                if(Connectivity.NetworkAccess == NetworkAccess.Internet)
                    await mainController.OnSynchronize();

            }
            else
            {
                await AddTool();
                await mainController.OnSynchronize();
            }
        }

        /// <summary>
        /// Waits for a barcode, then leaves edit mode and pops a page without awaiting the pop. A
        /// blank or whitespace result keeps the current ToolId; any other result replaces it.
        /// </summary>
        public async void ScanToolId()
        {
            var scanResult = await ScanPage.ScanBarcode();
            IsEditMode = false;
           
            _ = App.Instance.MainNavigationPage.PopAsync(true);
            if (!string.IsNullOrWhiteSpace(scanResult))
                ToolId = scanResult;
        }

        /// <summary>
        /// A new tool gets a fresh transaction marked Add with status CheckedIn. ProcessTransaction
        /// then fills the remaining fields from the form.
        /// </summary>
        private async System.Threading.Tasks.Task AddTool()
        {
            var transaction = new ToolTransaction
            {
                ToolId = ToolId,
                PerformedOn = DateTime.Now,
                Action = ToolAction.Add
            };
            
            transaction.SetStatus(ToolStatus.CheckedIn);
            await ProcessTransaction(transaction);
        }

        private async System.Threading.Tasks.Task SaveTool()
        {

            // Starts from the newest transaction or stored tool for ToolId and maps it with
            // AutoMapper. Fields that PopulateTransaction does not set therefore carry whatever
            // the mapping copied from that stored record.
            var currentTool = await DatabaseController.Instance.GetNewestTransactionOrTool(ToolId);
            var transaction = Mapper.Map<ToolTransaction>(currentTool);
            transaction.PerformedOn = DateTime.Now;
            transaction.Action = ToolAction.Update;
            await ProcessTransaction(transaction);

        }

        /// <summary>
        /// The save flag drops and the hud shows before the database write; afterwards the hud
        /// hides and the page pops. IsSaveEnabled is never set back to true here.
        /// </summary>
        private async System.Threading.Tasks.Task ProcessTransaction(ToolTransaction transaction)
        {
            IsSaveEnabled = false;
            ShowHud();
            PopulateTransaction(transaction);
            await DatabaseController.Instance.AddToolTransaction(transaction);

            HideHud();
            this.IsSaveEnabled = false;
            await App.Instance.MainNavigationPage.PopAsync();
        }

        /// <summary>
        /// Checks only the two fields PopulateTransaction cannot do without. It toasts the first
        /// failure and stops, so a form missing both reports only the tool id.
        /// </summary>
        bool IsValid()
        {
            if (string.IsNullOrWhiteSpace(ToolId))
            {
                Toast("Tool Id is required");
                return false;
            }

            if(!CategoryId.HasValue)
            {
                Toast("Category is required");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the editable form fields onto a transaction. IsValid must have passed first,
        /// since CategoryId.Value throws when CategoryId is null.
        /// </summary>
        private void PopulateTransaction(ToolTransaction transaction)
        {
            transaction.CategoryId = CategoryId.Value;
            // No selected company is stored as 0.
            transaction.CompanyInternalId = CompanyId ?? 0;
            transaction.Company = CompanyName;
            transaction.Description = Description;
            transaction.Serial = SerialNumber;
            // Rounded to the nearest hundredth, so 19.99, whose double times 100 lands just below
            // 1999, is still stored as 1999.
            transaction.Value = (long)Math.Round(Value * 100);


            transaction.MaintInterval = MaintInterval;
            transaction.MaintDue = MaintDue.ToJulian();
            transaction.CalibInterval = CalibInterval;
            transaction.CalibDue = CalibDue.ToJulian();
            transaction.OshaExp = OshaExpiration.ToJulian();
            transaction.DateServiceBegan = ServiceBegan.ToJulian();
            transaction.DateServiceEnd = ServiceEnded.ToJulian();
            // Looks the status up by the selected index and stores its text form; an index outside
            // the five entries would throw here.
            transaction.OutOfServiceReason = OosReasons[OosReasonSelectedIndex].Item1.ToMellavioString();
            transaction.Notes = Notes;
        }


    }
}
