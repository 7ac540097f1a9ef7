using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ToolManagement.Common;
using ToolManagement.Controllers;
using ToolManagement.Models;
using ToolManagement.Pages.TaskPages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Pages
{
  /// <summary>
  /// The category picker: each category is listed by its path, children under their parents.
  /// </summary>
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SelectCategoryPage : BasePage
  {
    private readonly SelectListPageController<Category> controller;

    public SelectCategoryPage()
    {
      InitializeComponent();
      controller = new SelectListPageController<Category>(Load(), (category, filter) => string.IsNullOrWhiteSpace(filter) || category.Path.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);
      BindingContext = controller;
    }

    private static async Task<List<Category>> Load()
    {
      return Flatten(await DatabaseController.Instance.GetGroupedCategories()).ToList();
    }

    private static IEnumerable<Category> Flatten(IEnumerable<Category> categories)
    {
      return categories.SelectMany(c => new[] { c }.Concat(Flatten(c.Children ?? new List<Category>())));
    }

    /// <summary>
    /// Opens the picker and gives the tapped category, or null when the user goes back without one.
    /// </summary>
    public static Task<Category> Select()
    {
      var page = new SelectCategoryPage();
      return page.controller.Open(page);
    }

    public void OnItemTapped(object sender, ItemTappedEventArgs e)
    {
      controller.Select((Category)e.Item);
    }
  }
}
