// Stand-in for the Android MainActivity: starts the app on the phone stand-in and shows what appears
// until the app closes.
namespace Phone
{
    static class Program
    {
        static void Main()
        {
            Phone.Boot(() => new RalriBex.App());
            Phone.Closed.Wait();
        }
    }
}
