/*
 * Checks that a fresh phone with nobody signed in shows the root page and then the login page,
 * logged in that order.
 */
using System.Linq;
using ToolManagement.Pages;
using Xunit;

namespace ToolManagement.Tests
{
    public class StartTests
    {
        [Fact]
        public void RootPageHandsOverToTheLoginPage()
        {
            using (var phone = new Phone())
            {
                Phone.WaitFor(() => phone.Screen is LoginPage);
                Assert.Equal(new[] { "Page: RootPage", "Page: LoginPage" }, Phone.Output.Where(l => l.StartsWith("Page: ")));
            }
        }
    }
}
