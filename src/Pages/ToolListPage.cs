/*
 * Builds the tool list page's rows and handles their taps. OnAppearing calls LoadTools, which
 * takes each tool from the database, replaces it with its newest transaction, adds tools created
 * on the phone, sorts by ToolId and applies the optional group. It stores the result in allTools.
 * UpdateList then keeps the tools that match Filter and turns them into ToolListItem rows in
 * Items. The template selector picks each row's cell from its Type. The check and edit commands
 * share one busy flag, reload the tool's newest state and push the matching page.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ToolManagement.Common;
using ToolManagement.Controllers;
using Plugin.Hud;
using Xamarin.Essentials;
using ToolManagement.Models;

namespace ToolManagement.Pages
{
    public class ToolListPageTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CheckedInToolCell { get; set; }
        public DataTemplate CheckedOutToolCell { get; set; }
        /// <summary>
        /// Bound items are expected to be ToolListItem rows. A Type other than the two handled
        /// throws NotImplementedException instead of falling back to a cell.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            ToolListItem vm = item as ToolListItem;

            switch (vm.Type)
            {
                case ToolListItemType.CheckedOut:
                    return CheckedOutToolCell;
                case ToolListItemType.CheckedIn:
                    return CheckedInToolCell;
                default:
                    throw new NotImplementedException();
            }
        }
    }

    /// <summary>
    /// The constructor is private, so Init is the only way to get an instance. Search uses
    /// allTools, which only OnAppearing sets, so OnAppearing must run first.
    /// </summary>
    public class ToolListPageController : BasePageController
    {
        public List<ToolListItem> Items
        {
            get => _Items;
            set
            {
                // Equals on a List compares references. Each new list built by UpdateList
                // therefore always raises the change and refreshes the bound view.
                if (Equals(_Items, value))
                {
                    return;
                }
                _Items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }
        public string Filter
        {
            get => _Filter;
            set
            {
                // Setting Filter does not rebuild Items by itself. The new text only takes effect
                // when Search or OnAppearing next calls UpdateList.
                if (string.Equals(_Filter, value, StringComparison.Ordinal))
                {
                    return;
                }
                _Filter = value;
                RaisePropertyChanged(nameof(Filter));
            }
        }
        /// <summary>
        /// This starts as true but the constructor overwrites it with the user's admin claim.
        /// UpdateList also uses it to decide whether a row shows its edit button.
        /// </summary>
        public bool IsAddToolVisible
        {
            get => _IsAddToolVisible;
            set
            {
                if (_IsAddToolVisible == value)
                {
                    return;
                }
                _IsAddToolVisible = value;
                RaisePropertyChanged(nameof(IsAddToolVisible));
            }
        }
        public Command<ToolListItem> CheckCommand
        {
            get => _CheckCommand;
            private set
            {
                if (Equals(_CheckCommand, value))
                {
                    return;
                }
                _CheckCommand = value;
                RaisePropertyChanged(nameof(CheckCommand));
            }
        }
        public Command<ToolListItem> EditCommand
        {
            get => _EditCommand;
            private set
            {
                if (Equals(_EditCommand, value))
                {
                    return;
                }
                _EditCommand = value;
                RaisePropertyChanged(nameof(EditCommand));
            }
        }

        private List<ToolListItem> _Items = null;
        private string _Filter = null;
        private bool _IsAddToolVisible = true;
        private Command<ToolListItem> _CheckCommand = null;
        private Command<ToolListItem> _EditCommand;

        private List<Tool> allTools;
        /// <summary>
        /// This is the row predicate given to Init. Null means every tool that is not out of
        /// service.
        /// </summary>
        private Predicate<Tool> group;
        /// <summary>
        /// Both commands share this flag. While a check tap is loading or pushing, an edit tap is
        /// ignored too, and the reverse.
        /// </summary>
        private bool isPerformingAction;


        /// <summary>
        /// The group is stored before the first OnAppearing, and LoadTools reads it there.
        /// </summary>
        public static ToolListPageController Init(Predicate<Tool> group = null)
        {
            ToolListPageController vm = new ToolListPageController();
            vm.group = group;
            return vm;
        }

        private ToolListPageController()
        {
            // Initialise
            IsAddToolVisible = MellavioContext.Instance.UserClaims.IsAdmin;

            // Wire events
            PropertyChanged += WhenPropertyChanged;

            // Commands
            CheckCommand = new Command<ToolListItem>(OnCheckCommand);
            EditCommand = new Command<ToolListItem>(OnEditCommand);
        }

        private async void OnCheckCommand(ToolListItem item)
        {
            // Guards against double taps pushing two pages. The flag clears once PushAsync
            // returns, or when the lookup or push throws.
            if (isPerformingAction)
                return;

            isPerformingAction = true;
            try
            {
                // The tool is fetched again by ToolId instead of reusing the row. The page then
                // gets the newest transaction, which may differ from what the list showed.
                var tool = await DatabaseController.Instance.GetNewestTransactionOrTool(item.ToolId);

                // Go to CheckInPage or CheckOutPage
                var page = tool.GetStatus() != ToolStatus.CheckedIn ? new CheckInPage(tool) : (ContentPage)new CheckOutPage(tool);
                await App.Instance.MainNavigationPage.PushAsync(page);
            }
            finally
            {
                isPerformingAction = false;
            }
        }

        private async void OnEditCommand(ToolListItem item)
        {
            if (isPerformingAction)
                return;

            isPerformingAction = true;
            try
            {
                var tool = await DatabaseController.Instance.GetNewestTransactionOrTool(item.ToolId);

                // Go to EditPage
                var page = new EditToolPage(tool);
                await App.Instance.MainNavigationPage.PushAsync(page);
            }
            finally
            {
                isPerformingAction = false;
            }
        }

        public void Search()
        {
            UpdateList();

        }

        public async void AddTool()
        {
            // Only adding a tool checks for internet access. The check and edit commands do not.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                Toast("Internet is not available, Please make sure Internet is available in order to Add Tool");
                return;
            }

            // Go to EditPage
            var page = new EditToolPage();
            await App.Instance.MainNavigationPage.PushAsync(page);
        }

        public async void OnAppearing()
        {

            // Every path after ShowHud reaches HideHud, an exception from the database calls too.
            ShowHud();
            try
            {
                // This reloads on every appearance. Coming back from a pushed check or edit page
                // therefore shows the state it saved.
                allTools = await LoadTools(group);

                UpdateList();
            }
            finally
            {
                HideHud();
            }
        }

        /// <summary>
        /// Each tool as its newest transaction has it, and the tools added on the phone. With a
        /// group, only the tools in it, out of service ones included.
        /// </summary>
        public static async Task<List<Tool>> LoadTools(Predicate<Tool> group)
        {
            var allTools = await DatabaseController.Instance.GetTools();

            // Without a group, tools with any non-blank OutOfServiceReason are dropped before
            // transactions are applied, so a tool taken out of service never appears, even if it
            // has later transactions.
            allTools = allTools.FindAll(x => group != null || string.IsNullOrWhiteSpace(x.OutOfServiceReason));

            // Apply updated transactions            
            for (int i = 0; i < allTools.Count; i++)
            {
                // This is one query per tool. When a transaction exists it replaces the tool at
                // the same index, so the list keeps its length and order until the sort.
                var updatedTransaction = await DatabaseController.Instance.GetNewestTransaction(allTools[i].ToolId);
                if (updatedTransaction != null)
                {
                    allTools[i] = updatedTransaction;
                }
            }

            // Add newly created tool transactions
            var newTransactions = await DatabaseController.Instance.GetNewlyCreatedTransactions();
            // Newly created tools skip the out-of-service filter above, because they are added
            // after it runs.
            allTools.AddRange(newTransactions);
            // string.Compare is culture-aware. Phone-created tools are interleaved by ToolId with
            // the database tools instead of staying at the end.
            allTools.Sort((x, y) => string.Compare(x.ToolId, y.ToolId));

            // The group runs last, so it also sees transaction-updated and newly created tools.
            // With a group, out-of-service tools reach this predicate and stay only if it accepts
            // them.
            return group == null ? allTools : allTools.FindAll(group);
        }

        private void WhenPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void UpdateList()
        {
            List<ToolListItem> list = new List<ToolListItem>();
            // Tool.Contains decides which tools match the current Filter. Matches keep the ToolId
            // order from LoadTools.
            var filteredTools = allTools.FindAll(x => x.Contains(Filter));

            foreach (var tool in filteredTools)
            {
                list.Add(new ToolListItem
                {
                    Type = tool.GetStatus() == ToolStatus.CheckedIn ? ToolListItemType.CheckedIn : ToolListItemType.CheckedOut,
                    IsEditButtonVisible = IsAddToolVisible && tool.GetStatus() == ToolStatus.CheckedIn,
                    ToolId = tool.ToolId,
                    Description = tool.Description,
                    Location = tool.Location,
                    Status = tool.PrintedStatus(),
                    OutTo = tool.OutTo,
                    JobName = tool.JobName,
                    CheckedOutOn = tool.PrintedDateOut().ToMellavioString()
                });
            }
            // Assigning a fresh list each time raises the property change even when the contents
            // are unchanged.
            Items = list;
        }
    }

    /// <summary>
    /// This is a plain row model with no change notification. Rows are rebuilt as a whole list
    /// instead of being updated in place.
    /// </summary>
    public class ToolListItem
    {
        public ToolListItemType Type { get; set; }
        public long? DatabaseId { get; set; }
        public bool IsDeleteButtonVisible { get; set; }
        public bool IsEditButtonVisible { get; set; }
        public string ToolId { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string Status { get; set; }
        public string OutTo { get; set; }
        public string JobName { get; set; }
        public string CheckedOutOn { get; set; }
    }
}
