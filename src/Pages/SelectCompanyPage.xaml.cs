using System;
using System.Collections.Generic;
using System.ComponentModel;

using ToolManagement.Common;
using ToolManagement.Controllers;
using ToolManagement.Models;
using ToolManagement.Pages.TaskPages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
  /// <summary>
  /// Backs the company picker screen, as SelectJobPageController does for jobs.
  /// </summary>
  public class SelectCompanyPageController : BaseTaskPageController<Company>
  {
    #region Properties
    private List<Company> rawList;

    private List<Company> list;
    public List<Company> List { get { return list; } set { list = value; OnPropertyChanged(nameof(List)); } }

    private bool isListVisible;
    public bool IsListVisible { get { return isListVisible; } set { isListVisible = value; OnPropertyChanged(nameof(IsListVisible)); } }

    private string filter;
    public string Filter { get { return filter; } set { filter = value; OnPropertyChanged(nameof(Filter)); } }
    #endregion

    private readonly System.Timers.Timer timer;

    public SelectCompanyPageController()
    {
      Load();

      PropertyChanged += WhenPropertyChanged;

      timer = new System.Timers.Timer(300);
      timer.Elapsed += (sender, e) => UpdateList();
      timer.Stop();
    }

    private async void Load()
    {
      rawList = await DatabaseController.Instance.GetCompanies();

      IsListVisible = true;

      UpdateList();
    }

    private void WhenPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(Filter))
        timer.Reset();
    }

    private void UpdateList()
    {
      List = rawList.FindAll(x => x.Contains(Filter));
    }

    public async void Select(Company company)
    {
      SetValue(company);

      await App.Instance.MainNavigationPage.PopAsync();
    }
  }

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SelectCompanyPage : BasePage
  {
    private readonly SelectCompanyPageController controller;

    public SelectCompanyPage()
    {
      InitializeComponent();
      controller = new SelectCompanyPageController();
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
