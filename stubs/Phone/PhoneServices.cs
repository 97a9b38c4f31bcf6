// Stand-in for the phone's platform services behind the app's DependencyService interfaces: toasts,
// sounds, closing the app, the location service and file downloads, and behind the Xamarin.Essentials
// stand-in: the position, the clipboard and the app's settings. Toasts and sounds are shown (recorded)
// instead of drawn or played.
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using RalriBex.Models;
using RalriBex.UtilityClasses;

[assembly: Xamarin.Forms.Dependency(typeof(Phone.ToastMessage))]
[assembly: Xamarin.Forms.Dependency(typeof(Phone.SoundPlayer))]
[assembly: Xamarin.Forms.Dependency(typeof(Phone.CloseApplication))]
[assembly: Xamarin.Forms.Dependency(typeof(Phone.GPSPermission))]
[assembly: Xamarin.Forms.Dependency(typeof(Phone.Downloader))]

namespace Phone
{
    public static class PhoneServices
    {
        /// <summary>The phone's location switch.</summary>
        public static bool LocationOn = true;

        /// <summary>The phone's clipboard.</summary>
        public static string Clipboard;
    }

    /// <summary>The phone's position is its setting RALRIBEX_LOCATION ("latitude,longitude").</summary>
    public class Essentials : Xamarin.Essentials.IPlatform
    {
        public Task<Xamarin.Essentials.Location> GetLocationAsync()
        {
            // The position comes from RALRIBEX_LOCATION or a fixed default, never from a location
            // fix, and is returned even when LocationOn is false.
            var position = (Environment.GetEnvironmentVariable("RALRIBEX_LOCATION") ?? "51.5007,-0.1246").Split(',');
            var location = new Xamarin.Essentials.Location(double.Parse(position[0], CultureInfo.InvariantCulture), double.Parse(position[1], CultureInfo.InvariantCulture));
            Phone.Show("LOCATION", location.Latitude + " " + location.Longitude);
            return Task.FromResult(location);
        }

        public Task SetClipboardTextAsync(string text)
        {
            PhoneServices.Clipboard = text;
            Phone.Show("CLIPBOARD", text);
            return Task.CompletedTask;
        }

        public void ShowSettingsUI() => Phone.Show("SETTINGS", "app");
    }

    public class ToastMessage : IToastMessage
    {
        /// <summary>
        /// Short and long alerts record the same line, so their durations are not shown.
        /// </summary>
        public void ShortAlert(string message) => Phone.Show("TOAST", message);
        public void LongAlert(string message) => Phone.Show("TOAST", message);
    }

    public class SoundPlayer : ISoundPlayer
    {
        /// <summary>
        /// The volume is ignored; only the sound's name is recorded.
        /// </summary>
        public void Play(string name, double volume) => Phone.Show("SOUND", name);
    }

    public class CloseApplication : ICloseApplication
    {
        /// <summary>
        /// Only records CLOSED and sets Phone.Closed; the process and its main thread keep running.
        /// </summary>
        public void closeApplication() => Phone.Close();
    }

    public class GPSPermission : IGPSPermission
    {
        public bool IsLocationEnabled() => PhoneServices.LocationOn;

        public void EnableGPS()
        {
            PhoneServices.LocationOn = true;
            Phone.Show("SETTINGS", "location");
        }
    }

    /// <summary>Downloads into a folder under the app's data folder, reporting progress as it goes.</summary>
    public class Downloader : IDownloader
    {
        static readonly HttpClient http = new HttpClient();

        public event EventHandler<DownloadEventArgs> OnFileDownloaded;
        public event EventHandler<ProgressEventArgs> OnProgressValueChanged;

        public void DownloadFile(string url, string folder) => Task.Run(() => Download(url, folder));

        async Task Download(string url, string folder)
        {
            bool saved = false;
            try
            {
                string dir = Path.Combine(Phone.DataFolder, folder);
                Directory.CreateDirectory(dir);
                using (var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    response.EnsureSuccessStatusCode();
                    long? total = response.Content.Headers.ContentLength;
                    using (var input = await response.Content.ReadAsStreamAsync())
                    using (var output = File.Create(Path.Combine(dir, Path.GetFileName(new Uri(url).LocalPath))))
                    {
                        var buffer = new byte[81920];
                        long done = 0;
                        int read;
                        while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await output.WriteAsync(buffer, 0, read);
                            done += read;
                            if (total > 0)
                                Raise(() => OnProgressValueChanged?.Invoke(this, new ProgressEventArgs((double)done / total.Value)));
                        }
                    }
                }
                saved = true;
            }
            catch (Exception ex)
            {
                Phone.Show("DOWNLOAD", url + " failed: " + ex.Message);
            }
            Raise(() => OnFileDownloaded?.Invoke(this, new DownloadEventArgs(saved)));
        }

        // The events reach the app on its main thread, as a platform downloader posts them.
        static void Raise(Action action) => Phone.Main.Post(_ => action(), null);
    }
}
