using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Microsoft.AspNetCore.Builder;
using ToolManagement.Controllers;
using ToolManagement.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ToolManagement.Tests
{
    /// <summary>
    /// Starts the app on the phone stand-in against a fresh company server, and does what a user
    /// does: taps, types, answers dialogs, scans.
    /// </summary>
    public class Phone : IDisposable
    {
        static readonly Recorder output = new Recorder();
        static readonly Feed scanner = new Feed();
        static bool alertAnswer;

        static Phone()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("phone").FullName);
            Console.SetOut(output);
            Console.SetIn(scanner);
            MessagingCenter.Subscribe<Page, AlertArguments>(scanner, Page.AlertSignalName, (page, args) => args.SetResult(alertAnswer));
        }

        readonly WebApplication web;
        public MellavioServer.CompanyServer Server;
        public MainActivity Activity;

        public Phone(string user = null)
        {
            web = MellavioServer.CompanyServer.Create("http://127.0.0.1:0", out Server);
            web.StartAsync().Wait();
            C.MellavioServerUrl = web.Urls.First() + "/?";
            Xamarin.Essentials.Connectivity.SetNetworkAccess(Xamarin.Essentials.NetworkAccess.Internet);
            AuthenticationController.Instance.Logout().Wait();
            output.Clear();
            // Each phone is a new process to the app, which sets its mapper up once.
            AutoMapper.Mapper.Reset();
            Activity = Android.App.Activity.Launch<MainActivity>();
            if (user != null)
                SignIn(user);
        }

        public void SignIn(string user)
        {
            WaitFor(() => Screen is Pages.LoginPage);
            Type("User name", user);
            Type("Password", user + "123");
            Tap("Log in");
            WaitFor(() => Screen is Pages.MainPage && Find<Button>("Synchronize").IsEnabled);
        }

        public void Dispose()
        {
            // Lets the app's delayed work (the scan page is removed 100 ms after a scan) end
            // before the next phone starts.
            Thread.Sleep(500);
            web.StopAsync().Wait();
        }

        public Page Screen => Activity.PageOnScreen;

        public static List<string> Output => output.Lines;

        public static List<string> Toasts => output.Lines.Where(l => l.StartsWith("Toast: ")).Select(l => l.Substring(7)).ToList();

        public static void WaitFor(Func<bool> condition, int seconds = 15)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out; output:\n" + string.Join("\n", output.Lines));
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// The view on screen that shows the text or title given, or the first one when no text is
        /// given.
        /// </summary>
        public T Find<T>(string text = null) where T : Element => Elements().OfType<T>().First(e => text == null || Text(e) == text);

        /// <summary>
        /// The first view of the type after the label given.
        /// </summary>
        public T Field<T>(string label) where T : Element => Elements().SkipWhile(e => !(e is Label) || Text(e) != label).OfType<T>().First(e => Text(e) != label);

        static string Text(Element e) => (e as Button)?.Text ?? (e as Label)?.Text ?? (e as Views.ValueSelectionView)?.Title;

        List<Element> Elements()
        {
            var elements = new List<Element>();
            void Walk(Element e) { elements.Add(e); foreach (var c in ((IElementController)e).LogicalChildren) Walk(c); }
            Walk(Screen);
            return elements;
        }

        /// <summary>
        /// Does the user's action on the phone's main thread and waits until it has been taken, as a
        /// touch on a phone is.
        /// </summary>
        public static void Touch(Action action) => Android.OS.Looper.MainLooper.Send(_ => action(), null);

        public static T Touch<T>(Func<T> action)
        {
            var result = default(T);
            Touch(() => { result = action(); });
            return result;
        }

        public void Tap(string text) => Touch(() => Find<Button>(text).SendClicked());

        public void Choose(string title) => Touch(() => Find<Views.ValueSelectionView>(title).TapCommand.Execute(null));

        public void Type(string label, string text) => Touch(() => Field<Entry>(label).Text = text);

        public void TapRow(int index) => Touch(() => Find<ListView>().NotifyRowTapped(index, null));

        /// <summary>
        /// A transaction made on the phone, as the edit page saves it.
        /// </summary>
        public static void AddTransaction(string toolId, string description, int minutesAgo = 0)
        {
            var transaction = new Models.ToolTransaction { ToolId = toolId, Description = description, Action = Models.ToolAction.Update, PerformedOn = DateTime.Now.AddMinutes(-minutesAgo) };
            transaction.SetStatus(Models.ToolStatus.CheckedIn);
            DatabaseController.Instance.AddToolTransaction(transaction).Wait();
        }

        public static void AnswerAlerts(bool answer) => alertAnswer = answer;

        public static void Scan(string code) => scanner.Lines.Add(code);

        class Recorder : TextWriter
        {
            readonly StringBuilder line = new StringBuilder();
            public readonly List<string> Lines = new List<string>();
            public override Encoding Encoding => Encoding.UTF8;
            public void Clear() { lock (Lines) Lines.Clear(); }
            public override void WriteLine(string value) { lock (Lines) Lines.Add(value); }
            public override void Write(char value)
            {
                lock (Lines)
                {
                    if (value != '\n') { line.Append(value); return; }
                    Lines.Add(line.ToString());
                    line.Clear();
                }
            }
        }

        class Feed : TextReader
        {
            public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();
            public override string ReadLine() => Lines.Take();
        }
    }
}
