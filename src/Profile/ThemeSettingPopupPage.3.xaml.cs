using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.Views.ActionButton;
using Rg.Plugins.Popup.Pages;
using DLToolkit.Forms.Controls;
using RalriBex.LanguageHelpers;
using RalriBex.UtilityClasses;
using RalriBex.Views.Menu;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Essentials;

namespace RalriBex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// The caller must assign a BindingContext, or the card back, marker and name stay empty.
        /// ImageOpacity2 drives IsVisible, so it needs a bool.
        /// </summary>
        public ThemeSettingPopupPage()
        {
            // InitializeComponent builds the grid from the XAML, so named elements such as
            // grdThemeMainGrid are null before this call. The bindings read BackCardImage,
            // ImageOpacity2 and BackCardDisplayName from the BindingContext, which this class
            // never sets.
            InitializeComponent();
        }
    }
}
