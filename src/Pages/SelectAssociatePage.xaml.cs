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
  /// Backs the associate picker screen. Associates load from the database first, then the screen
  /// shows them. Each filter change is applied through the timer.
  /// </summary>
  public class SelectAssociatePageController : BaseTaskPageController<Associate>
  {
    #region Properties
    /// <summary>
    /// Every associate loaded from the database. It is the source for each filtered List and is
    /// never modified.
    /// </summary>
    private List<Associate> rawList;

    private List<Associate> list;
    public List<Associate> List { get { return list; } set { list = value; OnPropertyChanged(nameof(List)); } }

    private bool isListVisible;
    public bool IsListVisible { get { return isListVisible; } set { isListVisible = value; OnPropertyChanged(nameof(IsListVisible)); } }

    private string filter;
    public string Filter { get { return filter; } set { filter = value; OnPropertyChanged(nameof(Filter)); } }
    #endregion

    private readonly System.Timers.Timer timer;

    public SelectAssociatePageController()
    {
      Load();

      PropertyChanged += WhenPropertyChanged;

      // Elapsed reruns the filter after 300 ms. System.Timers.Timer raises Elapsed on a
      // thread-pool thread, not the UI thread.
      timer = new System.Timers.Timer(300);
      timer.Elapsed += (sender, e) => UpdateList();
      timer.Stop();
    }

    /// <summary>
    /// Loads the data.
    /// </summary>
    private async void Load()
    {
      // The constructor starts this load without awaiting it. The list becomes visible only after
      // the associates have arrived.
      rawList = await DatabaseController.Instance.GetAssociates();

      IsListVisible = true;

      UpdateList();
    }

    /// <summary>
    /// Handles the PropertyChanged event of this controller.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
    private void WhenPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        // Reacts to Filter only. The List and IsListVisible setters raise this same event and fall
        // through.
        case nameof(Filter):
          timer.Reset();
          break;
      }
    }

    /// <summary>
    /// Updates the list.
    /// </summary>
    private void UpdateList()
    {
      // An empty or whitespace filter copies the full list. Otherwise FindAll returns a new list,
      // so each call replaces List with a new instance.
      List = string.IsNullOrWhiteSpace(Filter) ? new List<Associate>(rawList) : rawList.FindAll(x => x.Contains(Filter));
    }

    /// <summary>
    /// Selects the specified associate.
    /// </summary>
    /// <param name="associate">The associate.</param>
    public async void Select(Associate associate)
    {
      // Stores the choice on the current task before leaving the screen.
      SetValue(associate);

      await App.Instance.MainNavigationPage.PopAsync();
    }
  }

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SelectAssociatePage : BasePage
  {
    private readonly SelectAssociatePageController controller;

    public SelectAssociatePage()
    {
      InitializeComponent();
      controller = new SelectAssociatePageController();
      BindingContext = controller;
    }

    /// <summary>
    /// Opens the picker and gives the tapped associate, or null when the user goes back without one.
    /// </summary>
    public static System.Threading.Tasks.Task<Associate> Select()
    {
      var page = new SelectAssociatePage();
      return page.controller.Open(page);
    }

    public void OnItemTapped(object sender, ItemTappedEventArgs e)
    {
      controller.Select((Associate)e.Item);
    }
  }
}
