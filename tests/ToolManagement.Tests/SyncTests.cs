/*
 * Tests synchronisation against the test server: the seed data downloaded at the first sign-in, a
 * failed download, sending phone transactions, keeping a rejected one, and the menu when off line.
 */
using System;
using System.Linq;
using ToolManagement.Controllers;
using ToolManagement.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace ToolManagement.Tests
{
    public class SyncTests
    {
        /// <summary>
        /// Confirms every alert, taps the button and treats the first toast as the end of the run,
        /// since the result is toasted.
        /// </summary>
        static void Synchronize(Phone phone)
        {
            Phone.AnswerAlerts(true);
            phone.Tap("Synchronize");
            Phone.WaitFor(() => Phone.Toasts.Count > 0);
        }

        [Fact]
        public void TheFirstMainMenuDownloadsTheSeedData()
        {
            using (new Phone("field"))
            {
                var database = DatabaseController.Instance;
                // These are the counts of tools, jobs, associates, categories and companies in the
                // phone's database after the first main menu, and they match the counts in the
                // sync toast.
                Assert.Equal(new[] { 4, 2, 2, 5, 2 }, new[] { database.GetToolCount().Result, database.GetJobCount().Result, database.GetAssociateCount().Result, database.GetCategoryCount().Result, database.GetCompanyCount().Result });
            }
        }

        [Fact]
        public void AFailedFirstDownloadIsToastedAndTheMenuStillOpens()
        {
            using (var phone = new Phone())
            {
                // An unknown internal ID on the first job makes the download at sign-in fail, yet
                // sign-in must still reach the main menu.
                phone.Server.Records("Jobs")[0]["InternalId"] = "unknown";
                phone.SignIn("field");
                Assert.Single(Phone.Toasts);
                // The last progress-display line must read hidden, so the failure does not leave
                // the display up.
                Assert.Equal("Hud: hidden", Phone.Output.Last(l => l.StartsWith("Hud: ")));
            }
        }

        [Fact]
        public void SynchronizeSendsTheTransactionsOnThePhone()
        {
            using (var phone = new Phone("field"))
            {
                Phone.AddTransaction("100002", "Circular saw, new blade");
                Synchronize(phone);
                Assert.Equal("Circular saw, new blade", (string)phone.Server.Records("Tools").Single(t => (string)t["ToolId"] == "100002")["Description"]);
                Assert.Equal(0, DatabaseController.Instance.GetToolTransactionCount().Result);
                // The toast gives the number of transactions sent, followed by the record counts
                // downloaded.
                Assert.Equal("1 transaction(s) sent\n4 tools, 2 jobs, 2 associates, 5 categories, 2 companies", Phone.Toasts[0]);
            }
        }

        [Fact]
        public void ARejectedTransactionStaysOnThePhoneWithItsErrorInTheToast()
        {
            using (var phone = new Phone("field"))
            {
                Phone.AddTransaction("100002", "Circular saw");
                Phone.AddTransaction("999999", "Unknown");
                Synchronize(phone);
                Assert.Contains("Tool 999999: Tool 999999 does not exist", Phone.Toasts[0]);
                // The accepted transaction is removed and only the rejected one stays, which keeps
                // Review transactions enabled.
                Assert.Equal("999999", DatabaseController.Instance.GetToolTransactions().Result.Single().ToolId);
                Assert.True(phone.Find<Button>("Review transactions").IsEnabled);
            }
        }

        [Fact]
        public void OffLineSynchronizeIsDisabledAndTheWarningShows()
        {
            using (var phone = new Phone("field"))
            {
                // Cutting network access must disable Synchronize and show the warning without any
                // waiting.
                Phone.Touch(() => Connectivity.SetNetworkAccess(NetworkAccess.None));
                Assert.False(phone.Find<Button>("Synchronize").IsEnabled);
                Assert.True(phone.Find<Label>("No internet connection").IsVisible);
            }
        }
    }
}
