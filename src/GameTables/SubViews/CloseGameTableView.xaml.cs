/*
 * Confirms closing a game table: the OK handler raises PopupCommand with the single argument
 * "CLOSETABLE" to subscribers, then hides this view. Hiding goes through a one-millisecond
 * animation, and errors are written to the trace log instead of being thrown.
 */
using RalriBex.Views.CocossharpGameTable.POPUPPAGES;
using RalriBex.UtilityClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseGameTableView : ContentView
    {
        public CloseGameTableView()
        {
            InitializeComponent();
        }

        #region EVENTS...

        public event PopupCommandDelegate PopupCommand;

        #endregion EVENTS...

        #region ACTION METHODS...

        private void OnBtnOK(object sender, EventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "CLOSETABLE" });
                // Runs only after subscribers return, so an exception from a subscriber skips
                // hiding and is logged.
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseGameTableView OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public void ClosePopup()
        {
            try
            {
                uint refreshInterval = 1;
                // The callback ignores its progress value and just sets IsVisible to false on each
                // tick.
                Animation anim = new Animation(v => IsVisible = false, 0, 1);
                this.Animate("HIDECLOSEGAMETABLEVIEW", anim, rate: refreshInterval, length: 1, easing: Xamarin.Forms.Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseGameTableView-ClosePopup " + ex.Message.ToString());
            }
        }

        #endregion ACTION METHODS...
    }
}
