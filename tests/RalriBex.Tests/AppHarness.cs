using System;
using System.IO;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using PhoneHost = Phone.Phone;

namespace RalriBex.Tests
{
    /// <summary>Starts the GameServer on free loopback ports and the app on the phone stand-in against it.</summary>
    public sealed class AppHarness : IDisposable
    {
        public GameServer.Server Server { get; }

        public AppHarness()
        {
            Server = GameServer.Server.Start();
            string data = Path.Combine(Path.GetTempPath(), "ralribex-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("RALRIBEX_DATA", data);
            Environment.SetEnvironmentVariable("RALRIBEX_BASEURL", Server.BaseUrl);
            Environment.SetEnvironmentVariable("RALRIBEX_SOCKET", Server.SocketEndpoint);
            PhoneHost.Print = false;
            // A new process reads its settings afresh and starts with no open tables.
            Plugin.Settings.CrossSettings.Reload();
            RalriBex.UtilityClasses.ModCommon.ActiveGameList.Clear();
            RalriBex.UtilityClasses.ModCommon.IsGameTableOpen = false;
            PhoneHost.Boot(() => new App());
        }

        public static T Ui<T>(Func<T> func) => PhoneHost.Run(func);
        public static void Ui(Action action) => PhoneHost.Run(action);
        public static bool WaitUntil(Func<bool> condition) => PhoneHost.WaitUntil(condition);

        public static PopupPage TopPopup => Ui(() => PopupNavigation.Instance.PopupStack.LastOrDefault());

        /// <summary>A named element of a page or view, as its x:Name or code-built field holds it.</summary>
        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(owner);

        /// <summary>A user's touch on a SubmitImage (or any TouchView), as the renderer reports it.</summary>
        public static void Touch(TouchEffect.TouchView view) => Ui(() =>
        {
            view.HandleTouch(TouchEffect.Enums.TouchStatus.Started);
            view.HandleTouch(TouchEffect.Enums.TouchStatus.Completed);
        });

        /// <summary>A user's tap on a view with a tap gesture.</summary>
        public static void Tap(View view) => Ui(() =>
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tap.SendTapped(view);
        });

        /// <summary>Logs in from the login page the app starts on and waits for the main page.</summary>
        public void Login(string email = "player@ralribex.test", string password = "secret1")
        {
            var page = Ui(() => Application.Current.MainPage);
            Ui(() =>
            {
                Field<Entry>(page, "txtEmail").Text = email;
                Field<Entry>(page, "txtPassword").Text = password;
            });
            Touch(Field<TouchEffect.TouchView>(page, "btnLogin"));
            WaitUntil(() => Application.Current.MainPage != page || Field<Label>(page, "lblError").IsVisible);
            // The home lobby shows a real-money player the notifications after login; he closes them.
            if (Ui(() => Application.Current.MainPage != page && !App.objMainUserViewModel.IsPlayMoneyUser) && WaitUntil(() => TopPopup is RalriBex.Views.CommanPages.NotificationBaners))
                PhoneHost.Back();
        }

        /// <summary>A tap on the page's top bar entry that runs the named handler.</summary>
        public static void TopBar(Page page, string handler) => Ui(() =>
        {
            var view = page.Descendants().OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => (string)t.CommandParameter == handler));
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
        });

        /// <summary>Logs out as a player does: the side menu's Logout on the page shown, then Yes.</summary>
        public void Logout()
        {
            var page = Ui(() => ((TabbedPage)Application.Current.MainPage).CurrentPage);
            TopBar(page, "Menuoption");
            Tap(Ui(() => Field<View>(page, "MenuOption").Descendants().OfType<Label>().Single()));
            WaitUntil(() => TopPopup is RalriBex.Views.Profile.SwitchAccountPopup);
            Touch(Field<TouchEffect.TouchView>(TopPopup, "ImgYes"));
            WaitUntil(() => Application.Current.MainPage is RalriBex.Views.LOGIN.LoginPage);
        }

        public void Dispose()
        {
            Ui(() => App.objMainUserViewModel?.CloseSocketConnection());
            Server.Dispose();
        }
    }
}
