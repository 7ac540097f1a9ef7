/*
 * Company picker page: Select creates the page and returns the controller's Open task, which
 * pushes the page; a tapped row passes its company to the controller, which completes that task
 * and pops the page.
 */
using ToolManagement.Common;
using ToolManagement.Controllers;
using ToolManagement.Models;
using ToolManagement.Pages.TaskPages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SelectCompanyPage : BasePage
  {
    private readonly SelectListPageController<Company> controller;

    public SelectCompanyPage()
    {
      InitializeComponent();
      // The companies load in the background, and the list becomes visible only once this load
      // task has finished.
      controller = new SelectListPageController<Company>(DatabaseController.Instance.GetCompanies(), (company, filter) => company.Contains(filter));
      BindingContext = controller;
    }

    /// <summary>
    /// Opens the picker and gives the tapped company, or null when the user goes back without one.
    /// </summary>
    public static System.Threading.Tasks.Task<Company> Select()
    {
      var page = new SelectCompanyPage();
      return page.controller.Open(page);
    }

    public void OnItemTapped(object sender, ItemTappedEventArgs e)
    {
      controller.Select((Company)e.Item);
    }
  }
}
