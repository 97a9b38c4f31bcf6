/*
 * Shows and toggles the tournament lobby's sit-and-go and scheduled filters, which are stored as
 * static flags on LobbyFilters. Each tap flips one flag and redraws both ticks from the flags.
 * Reset calls ResetTourneyFilters, redraws, and then raises ItemClicked_Reset.
 */
using System;
using RalriBex.ViewModels.Lobby;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Menu
{
    /// <summary>The tournament lobby's filter panel: sit-and-go and scheduled tournaments, and Reset back to both.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyFilters : ContentView
    {
        public event EventHandler ItemClicked_Reset;

        public TourneyFilters()
        {
            InitializeComponent();
            ShowChoices();
        }

        void OnSitAndGoClick(object sender, EventArgs args)
        {
            LobbyFilters.b_ShowSNG = !LobbyFilters.b_ShowSNG;
            ShowChoices();
        }

        void OnScheduledClick(object sender, EventArgs args)
        {
            LobbyFilters.b_ShowMTT = !LobbyFilters.b_ShowMTT;
            ShowChoices();
        }

        void OnResetClick(object sender, EventArgs args)
        {
            LobbyFilters.ResetTourneyFilters();
            ShowChoices();
            ItemClicked_Reset?.Invoke(this, EventArgs.Empty);
        }

        void ShowChoices()
        {
            // Reuses the cash filter panel's tick images, so both lobbies show the same check
            // style.
            ImgSitAndGo.Source = MainLobbyFilters.CheckImage(LobbyFilters.b_ShowSNG);
            ImgScheduled.Source = MainLobbyFilters.CheckImage(LobbyFilters.b_ShowMTT);
        }
    }
}
