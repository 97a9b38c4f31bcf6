using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Plugin.Multilingual;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace RalriBex
{
    public partial class App : Application
    {
        /// <summary>The logged-in user and the game socket, shared by every page.</summary>
        public static MainUserViewModel objMainUserViewModel;

        /// <summary>The screen as the platform reports it: size in pixels, density, pixels per point, status bar height.</summary>
        public static double DisplayScreenHeight => Device.Info.PixelScreenSize.Height;
        public static double DisplayScreenWidth => Device.Info.PixelScreenSize.Width;
        public static double DSF => Device.Info.ScalingFactor;
        public static double DisplayScaleX => Device.Info.PixelScreenSize.Width / Device.Info.ScaledScreenSize.Width;
        public static double DisplayScaleY => Device.Info.PixelScreenSize.Height / Device.Info.ScaledScreenSize.Height;
        public static double BarHeight { get; set; }

        public App()
        {
            objMainUserViewModel = new MainUserViewModel();
            // The app starts in the language the player chose last.
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(SettingsImplementationChanges.Lang);
            InitializeComponent();
            MainPage = new Views.LOGIN.LoginPage(new Views.Lobby.MainTabPage());
        }

        /// <summary>A tap on the top bar runs the page's handler named by the tap's parameter, else the home lobby's.</summary>
        internal static void OnTopBarTapped(object sender, EventArgs args)
        {
            Element page = (Element)sender;
            while (!(page is Page))
                page = page.Parent;
            string name = (string)((TappedEventArgs)args).Parameter;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (page.GetType().GetMethod(name, flags) == null && page.Parent is Views.Lobby.MainTabPage main)
                page = main.Children.OfType<Views.Home.HomeLobby>().First();
            MethodInfo handler = page.GetType().GetMethod(name, flags);
            handler?.Invoke(page, handler.GetParameters().Length == 0 ? null : new[] { sender, args });
        }
    }
}
