using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Plugin.Settings;
using RalriBex.UtilityClasses;
using RalriBex.Views.CommanPages;
using RalriBex.WebCall;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xunit;

namespace RalriBex.Tests
{
    public class SharedLayerTests
    {
        static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ralribex-tests");

        static SharedLayerTests()
        {
            Environment.SetEnvironmentVariable("RALRIBEX_DATA", DataFolder);
        }

        static string Log() => File.ReadAllText(Path.Combine(DataFolder, "log.txt"));

        [Fact]
        public void A_setting_survives_a_restart()
        {
            SettingsImplementationChanges.PColor = "#123456";

            CrossSettings.Reload();

            Assert.Equal("#123456", SettingsImplementationChanges.PColor);
        }

        [Fact]
        public void A_muted_sound_is_not_played_and_an_unmuted_one_is()
        {
            Phone.Phone.Boot(() => new App());
            SettingsImplementationChanges.IsMuteAll = false;
            SettingsImplementationChanges.IsPlayerFold = true;
            SettingsImplementationChanges.IsPlayerBet = false;

            AnimationCLS.PlayGameSoundEffect("FOLD");
            AnimationCLS.PlayGameSoundEffect("BET");

            Assert.Equal(new[] { "bet.mp3" }, Phone.Phone.ShownOf("SOUND"));
        }

        [Fact]
        public async System.Threading.Tasks.Task A_web_call_with_no_server_gives_null_and_is_logged()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("RALRIBEX_BASEURL", "http://" + IPAddress.Loopback + ":" + port);
            try
            {
                Assert.Null(await WebServiceCall.GetDataFromAPI("GetGameList", new { }));
                Assert.Contains("Error WebServiceCall-GetDataFromAPI GetGameList", Log());
            }
            finally
            {
                Environment.SetEnvironmentVariable("RALRIBEX_BASEURL", null);
            }
        }

        [Fact]
        public void TraceLog_writes_to_the_log_file()
        {
            string line = "trace " + Guid.NewGuid();

            ModCommon.TraceLog(line);

            Assert.Contains(line, Log());
        }

        [Fact]
        public void Closing_the_loading_popup_also_closes_the_popups_over_it()
        {
            Phone.Phone.Boot(() => new App());
            var below = new PopupPage();
            var over = new PopupPage();
            Phone.Phone.Run(() => PopupNavigation.Instance.PushAsync(below, false));
            Phone.Phone.Run(() => ModCommon.ShowGamePageLoading());
            Phone.Phone.Run(() => PopupNavigation.Instance.PushAsync(over, false));

            Phone.Phone.Run(() => ModCommon.ClosePopupPage());

            Assert.True(Phone.Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.SequenceEqual(new[] { below })));
        }
    }
}
