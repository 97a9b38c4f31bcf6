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
            PhoneHost.Boot(() => new App());
        }

        public static T Ui<T>(Func<T> func) => PhoneHost.Run(func);
        public static void Ui(Action action) => PhoneHost.Run(action);
        public static bool WaitUntil(Func<bool> condition) => PhoneHost.WaitUntil(condition);

        public static PopupPage TopPopup => Ui(() => PopupNavigation.Instance.PopupStack.LastOrDefault());

        /// <summary>A named element of a page or view, as its x:Name or code-built field holds it.</summary>
        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(owner);

        public void Dispose()
        {
            Ui(() => App.objMainUserViewModel?.CloseSocketConnection());
            Server.Dispose();
        }
    }
}
