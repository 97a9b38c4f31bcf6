/*
 * Shows a tournament result message in a popup and hides it again when closed. AddMessage switches
 * to the main thread and builds the text from spans, with the tournament name, rank and winnings
 * in blue and the connecting words in white. ClosePopup hides the view through a very short
 * animation. Errors in each method are written to the trace log and not rethrown.
 */
using System;
using RalriBex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentWinnerView : ContentView
    {
        public TournamentWinnerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns at once, because the work is queued to the main thread, so the label text is set
        /// only after this call has finished.
        /// </summary>
        public void AddMessage(string Tourname, double WinningAmount, string MyRank)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The greeting takes the email from the shared main user view model. If that
                    // model is null, the exception is logged and the message text is left as it
                    // was.
                    lblMessageHeader.Text = "Dear " + App.objMainUserViewModel.UserEmail + ",";

                    FormattedString formatString = new FormattedString();
                    formatString.Spans.Add(new Span
                    {
                        Text = "Thank you for playing the ",
                        TextColor = Color.White,
                        FontSize = 16
                    });
                    formatString.Spans.Add(new Span
                    {
                        Text = Tourname,
                        TextColor = Color.FromHex("#289FF2"),
                        FontSize = 16
                    });
                    formatString.Spans.Add(new Span
                    {
                        Text = " Tournament.\n\nYou placed ",
                        TextColor = Color.White,
                        FontSize = 16
                    });
                    formatString.Spans.Add(new Span
                    {
                        Text = MyRank,
                        TextColor = Color.FromHex("#289FF2"),
                        FontSize = 16
                    });

                    // A positive amount chooses the winnings wording. For example, 250.5 gives
                    // "won 250.5", formatted by the default ToString for the current culture. Zero
                    // or a negative amount ends the message with the better-luck wording instead.
                    if (WinningAmount > 0)
                    {
                        formatString.Spans.Add(new Span
                        {
                            Text = " in the tournament and won ",
                            TextColor = Color.White,
                            FontSize = 16
                        });
                        formatString.Spans.Add(new Span
                        {
                            Text = WinningAmount.ToString(),
                            TextColor = Color.FromHex("#289FF2"),
                            FontSize = 16
                        });
                        formatString.Spans.Add(new Span
                        {
                            Text = " which has been deposited in your account.",
                            TextColor = Color.White,
                            FontSize = 16
                        });
                    }
                    else
                    {
                        formatString.Spans.Add(new Span
                        {
                            Text = " in the tournament.\n\nWe wish you better luck next time.",
                            TextColor = Color.White,
                            FontSize = 16
                        });
                    }

                    // Assigning the text replaces any message set by an earlier call.
                    lblMessage.FormattedText = formatString;

                }
                catch (Exception e)
                {
                    ModCommon.TraceLog("Error TournamentWinnerView-AddMessage " + e.Message);
                }
            });
        }

        /// <summary>
        /// Handles a completed touch on the close button and passes it on to ClosePopup.
        /// </summary>
        private void OnBtnClosePopup(object sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error TournamentWinnerView-OnBtnClosePopup " + e.Message);
            }

        }

        public void ClosePopup()
        {
            try
            {
                // The animation runs from 0 to 1, with a rate of 1 and a length of 1. Its callback
                // ignores the animated value and only sets IsVisible to false, so the first tick
                // hides the view.
                this.Animate("HIDETOURNEYWINNERVIEW", new Animation(v =>
                {
                    IsVisible = false;
                }, 0, 1), 1, 1);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error TournamentWinnerView-ClosePopup " + e.Message);
            }
        }
    }
}
