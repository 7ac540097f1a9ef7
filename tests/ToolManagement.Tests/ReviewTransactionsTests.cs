/*
 * Tests the review-transactions page: transactions made on the phone are listed newest first, only
 * each tool's newest one can be deleted, and a delete happens only after the user confirms it.
 */
using System.Linq;
using ToolManagement.Pages;
using Xunit;

namespace ToolManagement.Tests
{
    public class ReviewTransactionsTests
    {
        /// <summary>
        /// Adds two transactions on one tool an hour apart and one on another tool now. It then
        /// brings the main menu back so the review button turns enabled, opens the page and waits
        /// for its items.
        /// </summary>
        static ReviewTransactionsPageController Review(Phone phone)
        {
            Phone.AddTransaction("100002", "older", 120);
            Phone.AddTransaction("100002", "newer", 60);
            Phone.AddTransaction("100001", "only");
            // The button follows the transactions when the main menu appears again.
            phone.Tap("Tool list");
            Phone.WaitFor(() => phone.Screen is ToolListPage);
            // Popping the tool list puts the main menu back on screen; Wait blocks until the pop
            // has finished.
            Phone.Touch(() => App.Instance.MainNavigationPage.PopAsync()).Wait();
            Phone.WaitFor(() => phone.Find<Xamarin.Forms.Button>("Review transactions").IsEnabled);
            phone.Tap("Review transactions");
            Phone.WaitFor(() => (phone.Screen.BindingContext as ReviewTransactionsPageController)?.Items != null);
            return (ReviewTransactionsPageController)phone.Screen.BindingContext;
        }

        static string[] Rows(ReviewTransactionsPageController review) =>
            review.Items.Select(i => i.ToolId + " " + i.Description + (i.IsDeleteButtonVisible ? " delete" : "")).ToArray();

        [Fact]
        public void ListsTheTransactionsNewestFirstWithDeleteOnEachToolsNewest()
        {
            using (var phone = new Phone("field"))
            {
                Assert.Equal(new[] { "100001 only delete", "100002 newer delete", "100002 older" }, Rows(Review(phone)));
            }
        }

        [Theory]
        [InlineData(true, new[] { "100001 only delete", "100002 older delete" })]
        [InlineData(false, new[] { "100001 only delete", "100002 newer delete", "100002 older" })]
        public void DeletingAfterTheConfirmationMakesThePreviousOneDeletable(bool confirm, string[] rows)
        {
            using (var phone = new Phone("field"))
            {
                var review = Review(phone);
                // The list reference is kept because a confirmed delete replaces Items with a new
                // list. When the delete is declined, the wait condition holds at once and the rows
                // must be unchanged.
                var before = review.Items;
                Phone.AnswerAlerts(confirm);
                Phone.Touch(() => review.DeleteCommand.Execute(review.Items[1]));
                Phone.WaitFor(() => review.Items != before || !confirm);
                Assert.Equal(rows, Rows(review));
            }
        }
    }
}
