using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.Helpers;
using RalriBex.APIV2.Models.Request;
using RalriBex.APIV2.Models.Response;
using RalriBex.Views.HomePage;
using RalriBex.Views.ActionButton;
using RalriBex.APIV2;
using Rg.Plugins.Popup.Pages;
using DLToolkit.Forms.Controls;
using RalriBex.LanguageHelpers;
using RalriBex.Services;
using Rg.Plugins.Popup.Factories;
using RalriBex.UtilityClasses;
using RalriBex.Views.Menu;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using RalriBex.Model;
using RalriBex.Model.ViewModel;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Auth;
using Android.Gms.Common.Apis;
using Android.Gms.Common;
using Android.Graphics;
using Android.OS;
using Android.Renderscripts;
using Android.Support.V4.Content;
using Android.Support.V7.Graphics;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Com.Theartofdev.Edmodo.Cropper;
using Java.IO;
using Plugin.CurrentActivity;
using Plugin.ShareFile;
using ScanbotSDK.Xamarin;
using ScanbotSDK.Xamarin.Forms.Android;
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
