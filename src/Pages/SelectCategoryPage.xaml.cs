using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using ToolManagement.Common;
using ToolManagement.Controllers;
using ToolManagement.Models;
using ToolManagement.Pages.TaskPages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
  /// <summary>
  /// Backs the category picker screen. Each category is listed by its path, children under their
  /// parents.
  /// </summary>
  public class SelectCategoryPageController : BaseTaskPageController<Category>
  {
    #region Properties
    private List<KeyValuePair<string, Category>> rawList;

    private List<KeyValuePair<string, Category>> list;
    public List<KeyValuePair<string, Category>> List { get { return list; } set { list = value; OnPropertyChanged(nameof(List)); } }

    private bool isListVisible;
    public bool IsListVisible { get { return isListVisible; } set { isListVisible = value; OnPropertyChanged(nameof(IsListVisible)); } }

    private string filter;
    public string Filter { get { return filter; } set { filter = value; OnPropertyChanged(nameof(Filter)); } }
    #endregion

    private readonly System.Timers.Timer timer;

    public SelectCategoryPageController()
    {
      Load();

      PropertyChanged += WhenPropertyChanged;

      timer = new System.Timers.Timer(300);
      timer.Elapsed += (sender, e) => UpdateList();
      timer.Stop();
    }

    private async void Load()
    {
      var categories = await DatabaseController.Instance.GetGroupedCategories();
      rawList = Flatten(categories).Select(c => new KeyValuePair<string, Category>(c.GetPath(), c)).ToList();

      IsListVisible = true;

      UpdateList();
    }

    private static IEnumerable<Category> Flatten(IEnumerable<Category> categories)
    {
      return categories.SelectMany(c => new[] { c }.Concat(Flatten(c.Children ?? new List<Category>())));
    }

    private void WhenPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(Filter))
        timer.Reset();
    }

    private void UpdateList()
    {
      List = string.IsNullOrWhiteSpace(Filter) ? new List<KeyValuePair<string, Category>>(rawList) : rawList.FindAll(x => x.Key.IndexOf(Filter, StringComparison.OrdinalIgnoreCase) >= 0);
    }

    public async void Select(KeyValuePair<string, Category> item)
    {
      SetValue(item.Value);

      await App.Instance.MainNavigationPage.PopAsync();
    }
  }

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SelectCategoryPage : BasePage
  {
    private readonly SelectCategoryPageController controller;

    public SelectCategoryPage()
    {
      InitializeComponent();
      controller = new SelectCategoryPageController();
      BindingContext = controller;
    }

    /// <summary>
    /// Opens the picker and gives the tapped category, or null when the user goes back without one.
    /// </summary>
    public static System.Threading.Tasks.Task<Category> Select()
    {
      var page = new SelectCategoryPage();
      return page.controller.Open(page);
    }

    public void OnItemTapped(object sender, ItemTappedEventArgs e)
    {
      controller.Select((KeyValuePair<string, Category>)e.Item);
    }
  }
}
