using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ToolManagement.Pages.TaskPages
{
  /// <summary>
  /// Backs a picker screen over a list loaded once, as SelectJobPageController does for jobs: the
  /// list shows once loaded, and typing in Filter refilters it after a pause.
  /// </summary>
  public class SelectListPageController<T> : BaseTaskPageController<T>
  {
    #region Properties
    private List<T> rawList;

    private List<T> list;
    public List<T> List { get { return list; } set { list = value; OnPropertyChanged(nameof(List)); } }

    private bool isListVisible;
    public bool IsListVisible { get { return isListVisible; } set { isListVisible = value; OnPropertyChanged(nameof(IsListVisible)); } }

    private string filter;
    public string Filter { get { return filter; } set { filter = value; OnPropertyChanged(nameof(Filter)); } }
    #endregion

    private readonly Func<T, string, bool> matches;
    private readonly System.Timers.Timer timer;

    /// <param name="load">The items, loaded once.</param>
    /// <param name="matches">Whether an item matches the filter; a blank filter must match all.</param>
    public SelectListPageController(Task<List<T>> load, Func<T, string, bool> matches)
    {
      this.matches = matches;
      Load(load);

      PropertyChanged += WhenPropertyChanged;

      timer = new System.Timers.Timer(300);
      timer.Elapsed += (sender, e) => UpdateList();
      timer.Stop();
    }

    private async void Load(Task<List<T>> load)
    {
      rawList = await load;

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
      List = rawList.FindAll(x => matches(x, Filter));
    }

    public async void Select(T item)
    {
      SetValue(item);

      await App.Instance.MainNavigationPage.PopAsync();
    }
  }
}
