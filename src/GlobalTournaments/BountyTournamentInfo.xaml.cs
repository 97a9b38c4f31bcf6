/*
 * Shows the bounty details of one tournament in a popup. The constructor binds a view model
 * holding the tournament id. Each time the popup appears, it fetches the registration status in
 * the background, copies the bounty fields onto the view model, and shows either the pool labels
 * or the per-player labels. The close button and the touch handler each pop the top popup, but
 * only when the popup stack is non-empty.
 */
using RalriBex.ViewModels.Tournament;
using RalriBex.UtilityClasses;

using System;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect.EventArgs;
using RalriBex.Models;

namespace RalriBex.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BountyTournamentInfo : Rg.Plugins.Popup.Pages.PopupPage
    {
        TournamentViewModel tvm;

        /// <summary>
        /// Starts as an empty instance and is replaced by each fetch result.
        /// </summary>
        TourRegData playerRegStatus = new TourRegData();
        public bool IsPageOpen = false;
        public BountyTournamentInfo(object TourID)
        {
            tvm = new TournamentViewModel(0);
            // Convert.ToInt32 throws for a non-numeric object and gives 0 for null.
            tvm.TourID = Convert.ToInt32(TourID);
            this.BindingContext = tvm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // GetTourRegStatus is async void, so this catch only sees errors raised before its
                // first await; later failures are logged by its own catch.
                GetTourRegStatus(tvm.TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BountyTournamentInfo-OnAppearing " + ex.Message.ToString());
            }
        }

        public async void GetTourRegStatus(long TourID)
        {
            try
            {
                playerRegStatus = await tvm.GetTournamentRegStatus(TourID);

                tvm.BountyType = playerRegStatus.BountyType;
                tvm.BountyFees = playerRegStatus.BountyFee;
                tvm.BountyPool = playerRegStatus.BountyPool;
                tvm.BountyDesc = playerRegStatus.BountyDesc;
                tvm.BountyPlayer = playerRegStatus.BountyPlayer;

                // For example, "KNOCKOUT" shows the pool labels, while any other value, null
                // included, shows the player labels. Labels are only ever made visible here and
                // never hidden again.
                if (tvm.BountyType == "KNOCKOUT" || tvm.BountyType == "PROGRESSIVE")
                {
                    LblBountyPool.IsVisible=true;
                    LblBountyPoolTxt.IsVisible = true;
                }
                else
                {
                    LblBountyPlayer.IsVisible = true;
                    LblBountyPlayerTxt.IsVisible = true;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BountyTournamentInfo-GetTourRegStatus " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }

        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language BountyTournamentInfo-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This is the only place IsPageOpen is reset.
            IsPageOpen = false;
        }
    }
}
