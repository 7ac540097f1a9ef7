/*
 * Checks that the main menu counts late checked-out tools from the downloaded data and colours a
 * button with late tools in the error colour and the others in the primary colour. It also checks
 * that tapping the button lists only the late tool.
 */
using System;
using System.Linq;
using ToolManagement.Pages;
using Xamarin.Forms;
using Xunit;

namespace ToolManagement.Tests
{
    public class MainMenuTests
    {
        [Fact]
        public void TheCheckedOutButtonCountsTheLateToolsAndListsThem()
        {
            using (var phone = new Phone())
            {
                var tools = phone.Server.Records("Tools");
                // Due dates are held as Julian numbers. Yesterday is set on the server before
                // sign-in so that the download at sign-in picks it up.
                tools.Single(t => (string)t["ToolId"] == "100003")["DueDate"] = DateTime.Today.AddDays(-1).ToJulian();
                phone.SignIn("field");

                var checkedOut = phone.Find<Button>("Checked Out (1 late)");
                Assert.Equal(C.Colors.ErrorCollor, checkedOut.BackgroundColor);
                Assert.Equal(C.Colors.PrimaryCollor, phone.Find<Button>("Maintenance (0 late)").BackgroundColor);
                Phone.Touch(() => checkedOut.SendClicked());
                Phone.WaitFor(() => (phone.Screen.BindingContext as ToolListPageController)?.Items != null);
                Assert.Equal("100003", ((ToolListPageController)phone.Screen.BindingContext).Items.Single().ToolId);
            }
        }
    }
}
