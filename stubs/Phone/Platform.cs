// Stand-in for the phone's Xamarin.Forms platform: the services a renderer would give Xamarin.Forms
// (main thread, timers, ticker, sizes, files, web streams), with no screen behind them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    class PlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly MainThread main;

        public PlatformServices(MainThread main) { this.main = main; }

        public bool IsInvokeRequired => !main.IsCurrent;
        /// <summary>
        /// Device.RuntimePlatform is always Android here and the theme is always Light, whatever
        /// the host system uses.
        /// </summary>
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => main.Post(_ => action(), null);
        public Ticker CreateTicker() => new PhoneTicker(main);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        /// <summary>
        /// Every named color gives Color.Default here, where a platform resolves system color
        /// names.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 96;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        // No renderer measures here: a text takes 7 points a character on a 20-point line.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
            var size = new Size(text == null ? 40 : Math.Min(text.Length * 7, widthConstraint), 20);
            return new SizeRequest(size);
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync(cancellationToken) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore(Phone.DataFolder);

        public void OpenUriAction(Uri uri) => Phone.Show("URI", uri.ToString());

        public void QuitApplication() => Phone.Close();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => main.Post(__ =>
            {
                if (!callback()) timer.Dispose();
                else timer.Change(interval, Timeout.InfiniteTimeSpan);
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }
    }

    class PhoneTicker : Ticker
    {
        readonly MainThread main;
        Timer timer;
        public PhoneTicker(MainThread main) { this.main = main; }
        /// <summary>
        /// Ticks every 16 milliseconds from a timer posted to the main thread, instead of following
        /// the display's refresh.
        /// </summary>
        protected override void EnableTimer() => timer = new Timer(_ => main.Post(__ => SendSignals(), null), null, 0, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    class PhoneDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// A fixed 1080 by 1920 pixel screen at scale 3 (360 by 640 units), not read from any
        /// display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class FolderStore : IIsolatedStorageFile
    {
        readonly string root;
        public FolderStore(string root) { this.root = root; Directory.CreateDirectory(root); }
        string Full(string path) => Path.Combine(root, path);
        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
    }
}
