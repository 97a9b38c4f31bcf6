/*
 * Shows toast messages through whatever IToastMessage implementation the platform registers with
 * DependencyService, looked up anew on every call; ShortMessage and LongMessage differ only in
 * which alert they invoke.
 */
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>Shows a toast (platform service).</summary>
    public interface IToastMessage
    {
        void ShortAlert(string message);
        void LongAlert(string message);
    }

    /// <summary>The platform toast.</summary>
    public static class CustomToast
    {
        public static void ShortMessage(string message)
        {
            // When no platform registers IToastMessage, Get returns null and the ?. drops the
            // message without an error.
            DependencyService.Get<IToastMessage>()?.ShortAlert(message);
        }

        public static void LongMessage(string message)
        {
            DependencyService.Get<IToastMessage>()?.LongAlert(message);
        }
    }
}
