/*
 * Shows a tournament rebuy or add-on offer with a countdown, and turns the player's taps into
 * commands for whoever listens to PopupCommand. LoadTourneyAddonRebuyInfo runs on the UI thread:
 * it stores the offer, fills the section chosen by HeaderText and starts a one-second timer whose
 * ticks go to UpdateTime. UpdateTime counts remainingTime down and calls ClosePopup when it runs
 * out. The button handlers raise a one-string command; the rebuy and add-on handlers then close
 * the view, while Deposit leaves the view and its timer running. ClosePopup hides the view and
 * stops and drops the timer, and the next load creates a new one.
 */
using System;
using System.Globalization;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RalriBex.UtilityClasses;
using RalriBex.Models;
using RalriBex.Views.CocossharpGameTable.POPUPPAGES;

namespace RalriBex.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyAddOnRebuyView : ContentView
    {
        /// <summary>
        /// TimerCount starts as "0" and holds the countdown text. The two flags decide which
        /// section of the view is shown; the constructor sets BindingContext to this view, so the
        /// XAML binds to these properties.
        /// </summary>
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create(nameof(TimerCount), typeof(string), typeof(TourneyAddOnRebuyView), "0", BindingMode.OneWay);
        public static readonly BindableProperty IsVisibleRebuyProperty = BindableProperty.Create(nameof(IsVisibleRebuy), typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);
        public static readonly BindableProperty IsVisibleAddOnProperty = BindableProperty.Create(nameof(IsVisibleAddOn), typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);

        public string TimerCount { get => (string)GetValue(TimerCountProperty); set => SetValue(TimerCountProperty, value); }
        public bool IsVisibleRebuy { get => (bool)GetValue(IsVisibleRebuyProperty); set => SetValue(IsVisibleRebuyProperty, value); }
        public bool IsVisibleAddOn { get => (bool)GetValue(IsVisibleAddOnProperty); set => SetValue(IsVisibleAddOnProperty, value); }


        /// <summary>
        /// Receives a one-element string array naming the chosen action: "REBUYBREAK1",
        /// "REBUYBREAK2", "ADDON" or "DEPOSIT".
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        /// <summary>
        /// Replaced on each load. OnBtnAddOn reads AddOnAmount from it later, so it must hold the
        /// offer that is on screen.
        /// </summary>
        public TournamentRebuyAddOnData ObjTourneyRebuyData = new TournamentRebuyAddOnData();

        /// <summary>
        /// Set to null by ClosePopup and created again by the next load, so it can be null between
        /// an offer and the next one.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer();
        private TimeSpan remainingTime;

        public TourneyAddOnRebuyView()
        {
            // Set before InitializeComponent, so the bindings created while the XAML loads already
            // point at this view's own properties.
            BindingContext = this;
            InitializeComponent();

            IsVisibleRebuy = false;
            IsVisibleAddOn = false;
        }

        public void LoadTourneyAddonRebuyInfo(TournamentRebuyAddOnData rebuyData)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Both flags are cleared first, so only the branch that matches can show
                        // its section. A header matching neither branch leaves both sections
                        // hidden.
                        IsVisibleRebuy = false;
                        IsVisibleAddOn = false;

                        this.ObjTourneyRebuyData = rebuyData;

                        // ClosePopup nulls the timer, so any load after a close needs a fresh
                        // instance here.
                        if (_timer == null)
                        {
                            _timer = new System.Timers.Timer();
                        }

                        // Shows the raw TotalTime, such as "10 sec", until the first tick replaces
                        // it with the mm:ss form.
                        this.TimerCount = string.Format("{0} sec", ObjTourneyRebuyData.TotalTime);
                        TimeSpan ts = new TimeSpan();

                        // The header is compared exactly, with case counting, against "Rebuy" and
                        // "Add on"; it picks both the section and the countdown length.
                        if (this.ObjTourneyRebuyData.HeaderText == "Rebuy")
                        {
                            IsVisibleRebuy = true;
                            // The deactivated message and the enabled buttons are reset on every
                            // load, because the view is reused. Otherwise a deactivated offer
                            // would keep both rebuy buttons disabled for the next offer.
                            lblDeactivateRebuyMsg.IsVisible = false;
                            ImgRebuy1.IsEnabled = true;
                            ImgRebuy2.IsEnabled = true;

                            lblTourneyPopupHeader.Text = this.ObjTourneyRebuyData.HeaderText;
                            lblEligibleBalanceValue.Text = this.ObjTourneyRebuyData.EligibleBalance;
                            lblRebuyCostValue.Text = this.ObjTourneyRebuyData.RubuyCost;
                            lblChipsToAddValue.Text = this.ObjTourneyRebuyData.ChipsToAdded;
                            lblTotalRebuyValue.Text = this.ObjTourneyRebuyData.TotalRebuys;

                            if (ObjTourneyRebuyData.IsDeactivateRebuy)
                            {
                                lblDeactivateRebuyMsg.IsVisible = true;
                                ImgRebuy1.IsEnabled = false;
                                ImgRebuy2.IsEnabled = false;
                            }
                            // If TotalTime cannot be converted to an int, the exception goes to
                            // the catch below. The labels are already filled at that point, but
                            // the timer is not started.
                            ts = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                        }
                        else if (this.ObjTourneyRebuyData.HeaderText == "Add on")
                        {
                            IsVisibleAddOn = true;

                            lblTourneyPopupHeader.Text = this.ObjTourneyRebuyData.HeaderText;
                            lblMessage.Text = "Do you want to buy add on " + this.ObjTourneyRebuyData.AddOnChips + " chips for " + this.ObjTourneyRebuyData.AddOnAmount + "?";
                            ts = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                        }

                        // This round trip through text keeps only the hours, minutes and seconds.
                        // For example, 75 seconds becomes "00:01:15" and parses back to 75
                        // seconds. Whole days are not part of hh, so they are dropped.
                        string timeformate = ts.ToString("hh\\:mm\\:ss");
                        remainingTime = TimeSpan.ParseExact(timeformate, "hh\\:mm\\:ss", CultureInfo.InvariantCulture);

                        // System.Timers.Timer raises Elapsed on a thread-pool thread, so
                        // UpdateTime hands each tick to the UI thread.
                        _timer.Interval = 1000;
                        // Removing before adding keeps a single UpdateTime subscription when an
                        // offer is loaded again on the running timer (after Deposit and back).
                        _timer.Elapsed -= UpdateTime;
                        _timer.Elapsed += UpdateTime;
                        _timer.Start();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TourneyAddOnRebuyView " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception)
            {

            }
        }

        private void UpdateTime(object sender, EventArgs e)
        {
            // The tick comes on a thread-pool thread; the count and the bound TimerCount are
            // changed on the UI thread, as the load and ClosePopup do.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The first tick already subtracts one second, so a TotalTime of 10 first shows
                    // "00:09 sec". The "{0} sec" text set on load is what appears before that.
                    remainingTime = remainingTime.Subtract(TimeSpan.FromSeconds(1));
                    // Hours are not shown here. A TotalTime of 3700 shows "01:39" after the first
                    // tick, because 3699 seconds is 1 h 1 m 39 s.
                    this.TimerCount = remainingTime.ToString(@"mm\:ss") + " sec";
                    // Closes once the whole span, hours included, has run out; a header that
                    // matches neither branch leaves remainingTime at zero, so the first tick closes.
                    if (remainingTime <= TimeSpan.Zero)
                    {
                        ClosePopup();
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error TourneyAddOnRebuyView-UpdateTime " + ex.Message.ToString());
                }
            });
        }

        void OnBtnRebuy1(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // With no subscriber the null-conditional skips the call, and the view still
                // closes.
                this.PopupCommand?.Invoke(new string[] { "REBUYBREAK1" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy1 " + ex.Message.ToString());
            }
        }

        void OnBtnRebuy2(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                this.PopupCommand?.Invoke(new string[] { "REBUYBREAK2" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy2 " + ex.Message.ToString());
            }
        }

        void OnBtnAddOn(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The add-on command is raised only when the player's chips cover the amount: 500
                // chips with an AddOnAmount of "500" passes. A non-numeric amount throws and is
                // only logged, so nothing happens.
                if (App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(ObjTourneyRebuyData.AddOnAmount))
                {
                    this.PopupCommand?.Invoke(new string[] { "ADDON" });
                    ClosePopup();
                }
                else
                {
                    // The view stays open and the countdown keeps running, so the player can still
                    // tap Deposit or close the view.
                    CustomToast.ShortMessage("You do not have enough chips for ADD ON. Please click on Deposit to add funds for ADD ON");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnAddOn " + ex.Message.ToString());
            }
        }

        void OnBtnDeposit(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Unlike the other actions this does not close the view, so the countdown goes on
                // while the deposit is handled.
                this.PopupCommand?.Invoke(new string[] { "DEPOSIT" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnDeposit " + ex.Message.ToString());
            }
        }

        void OnBtnClosePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        public void ClosePopup()
        {
            try
            {
                // Posting to the UI thread lets UpdateTime and the button handlers call this the
                // same way.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Nothing in this class sets IsVisible back to true; the load only sets
                        // the inner rebuy and add-on flags.
                        this.IsVisible = false;
                        if (_timer != null)
                        {
                            _timer.Stop();
                        }
                        // The UpdateTime subscription is dropped together with the old timer. The
                        // next load subscribes again on the new instance.
                        _timer = null;
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup INNER " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup " + ex.Message.ToString());
            }
        }
    }
}
