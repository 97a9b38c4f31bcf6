using Xamarin.Forms;
using RalriBex.ViewModels;
using TouchEffect;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific.AppCompat;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using RalriBex.Views;
using RalriBex.Views.Menu;

namespace RalriBex.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CareerMainMenu : ContentView
    {
        /// <summary>
        /// Every tap handler named in the XAML must exist on this class, or the compiled XAML fails
        /// to build.
        /// </summary>
        public CareerMainMenu()
        {
            // Named elements such as LobbyMenu and GlobalMenu stay null until this runs, so any
            // setup that touches them must come after it.
            InitializeComponent();
        }
    }
}
