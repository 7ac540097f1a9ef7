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
  /// Backs the job picker screen. The list shows only once the jobs have loaded, and typing in
  /// Filter refilters it after a pause.
  /// </summary>
  public class SelectJobPageController : BaseTaskPageController<Job>
  {
    #region Properties
    /// <summary>
    /// Every job loaded from the database. Filtering always builds List from this and never changes
    /// it.
    /// </summary>
    private List<Job> rawList;

    private List<Job> list;
    public List<Job> List { get { return list; } set { list = value; OnPropertyChanged(nameof(List)); } }

    private bool isListVisible;
    public bool IsListVisible { get { return isListVisible; } set { isListVisible = value; OnPropertyChanged(nameof(IsListVisible)); } }

    private string filter;
    public string Filter { get { return filter; } set { filter = value; OnPropertyChanged(nameof(Filter)); } }
    #endregion

    private readonly System.Timers.Timer timer;

    public SelectJobPageController()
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
      // The constructor does not wait for this load. IsListVisible stays false until the jobs
      // arrive.
      rawList = await DatabaseController.Instance.GetJobs();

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
        // Only Filter changes go through the timer. Changes to List and IsListVisible also raise
        // this event and are ignored here.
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
      // A whitespace-only filter shows every job. Both branches assign a new list instance, so
      // List always raises a change with a fresh reference.
      List = string.IsNullOrWhiteSpace(Filter) ? new List<Job>(rawList) : rawList.FindAll(x => x.Contains(Filter));
    }

    /// <summary>
    /// Selects the specified job.
    /// </summary>
    /// <param name="job">The job.</param>
    public async void Select(Job job)
    {
      SetValue(job);

      await App.Instance.MainNavigationPage.PopAsync();
    }
  }

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SelectJobPage : BasePage
  {
    private readonly SelectJobPageController controller;

    public SelectJobPage()
    {
      InitializeComponent();
      controller = new SelectJobPageController();
      BindingContext = controller;
    }

    /// <summary>
    /// Opens the picker and gives the tapped job, or null when the user goes back without one.
    /// </summary>
    public static System.Threading.Tasks.Task<Job> Select()
    {
      var page = new SelectJobPage();
      return page.controller.Open(page);
    }

    public void OnItemTapped(object sender, ItemTappedEventArgs e)
    {
      controller.Select((Job)e.Item);
    }
  }
}
