/*
 * Shows a popup for one of two cases, chosen by the constructor flag: location permission is
 * missing, or the GPS service is off. The flag decides which body and button are visible, and it
 * also decides what declining does. Allowing asks the IGPSPermission dependency service to enable
 * GPS, except on iOS. Declining either opens the app settings, or sits a seated player out through
 * the disallow event and shows a toast. AllowedEvent, DontAllowEvent and OnBtnClosePopup each
 * close the popup at the end.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace RalriBex.Views.CommanPages
{
    /// <summary>
    /// Subscribers receive an action string, and the code here only ever sends "SITOUT".
    /// </summary>
    public delegate void GpsDisallowClickEvent(string action);

    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class GPSPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        
        /// <summary>
        /// When true, the permission layout is shown and declining opens app settings rather than
        /// sitting the player out.
        /// </summary>
        public bool iFromPermission;
        public bool isPlayerSited;

        public event GpsDisallowClickEvent OnGpsDisallowClicked;
        public   GPSPopup(bool iFromPermission, bool isPlayerSited)
        {
            InitializeComponent();
            this.iFromPermission = iFromPermission;
            this.isPlayerSited = isPlayerSited;
            // Exactly one body and button pair is left visible, so the popup never shows both
            // prompts at once.
            if (iFromPermission)
            {
                
                Permissionbutton.IsVisible = true;
                Permissonbody.IsVisible = true;
                Locationbody.IsVisible = false;
                Locationbutton.IsVisible = false;
              
                
            }
            else
            {
                   Permissionbutton.IsVisible = false ;
                Permissonbody.IsVisible = false;
                Locationbody.IsVisible = true;
                Locationbutton.IsVisible = true;
            }
            
           
        }

        void AllowedEvent(object sender, EventArgs args)
        { 
            IGPSPermission gps = DependencyService.Get<IGPSPermission>();
           
            // On iOS, GPS is not enabled from code, so tapping allow just closes the popup.
            if (Device.RuntimePlatform != Device.iOS)
            {
                gps.EnableGPS();
            }
            PopupNavigation.Instance.PopAsync(true);
        }


        void DontAllowEvent(object sender, EventArgs args)
        {
            if (iFromPermission)
            {
                OpenAppSettings(); 
              

            }
            else
            {
                // Only a seated player is sat out, while the toast is shown whether or not the
                // player is seated.
                if(isPlayerSited)
                    OnGpsDisallowClicked.Invoke("SITOUT");
                CustomToast.LongMessage("Need GPS Service To Play on this table");
            }
            
            PopupNavigation.Instance.PopAsync(true);

        }


        void OpenAppSettings()
        {

            // Android and iOS open the same settings screen, and any other platform opens nothing.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    AppInfo.ShowSettingsUI();
                    break;
                case Device.iOS:
                    AppInfo.ShowSettingsUI();
                    
                    break;
            }


        }
       

     
      

        /// <summary>
        /// Same sit-out and notice as declining, so closing never leaves a seated player in play;
        /// it handles the close image's tap gesture.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (isPlayerSited)
                OnGpsDisallowClicked.Invoke("SITOUT");
            CustomToast.LongMessage("Need GPS Service To Play on this table");
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
