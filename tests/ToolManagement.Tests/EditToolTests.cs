/*
 * Drives the add-tool and edit-tool pages as admin, then checks the single Add or Update
 * transaction stored locally; one test also synchronizes and reads the tool back from the server.
 * AddTool waits until the page has filled in the next free ID, 100005. Save sets the answer for
 * alerts to no before tapping Save and returns the one stored transaction.
 */
using System;
using System.Linq;
using ToolManagement.Controllers;
using ToolManagement.Models;
using ToolManagement.Pages;
using Xamarin.Forms;
using Xunit;

namespace ToolManagement.Tests
{
    public class EditToolTests
    {
        static ToolListPageController OpenToolList(Phone phone)
        {
            phone.Tap("Tool list");
            Phone.WaitFor(() => (phone.Screen.BindingContext as ToolListPageController)?.Items != null);
            return (ToolListPageController)phone.Screen.BindingContext;
        }

        static EditToolPageController AddTool(Phone phone)
        {
            OpenToolList(phone);
            phone.Tap("Add tool");
            Phone.WaitFor(() => phone.Screen is EditToolPage);
            var controller = (EditToolPageController)phone.Screen.BindingContext;
            Phone.WaitFor(() => controller.ToolId == "100005");
            return controller;
        }

        static ToolTransaction Save(Phone phone)
        {
            Phone.AnswerAlerts(false);
            phone.Tap("Save");
            Phone.WaitFor(() => phone.Screen is ToolListPage);
            return DatabaseController.Instance.GetToolTransactions().Result.Single();
        }

        [Fact]
        public void AddingAToolStoresItAndSynchronizeCreatesItOnTheServer()
        {
            using (var phone = new Phone("admin"))
            {
                AddTool(phone);
                phone.Choose("Category");
                // The category list holds five rows; row 1 gives category 2, whose path becomes
                // the description.
                Phone.WaitFor(() => phone.Screen is SelectCategoryPage && phone.Find<ListView>().ItemsSource?.Cast<object>().Count() == 5);
                phone.TapRow(1);
                Phone.WaitFor(() => phone.Screen is EditToolPage);
                // 19.99 dollars is stored as 1999 cents.
                phone.Type("Tool Value ($)", "19.99");
                phone.Type("Notes", "Needs a case");

                var transaction = Save(phone);
                Assert.Equal((ToolAction.Add, "100005", ToolStatus.CheckedIn), (transaction.Action, transaction.ToolId, transaction.GetStatus()));
                Assert.Equal((2L, "Power Tools / Drills", 1999L, "Needs a case"), (transaction.CategoryId, transaction.Description, transaction.Value, transaction.Notes));

                // Popping returns to the main menu, where Synchronize becomes enabled.
                Phone.Touch(() => App.Instance.MainNavigationPage.PopAsync()).Wait();
                Phone.WaitFor(() => phone.Find<Button>("Synchronize").IsEnabled);
                // Alerts are answered yes so that synchronizing goes ahead; the first toast marks
                // it as finished.
                Phone.AnswerAlerts(true);
                phone.Tap("Synchronize");
                Phone.WaitFor(() => Phone.Toasts.Count > 0);
                var tool = phone.Server.Records("Tools").Single(t => (string)t["ToolId"] == "100005");
                Assert.Equal((1999L, "Needs a case"), ((long)tool["Value"], (string)tool["Notes"]));
            }
        }

        [Fact]
        public void SavingWithNoCategoryToastsAndStoresNothing()
        {
            using (var phone = new Phone("admin"))
            {
                AddTool(phone);
                phone.Tap("Save");
                Phone.WaitFor(() => Phone.Toasts.Contains("Category is required"));
                Assert.IsType<EditToolPage>(phone.Screen);
                // With no category, Save shows a toast, stays on the page and stores nothing.
                Assert.Equal(0, DatabaseController.Instance.GetToolTransactionCount().Result);
            }
        }

        [Fact]
        public void EditingAToolStoresAnUpdateWithTheChangesAndKeepsTheRest()
        {
            using (var phone = new Phone("admin"))
            {
                var list = OpenToolList(phone);
                var row = list.Items.Single(i => i.ToolId == "100001");
                Assert.True(row.IsEditButtonVisible);
                Phone.Touch(() => list.EditCommand.Execute(row));
                Phone.WaitFor(() => phone.Screen is EditToolPage && ((EditToolPageController)phone.Screen.BindingContext).CategoryPath == "Power Tools / Drills");
                phone.Type("Description", "Hammer drill, 18V");
                // An interval of 30 makes MaintDue today plus 30 days, as a Julian number.
                phone.Type("Maintenance Interval", "30");
                phone.Type("Notes", "Battery replaced");

                var transaction = Save(phone);
                Assert.Equal((ToolAction.Update, "Hammer drill, 18V", "Battery replaced"), (transaction.Action, transaction.Description, transaction.Notes));
                Assert.Equal(DateTime.Today.AddDays(30).ToJulian(), transaction.MaintDue);
                // Fields left untouched keep the tool's stored values.
                Assert.Equal(("HD-1", 150000L, 2L, 1L, "Acme Rentals"), (transaction.Serial, transaction.Value, transaction.CategoryId, transaction.CompanyInternalId, transaction.Company));
            }
        }
    }
}
