/*
 * Shows and toggles the cash lobby's table-size filters, which live as static flags on
 * LobbyFilters and so outlive this panel. Each tap flips one flag and calls ShowChoices, which
 * redraws every tick image from the flags. Reset restores the flags through LobbyFilters, redraws,
 * and then raises ItemClicked_Reset so the owner can apply the filters again.
 */
using System;
using RalriBex.ViewModels.Lobby;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Menu
{
    /// <summary>The cash lobby's filter panel: the table sizes to show, and Reset back to all of them.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainLobbyFilters : ContentView
    {
        public event EventHandler ItemClicked_Reset;

        public MainLobbyFilters()
        {
            InitializeComponent();
            // Draws the ticks at once, so the images match flags that were set before this panel
            // was created.
            ShowChoices();
        }

        void OnHeadsUpClick(object sender, EventArgs args)
        {
            LobbyFilters.b_HeadsUp = !LobbyFilters.b_HeadsUp;
            ShowChoices();
        }

        void OnSixMaxClick(object sender, EventArgs args)
        {
            LobbyFilters.b_SixMax = !LobbyFilters.b_SixMax;
            ShowChoices();
        }

        void OnFullRingClick(object sender, EventArgs args)
        {
            LobbyFilters.b_FullRing = !LobbyFilters.b_FullRing;
            ShowChoices();
        }

        void OnResetClick(object sender, EventArgs args)
        {
            LobbyFilters.ResetFilters();
            ShowChoices();
            // Raised after the redraw, so listeners find the flags and the tick images already
            // reset.
            ItemClicked_Reset?.Invoke(this, EventArgs.Empty);
        }

        void ShowChoices()
        {
            ImgHeadsUp.Source = CheckImage(LobbyFilters.b_HeadsUp);
            ImgSixMax.Source = CheckImage(LobbyFilters.b_SixMax);
            ImgFullRing.Source = CheckImage(LobbyFilters.b_FullRing);
        }

        /// <summary>The lobby's check images: CheckLobbyFilter2 ticked, CheckLobbyFilter1 not.</summary>
        internal static ImageSource CheckImage(bool isChecked) => isChecked ? "CheckLobbyFilter2" : "CheckLobbyFilter1";
    }
}
