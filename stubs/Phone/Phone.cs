// Stand-in for the phone itself: boots Xamarin.Forms with no renderer on its main thread, shows
// (prints) each page, modal page, popup and toast as it appears, and takes the user's back button.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public static class Phone
    {
        static readonly object gate = new object();
        static readonly HashSet<TabbedPage> tabbed = new HashSet<TabbedPage>();

        public static MainThread Main { get; private set; }
        public static Application App { get; private set; }
        public static ManualResetEventSlim Closed { get; private set; } = new ManualResetEventSlim();

        /// <summary>Every line shown, as "KIND: text" (PAGE, MODAL, POPUP, TOAST, URI, ERROR, ...).</summary>
        public static readonly List<string> Shown = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool Print = true;

        public static string DataFolder =>
            Environment.GetEnvironmentVariable("RALRIBEX_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RalriBex");

        public static void Show(string kind, string text)
        {
            string line = kind + ": " + text;
            lock (gate) Shown.Add(line);
            if (Print) Console.WriteLine(line);
        }

        public static IEnumerable<string> ShownOf(string kind)
        {
            lock (gate) return Shown.Where(s => s.StartsWith(kind + ": ")).Select(s => s.Substring(kind.Length + 2)).ToList();
        }

        /// <summary>What the Android MainActivity does: platform init, a new App, start.</summary>
        public static void Boot(Func<Application> createApp)
        {
            if (Main == null)
            {
                Main = new MainThread();
                Main.UnhandledException += ex => { lock (gate) Errors.Add(ex); Show("ERROR", ex.ToString()); };
            }
            Closed = new ManualResetEventSlim();
            lock (gate) { Shown.Clear(); Errors.Clear(); }
            Run(() =>
            {
                Device.PlatformServices = new PlatformServices(Main);
                Device.Info = new PhoneDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Xamarin.Essentials.Platform.Init(new Essentials());
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                // A new process starts with no popups and no message subscribers.
                while (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync(false);
                typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

                var app = createApp();
                App = app;
                app.PageAppearing += (s, page) =>
                {
                    Show(KindOf(page), page.GetType().FullName);
                    // A renderer shows the chosen tab of a tabbed page.
                    if (page is TabbedPage tabs && tabbed.Add(tabs))
                    {
                        Page shown = tabs.CurrentPage;
                        tabs.CurrentPageChanged += (t, e) => { shown?.SendDisappearing(); shown = tabs.CurrentPage; shown?.SendAppearing(); };
                    }
                };
                app.PropertyChanging += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) app.MainPage?.SendDisappearing(); };
                app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) app.MainPage?.SendAppearing(); };
                app.ModalPushed += (s, e) => e.Modal.SendAppearing();
                app.ModalPopped += (s, e) => e.Modal.SendDisappearing();
                app.SendStart();
                app.MainPage?.SendAppearing();
            });
        }

        static string KindOf(Page page) =>
            page is PopupPage ? "POPUP"
            : App?.MainPage?.Navigation.ModalStack.Contains(page) == true ? "MODAL"
            : "PAGE";

        /// <summary>Runs an action on the main thread and waits for it.</summary>
        public static void Run(Action action) => Main.Send(_ => action(), null);

        public static T Run<T>(Func<T> func)
        {
            T result = default;
            Main.Send(_ => result = func(), null);
            return result;
        }

        /// <summary>Waits until a condition, checked on the main thread, holds.</summary>
        public static bool WaitUntil(Func<bool> condition, int milliseconds = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (DateTime.UtcNow < end)
            {
                if (Run(condition)) return true;
                Thread.Sleep(20);
            }
            return Run(condition);
        }

        /// <summary>The hardware back button: the top popup, then the top modal page, then the main page.</summary>
        public static void Back() => Run(() =>
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                var top = PopupNavigation.Instance.PopupStack.Last();
                if (!top.SendBackButtonPressed()) PopupNavigation.Instance.RemovePageAsync(top);
                return;
            }
            var modal = App.MainPage.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed()) App.MainPage.Navigation.PopModalAsync();
                return;
            }
            if (!App.MainPage.SendBackButtonPressed()) Close();
        });

        /// <summary>The app's activity finishes.</summary>
        public static void Close()
        {
            Show("CLOSED", App?.GetType().FullName);
            Closed.Set();
        }
    }
}
