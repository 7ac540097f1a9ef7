/*
 * Drives the check-out and check-in screens through a Phone signed in as "field", then reads back
 * from the local database the transaction that each screen stored. OpenCheckPage goes off line,
 * opens the tool list and runs the row's Check command, which lands on the check-out or check-in
 * page depending on the tool. Pick opens a chooser for a field, waits until its list has rows,
 * taps one and waits to return to the same page. Each test builds its own Phone in a using block.
 */
using System.Linq;
using ToolManagement.Controllers;
using ToolManagement.Models;
using ToolManagement.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace ToolManagement.Tests
{
    public class CheckOutTests
    {
        /// <summary>
        /// Opens the tool list off line and taps Check on the tool's row.
        /// </summary>
        static void OpenCheckPage(Phone phone, string toolId)
        {
            Phone.Touch(() => Connectivity.SetNetworkAccess(NetworkAccess.None));
            phone.Tap("Tool list");
            // The list loads asynchronously and Items stays null until it is filled, so the
            // controller is read only after this wait.
            Phone.WaitFor(() => (phone.Screen.BindingContext as ToolListPageController)?.Items != null);
            var list = (ToolListPageController)phone.Screen.BindingContext;
            // Single throws unless the tool ID appears on exactly one row.
            Phone.Touch(() => list.CheckCommand.Execute(list.Items.Single(i => i.ToolId == toolId)));
            // The page depends on the tool's state: in these tests 100001 reaches CheckOutPage,
            // and 100003, already out to Sam Carpenter, reaches CheckInPage.
            Phone.WaitFor(() => phone.Screen is CheckOutPage || phone.Screen is CheckInPage);
        }

        /// <summary>
        /// Waiting for the list to have rows stops TapRow from running against an empty
        /// ItemsSource. The final wait compares against the same page object, so the caller can
        /// keep using the controller it read before picking.
        /// </summary>
        static void Pick(Phone phone, string title, int row)
        {
            var page = phone.Screen;
            phone.Choose(title);
            Phone.WaitFor(() => phone.Screen != page && phone.Find<ListView>().ItemsSource?.Cast<object>().Any() == true);
            phone.TapRow(row);
            Phone.WaitFor(() => phone.Screen == page);
        }

        /// <summary>
        /// Single throws unless exactly one transaction is stored, so callers rely on the phone
        /// having none before the screen saves.
        /// </summary>
        static ToolTransaction Stored() => DatabaseController.Instance.GetToolTransactions().Result.Single();

        [Fact]
        public void CheckingOutStoresATransactionWithTheJobAndTheStatus()
        {
            using (var phone = new Phone("field"))
            {
                OpenCheckPage(phone, "100001");
                Pick(phone, "Job", 0);
                // Index 1 of the status picker is the choice that gets stored as
                // CheckedOutForMaintenance.
                phone.Find<Picker>().SelectedIndex = 1;
                Pick(phone, "Associate", 0);
                phone.Tap("Check out");
                Phone.WaitFor(() => phone.Screen is ToolListPage);

                var transaction = Stored();
                Assert.Equal(ToolAction.CheckOut, transaction.Action);
                Assert.Equal(ToolStatus.CheckedOutForMaintenance, transaction.GetStatus());
                // The job values are those of the job on row 0 of the chooser (internal ID 501);
                // the associate on row 0 gives OutTo.
                Assert.Equal((501L, "J-501", "Main Street Office", "Pat Manager", 10L), (transaction.JobInternalId.Value, transaction.JobId, transaction.JobName, transaction.ProjectManager, transaction.RentPercent));
                Assert.Equal("Sam Carpenter", transaction.OutTo);
                Phone.WaitFor(() => ((ToolListPageController)phone.Screen.BindingContext).Items.Single(i => i.ToolId == "100001").Type == ToolListItemType.CheckedOut);
            }
        }

        /// <summary>
        /// The screen shows rates in dollars and stores them in cents: a monthly rate of 150 is
        /// stored as 15000. A flat fee of 25 is stored as 2500, with the three rates at 0. The
        /// second row seeds an earlier transaction with a flat fee of 3000, yet the job's rates are
        /// still stored with fee 0.
        /// </summary>
        [Theory]
        [InlineData(false, 0, 15000, 7000, 1000, 0)]
        [InlineData(false, 3000, 15000, 7000, 1000, 0)]
        [InlineData(true, 0, 0, 0, 0, 2500)]
        public void RentalRatesComeFromTheJobUnlessAFlatFeeOverridesThem(bool flatFee, long previousFee, long monthly, long weekly, long daily, long fee)
        {
            using (var phone = new Phone("field"))
            {
                if (previousFee > 0)
                {
                    // Copies the tool's newest transaction (or the tool record) into a new
                    // transaction, dated one minute back so that the check-out made below sorts
                    // after it.
                    var previous = AutoMapper.Mapper.Map<ToolTransaction>(DatabaseController.Instance.GetNewestTransactionOrTool("100001").Result);
                    previous.PerformedOn = System.DateTime.Now.AddMinutes(-1);
                    previous.RentFlatFee = previousFee;
                    DatabaseController.Instance.AddToolTransaction(previous).Wait();
                }
                OpenCheckPage(phone, "100001");
                Pick(phone, "Job", 0);
                Pick(phone, "Associate", 0);
                var controller = (CheckOutPageController)phone.Screen.BindingContext;
                // Rental is charged by default once the job's rates arrive.
                Phone.WaitFor(() => controller.ChargeRental && controller.MonthlyRate == 150);
                if (flatFee)
                {
                    Phone.Touch(() => phone.Field<Switch>("Override Rates").IsToggled = true);
                    // The flat-fee field can be edited only once rates are overridden, and
                    // entering a fee clears the rates on screen.
                    Phone.WaitFor(() => controller.IsFlatFeeEnabled);
                    phone.Type("Flat Fee", "25");
                    Phone.WaitFor(() => controller.MonthlyRate == 0);
                }
                phone.Tap("Check out");
                Phone.WaitFor(() => phone.Screen is ToolListPage);

                // With the seeded transaction present, Stored would throw, so the newest
                // transaction by PerformedOn is the one just saved.
                var transaction = DatabaseController.Instance.GetToolTransactions().Result.OrderBy(t => t.PerformedOn).Last();
                Assert.True(transaction.RentFlag);
                Assert.Equal((monthly, weekly, daily, fee), (transaction.RentMonthly, transaction.RentWeekly, transaction.RentDaily, transaction.RentFlatFee));
            }
        }

        [Fact]
        public void RentalCanBeDeclinedForAToolThatReachesTheKicker()
        {
            using (var phone = new Phone("field"))
            {
                OpenCheckPage(phone, "100001");
                Pick(phone, "Job", 0);
                Pick(phone, "Associate", 0);
                var controller = (CheckOutPageController)phone.Screen.BindingContext;
                Phone.WaitFor(() => controller.ChargeRental && controller.MonthlyRate == 150);
                // Turning Charge Rental off clears the rates on screen and leads to RentFlag false
                // being stored.
                Phone.Touch(() => phone.Field<Switch>("Charge Rental").IsToggled = false);
                Phone.WaitFor(() => controller.MonthlyRate == 0);
                System.Threading.Thread.Sleep(500);
                phone.Tap("Check out");
                Phone.WaitFor(() => phone.Screen is ToolListPage);

                Assert.False(Stored().RentFlag);
            }
        }

        [Fact]
        public void CheckOutStaysDisabledUntilAJobAndAnAssociateArePicked()
        {
            using (var phone = new Phone("field"))
            {
                OpenCheckPage(phone, "100001");
                // The button stays disabled after the job alone and turns on only once the
                // associate is also picked.
                Assert.False(phone.Find<Button>("Check out").IsEnabled);
                Pick(phone, "Job", 0);
                Assert.False(phone.Find<Button>("Check out").IsEnabled);
                Pick(phone, "Associate", 0);
                Assert.True(phone.Find<Button>("Check out").IsEnabled);
            }
        }

        [Fact]
        public void CheckingInStoresACheckInTransaction()
        {
            using (var phone = new Phone("field"))
            {
                OpenCheckPage(phone, "100003");
                Assert.Equal("Sam Carpenter", phone.Field<Label>("Out to").Text);
                phone.Tap("Check in");
                Phone.WaitFor(() => phone.Screen is ToolListPage);

                var transaction = Stored();
                // DateIn is today as a Julian number. Check-in clears OutTo but keeps the tool's
                // job.
                Assert.Equal((ToolAction.CheckIn, ToolStatus.CheckedIn, System.DateTime.Today.ToJulian()), (transaction.Action, transaction.GetStatus(), transaction.DateIn));
                Assert.Null(transaction.OutTo);
                Assert.Equal("Main Street Office", transaction.JobName);
            }
        }

        [Fact]
        public void TheJobFilterNarrowsTheList()
        {
            using (var phone = new Phone("field"))
            {
                OpenCheckPage(phone, "100001");
                phone.Choose("Job");
                Phone.WaitFor(() => phone.Screen is SelectJobPage && phone.Find<ListView>().ItemsSource != null);
                Phone.Touch(() => phone.Find<Entry>().Text = "bridge");
                var controller = (SelectJobPageController)phone.Screen.BindingContext;
                // Typing "bridge" narrows the job list to the one matching job.
                Phone.WaitFor(() => controller.List.Count == 1);
                var shown = controller.List;
                System.Threading.Thread.Sleep(1000);
                // Assert.Same checks that the list is the same instance a second later, so the
                // filter has not rebuilt it after settling.
                Assert.Same(shown, controller.List);
                phone.TapRow(0);
                Phone.WaitFor(() => phone.Screen is CheckOutPage);
                Assert.Equal("River Bridge", ((CheckOutPageController)phone.Screen.BindingContext).JobName);
            }
        }
    }
}
