using System.Threading.Tasks;
using ToolManagement.Common;
using Xamarin.Forms;

namespace ToolManagement.Pages.TaskPages
{
    /// <summary>
    /// Base for pages that are opened to pick a value: whoever opened the page awaits
    /// TaskCompletion.
    /// </summary>
    public class BaseTaskPageController<T> : BasePageController
    {
        public TaskCompletionSource<T> TaskCompletion { get; } = new TaskCompletionSource<T>();

        /// <summary>
        /// Hands the value to whoever awaits the page; only the first value counts.
        /// </summary>
        public void SetValue(T value)
        {
            TaskCompletion.TrySetResult(value);
        }

        /// <summary>
        /// Pushes the page and waits for its value; going back without one gives null.
        /// </summary>
        public async Task<T> Open(Page page)
        {
            page.Disappearing += (sender, e) => SetValue(default(T));
            await App.Instance.MainNavigationPage.PushAsync(page);
            return await TaskCompletion.Task;
        }
    }
}
