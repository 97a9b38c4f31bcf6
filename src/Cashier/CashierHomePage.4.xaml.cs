using RalriBex.ViewModels.Cashier;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// Code-behind for the cashier XAML page; the XamlCompilation attribute compiles its markup
        /// at build time rather than parsing it at runtime.
        /// </summary>
        public CashierHomePage()
        {
            // Must run first, since named XAML elements stay null until it has built the page.
            InitializeComponent ();
        }
    }
}
