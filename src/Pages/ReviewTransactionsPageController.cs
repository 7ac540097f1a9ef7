/*
 * Backs a page that lists stored tool transactions grouped by tool and lets the user delete one
 * after confirming. OnAppearing loads every transaction through DatabaseController, sorts them,
 * turns each into a ToolListItem row and assigns Items, which notifies bindings. DeleteCommand
 * runs OnDeleteCommand, which deletes the chosen row's transaction and then calls OnAppearing to
 * rebuild the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ToolManagement.Common;
using ToolManagement.Controllers;
using ToolManagement.Models;
using Xamarin.Forms;

namespace ToolManagement.Pages
{
    public class ReviewTransactionsPageController : BasePageController
    {
        private List<ToolListItem> _items;
        public List<ToolListItem> Items
        {
            get => _items;
            set
            {
                // Equality here is by reference, so bindings hear of a change only when a new list
                // is assigned; OnAppearing builds a fresh list each time for this reason.
                if (_items == value)
                    return;
                _items = value;
                OnPropertyChanged();
            }
        }

        private string _searchFilter;
        public string SearchFilter
        {
            get => _searchFilter;
            set
            {
                // Ordinal comparison means a change of letter case alone still counts as a new
                // filter and notifies.
                if (string.Equals(_searchFilter, value, StringComparison.Ordinal))
                    return;
                _searchFilter = value;
                OnPropertyChanged();
            }
        }


        private Command _deleteCommand;
        public Command DeleteCommand
        {
            get => _deleteCommand;
            private set
            {
                if (_deleteCommand == value)
                    return;
                _deleteCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The constructor is private, so callers obtain instances only through this method.
        /// </summary>
        public static ReviewTransactionsPageController Init()
        {
            ReviewTransactionsPageController controller = new ReviewTransactionsPageController();
            return controller;
        }

        private ReviewTransactionsPageController()
        {
            DeleteCommand = new Command(OnDeleteCommand);
        }

        /// <summary>
        /// Set before the first await, so a second delete tap while the alert is open returns at
        /// once.
        /// </summary>
        private bool isPerformingAction;
        private async void OnDeleteCommand(object data)
        {
            if (isPerformingAction)
                return;
            isPerformingAction = true;

            var confirmed = await App.Instance.MainNavigationPage.DisplayAlert("Delete Transaction", "Are you sure you wish to continue?", "Delete", "Cancel");
            if (confirmed)
            {
                ToolListItem item = (ToolListItem)data;
                // Assumes data is a ToolListItem whose DatabaseId has a value; rows built in
                // OnAppearing copy it from LocalId.
                var t = await DatabaseController.Instance.GetToolTransaction(item.DatabaseId.Value);
                await DatabaseController.Instance.DeleteToolTransaction(t);
                // OnAppearing is async void and is not awaited, so the flag below is cleared
                // before the reload finishes.
                OnAppearing();
            }

            isPerformingAction = false;
        }
        
        public async void OnAppearing()
        {
            var items = new List<ToolListItem>();
            List<ToolTransaction> ts = await DatabaseController.Instance.GetToolTransactions();
            // Ordering by tool, then newest first, puts each tool's latest transaction at the top
            // of its group.
            ts = ts.OrderBy(x => x.ToolId).ThenByDescending(x => x.PerformedOn).ToList();
            string lastId = "";
            foreach (var t in ts)
            {
                items.Add(new ToolListItem()
                {
                    DatabaseId = t.LocalId,
                    Type = t.GetStatus() == ToolStatus.CheckedIn
                            ? ToolListItemType.CheckedIn
                            : ToolListItemType.CheckedOut,
                    IsDeleteButtonVisible = t.ToolId != lastId,
                    ToolId = t.ToolId,
                    Description = t.Description,
                    Location = t.Location,
                    Status = t.PrintedStatus(),
                    OutTo = t.OutTo,
                    JobName = t.JobName,
                    CheckedOutOn = t.PrintedDateOut().ToMellavioString()
                });
                lastId = t.ToolId;
            }
            Items = items;
        }

        /// <summary>
        /// Add and Update get fixed labels; check-in, check-out and any other action fall back to
        /// PrintedStatus.
        /// </summary>
        private string ToolTransactionStatusText(ToolTransaction transaction)
        {
            switch (transaction.Action)
            {
                case ToolAction.Add:
                    return "Added";
                case ToolAction.Update:
                    return "Modified";
                case ToolAction.CheckIn:
                case ToolAction.CheckOut:
                default:
                    return transaction.PrintedStatus();
            }
        }
    }
}
