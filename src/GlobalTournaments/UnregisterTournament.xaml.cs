/*
 * Withdraws the player from one tournament: confirming sends UNREGISTERPLAYER and CREDITINFO
 * through the shared socket client, raises TournyRegisterCommand, then closes the popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnregisterTournament : Rg.Plugins.Popup.Pages.PopupPage
    {
        public event RegisterCommandDelegate TournyRegisterCommand;
        ViewModels.Tournament.TournamentViewModel vm = new ViewModels.Tournament.TournamentViewModel(0);
        public bool IsPageOpen;

        public UnregisterTournament(dynamic TourID)
        {
            // The id and binding context are set before InitializeComponent, so bindings created
            // there already read this view model.
            vm.TourID = TourID;
            BindingContext = vm;

            InitializeComponent();
           
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            // PopAsync runs only when a popup is open; the task is not awaited.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0) { Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(); }
        }

        private async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                // With no SendCommand, nothing is sent, no event fires and the popup stays open.
                if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    // For tour 7 this gives "UNREGISTERPLAYER\t7\tM\n".
                    string s_socket = string.Format("UNREGISTERPLAYER\t{0}\t{1}\n", vm.TourID, "M");
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(s_socket);
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                    TournyRegisterCommand?.Invoke();
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0) { await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(); }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged.
                UtilityClasses.ModCommon.TraceLog("Error Tournament-OnConfirmButtonnClick " + ex.Message);
            }

        }

        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Nothing in this class sets IsPageOpen to true.
            IsPageOpen = false;
        }
    }
}
