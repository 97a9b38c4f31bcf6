// Stand-in for the Xamarin.Essentials package: the location, clipboard and app-settings calls the app makes,
// handed on to the phone, which gives itself to Platform.Init at start as the Android MainActivity does.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The phone's side of these calls.</summary>
    public interface IPlatform
    {
        Task<Location> GetLocationAsync();
        Task SetClipboardTextAsync(string text);
        void ShowSettingsUI();
    }

    public static class Platform
    {
        internal static IPlatform Phone;

        public static void Init(IPlatform phone) => Phone = phone;
    }

    public enum GeolocationAccuracy
    {
        Best
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Platform.Phone.GetLocationAsync();
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text) => Platform.Phone.SetClipboardTextAsync(text);
    }

    public static class AppInfo
    {
        public static void ShowSettingsUI() => Platform.Phone.ShowSettingsUI();
    }
}
