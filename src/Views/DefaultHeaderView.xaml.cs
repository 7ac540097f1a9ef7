/*
 * A reusable page header whose title, button images and button visibility are bindable properties,
 * so a page's XAML or view model can set them. Each wrapper setter returns early on an equal
 * value, otherwise writes the bindable property and raises a change notification. Taps reach the
 * two public handler methods, which forward to the matching event; only the left handler falls
 * back to navigation when nothing subscribed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultHeaderView : ContentView
    {
        /// <summary>
        /// Until a page sets Title, the header shows "No Title".
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(DefaultHeaderView), "No Title");

        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set
            {
                // Ordinal comparison skips only exact matches; for example, "Tools" replacing
                // "tools" still counts as a change and is written.
                if (String.Equals(Title, value, StringComparison.Ordinal))
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// The left button shows by default, so a page must set this false to hide it.
        /// </summary>
        public static readonly BindableProperty LeftButtonVisibleProperty =
            BindableProperty.Create(nameof(LeftButtonVisible), typeof(bool), typeof(DefaultHeaderView), true);

        public bool LeftButtonVisible
        {
            get { return (bool) GetValue(LeftButtonVisibleProperty); }
            set
            {
                if (LeftButtonVisible == value)
                    return;

                SetValue(LeftButtonVisibleProperty, value);
                OnPropertyChanged(nameof(LeftButtonVisible));
            }
        }

        public static readonly BindableProperty LeftButtonImageProperty =
            BindableProperty.Create(nameof(LeftButtonImage), typeof(string), typeof(DefaultHeaderView), "chevron_left_white");

        public string LeftButtonImage
        {
            get { return (string)GetValue(LeftButtonImageProperty); }
            set
            {
                if (String.Equals(LeftButtonImage, value, StringComparison.Ordinal))
                    return;

                SetValue(LeftButtonImageProperty, value);
                OnPropertyChanged(nameof(LeftButtonImage));
            }
        }

        public event EventHandler LeftButtonClicked;

        /// <summary>
        /// With no subscriber, a tap pops the top page from the app's main navigation page, so the
        /// left button acts as a back button. Subscribing replaces that behaviour entirely, and the
        /// subscriber then handles any navigation itself.
        /// </summary>
        public async void OnLeftButtonClicked(object sender, EventArgs e)
        {
            if (LeftButtonClicked != null)
                LeftButtonClicked.Invoke(sender, e);
            else
                await App.Instance.MainNavigationPage.PopAsync();
        }

        /// <summary>
        /// Unlike the other properties here, this one binds two-way by default, so a binding
        /// without an explicit mode can also write the value back to its source. The right button
        /// is hidden by default.
        /// </summary>
        public static readonly BindableProperty RightButtonVisibleProperty =
            BindableProperty.Create(nameof(RightButtonVisible), typeof(bool), typeof(DefaultHeaderView), false,
                BindingMode.TwoWay);

        public bool RightButtonVisible
        {
            get { return (bool)GetValue(RightButtonVisibleProperty); }
            set
            {
                if (RightButtonVisible == value)
                    return;

                SetValue(RightButtonVisibleProperty, value);
                OnPropertyChanged(nameof(RightButtonVisible));
            }
        }

        /// <summary>
        /// The default image is the same as the left button's, so a page that shows the right
        /// button normally sets its own image.
        /// </summary>
        public static readonly BindableProperty RightButtonImageProperty =
            BindableProperty.Create(nameof(RightButtonImage), typeof(string), typeof(DefaultHeaderView), "chevron_left_white");

        public string RightButtonImage
        {
            get { return (string)GetValue(RightButtonImageProperty); }
            set
            {
                if (String.Equals(RightButtonImage, value, StringComparison.Ordinal))
                    return;

                SetValue(RightButtonImageProperty, value);
                OnPropertyChanged(nameof(RightButtonImage));
            }
        }

        public event EventHandler RightButtonClicked;

        /// <summary>
        /// There is no fallback here: a tap does nothing unless a handler is attached.
        /// </summary>
        public void OnRightButtonClicked(object sender, EventArgs e)
        {
            RightButtonClicked?.Invoke(sender, e);
        }

        public DefaultHeaderView()
        {
            InitializeComponent();
        }
    }
}
