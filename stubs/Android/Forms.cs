// Stand-in for Xamarin.Forms.Platform.Android: gives Xamarin.Forms what the Android platform gives
// it (platform services, system resources, the renderer and dependency registrations) and shows
// the app's pages the way the phone does: it follows the page on screen, sends it Appearing and
// Disappearing, creates the registered renderers for its elements and disposes them when it leaves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context context, Android.OS.Bundle bundle)
        {
            Context = context;
            // Loaded before the registrations are read, so its resource loader is registered too.
            Registrar.ExtraAssemblies = new[] { typeof(Xaml.Extensions).Assembly };
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            // The phone shows each dialog; the user's tap answers it through the same message.
            MessagingCenter.Subscribe<Page, AlertArguments>(context, Page.AlertSignalName, (page, args) => Console.WriteLine($"Alert: {args.Title} {args.Message} [{args.Accept}/{args.Cancel}]"));
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Android.OS.Looper.MainLooper.IsCurrentThread;
            /// <summary>
            /// Always Light here, whereas on Android the theme follows the phone's dark mode
            /// setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Android.OS.Looper.MainLooper.Post(_ => action(), null);
            /// <summary>
            /// There is no ticker here, whereas the Android platform gives one that drives
            /// Xamarin.Forms animations.
            /// </summary>
            public Ticker CreateTicker() => null;
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            /// <summary>
            /// Every named size and element type gives 14 here, whereas Android gives each
            /// NamedSize its own font size.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<System.IO.Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);
            /// <summary>
            /// Throws here, whereas Android gives the app's isolated storage.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            /// <summary>
            /// Only prints the address, whereas Android opens it with a view intent in an app the
            /// phone picks.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine("Open: " + uri);
            public void QuitApplication() => Environment.Exit(0);
            /// <summary>
            /// Every view measures 100 by 44 here, whatever its content or constraints, whereas
            /// Android measures the native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 44));

            /// <summary>
            /// Calls back on the main thread after each interval, for as long as the callback returns true.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Task.Delay(interval).ContinueWith(_ => Android.OS.Looper.MainLooper.Post(state =>
                {
                    if (callback())
                        StartTimer(interval, callback);
                }, null));
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IDisposable
    {
        void SetElement(VisualElement element);
    }

    public class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        public ViewRenderer(Context context) : base(context)
        {
        }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (Control == null)
                SetNativeControl(new global::Android.Widget.EditText(Context));
            base.OnElementChanged(e);
        }
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        readonly object sync = new object();
        Application application;
        NavigationPage navigationPage;
        Page pageOnScreen;
        List<IVisualElementRenderer> renderers = new List<IVisualElementRenderer>();

        /// <summary>
        /// The page the phone shows now: the top of the navigation stack, or the main page.
        /// </summary>
        public Page PageOnScreen => pageOnScreen;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Update();
            };
            Update();
        }

        void Update()
        {
            lock (sync)
            {
                var mainPage = application.MainPage;
                if (navigationPage != mainPage)
                {
                    if (navigationPage != null)
                    {
                        navigationPage.Pushed -= OnNavigated;
                        navigationPage.Popped -= OnNavigated;
                        navigationPage.PoppedToRoot -= OnNavigated;
                    }
                    navigationPage = mainPage as NavigationPage;
                    if (navigationPage != null)
                    {
                        navigationPage.Pushed += OnNavigated;
                        navigationPage.Popped += OnNavigated;
                        navigationPage.PoppedToRoot += OnNavigated;
                    }
                }
                mainPage.IsPlatformEnabled = true;
                var page = navigationPage?.CurrentPage ?? mainPage;
                if (page == pageOnScreen)
                    return;

                if (pageOnScreen != null)
                {
                    pageOnScreen.SendDisappearing();
                    foreach (var renderer in renderers)
                        renderer.Dispose();
                    renderers.Clear();
                }
                page.IsPlatformEnabled = true;
                CreateRenderers(page);
                pageOnScreen = page;
                Console.WriteLine("Page: " + page.GetType().Name);
                page.SendAppearing();
            }
        }

        void OnNavigated(object sender, EventArgs e) => Update();

        void CreateRenderers(Element element)
        {
            // Only element types with a renderer registered through ExportRenderer get one here,
            // each created with this activity as its context; on Android every visual element gets
            // a native renderer.
            var type = Registrar.Registered.GetHandlerType(element.GetType());
            if (type != null && element is VisualElement visualElement)
            {
                var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, this);
                renderer.SetElement(visualElement);
                renderers.Add(renderer);
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                CreateRenderers(child);
        }
    }
}
