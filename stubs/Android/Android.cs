// Stand-in for Mono.Android: only the Android types and members that src/Droid calls, and the
// phone's main thread, on which the activity starts. Views hold their sizes and children in memory;
// a toast prints its text on standard output.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    /// <summary>
    /// The phone's main thread: one thread that runs posted work one item at a time, in order. It is
    /// that thread's SynchronizationContext too, so an await begun on it resumes on it.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        public static readonly Looper MainLooper = new Looper();

        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;

        Looper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        /// <summary>
        /// Runs the work on the main thread and waits until it has been done; its exception is thrown
        /// to the caller.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrentThread)
            {
                d(state);
                return;
            }
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { d(state); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            error?.Throw();
        }

        /// <summary>
        /// Blocks until the main thread ends, which it does only with the process.
        /// </summary>
        public void Join() => thread.Join();

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (d, state) in queue.GetConsumingEnumerable())
                d(state);
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        /// <summary>
        /// What Android does for the launched activity: creates it and calls OnCreate on the main thread.
        /// </summary>
        public static T Launch<T>() where T : Activity, new()
        {
            T activity = null;
            Android.OS.Looper.MainLooper.Send(_ =>
            {
                activity = new T();
                Application.Context = activity;
                activity.OnCreate(null);
            }, null);
            return activity;
        }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }
    }

    public static class Application
    {
        public static Android.Content.Context Context { get; internal set; }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public static readonly Color Transparent = new Color();
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Android.Content.Context context)
        {
            Context = context;
        }

        public Android.Content.Context Context { get; }
        public int MinimumHeight { get; private set; }
        public int MinimumWidth { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Android.Graphics.Color? BackgroundColor { get; private set; }

        public void SetMinimumHeight(int height) => MinimumHeight = height;
        public void SetMinimumWidth(int width) => MinimumWidth = width;
        public void SetBackgroundColor(Android.Graphics.Color color) => BackgroundColor = color;
    }

    public class ViewGroup : View
    {
        public ViewGroup(Android.Content.Context context) : base(context)
        {
        }

        public List<View> Children { get; } = new List<View>();

        public void AddView(View child) => Children.Add(child);

        public class LayoutParams
        {
            public const int MatchParent = -1;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; }
            public int Height { get; }
        }
    }
}

namespace Android.Widget
{
    public class RelativeLayout : Android.Views.ViewGroup
    {
        public RelativeLayout(Android.Content.Context context) : base(context)
        {
        }

        public new class LayoutParams : Android.Views.ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class ImageView : Android.Views.View
    {
        public ImageView(Android.Content.Context context) : base(context)
        {
        }

        public ScaleType Scale { get; private set; }

        public void SetScaleType(ScaleType scaleType) => Scale = scaleType;

        public sealed class ScaleType
        {
            public static readonly ScaleType FitCenter = new ScaleType();
        }
    }

    public class EditText : Android.Views.View
    {
        public EditText(Android.Content.Context context) : base(context)
        {
        }
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Console.WriteLine("Toast: " + text);
        }
    }
}
