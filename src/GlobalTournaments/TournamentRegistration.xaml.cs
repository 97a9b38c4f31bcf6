/*
 * Presents a popup where the player picks how to pay for a tournament entry (cash, tourney chips,
 * VIP points or a ticket) and then sends a tab-separated REGISTERPLAYER command over the app's
 * socket client. The caller sets tournamentInfo before the popup appears. OnAppearing copies its
 * fields into the view model, starts the registration-status and ticket-list requests without
 * awaiting them, and enables the options the player can afford. The selected option is not held in
 * a separate field: it is whichever Btn2 image has opacity 1, which SetTab sets and
 * CheckRegistrationType reads back. Every close path raises TournyRegisterCommand so the opener
 * can react.
 */
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Tournament;
using RalriBex.Views.ActionButton;
using RalriBex.Views.Cashier;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentRegistration : PopupPage
    {
        /// <summary>
        /// View model bound to the XAML. It holds the ticket list, the player's registration status
        /// and the note and ticket name the popup shows.
        /// </summary>
        TournamentViewModel tvm;
        /// <summary>
        /// Must be assigned before the popup appears. OnAppearing and SetRegistrationList read it
        /// straight away, and a null value is only caught and logged, leaving the popup unfilled.
        /// </summary>
        public TournamentInfo tournamentInfo;
        /// <summary>
        /// Payment code put into the command: "R" cash, "TC" tourney chips, "VP" VIP points, "TK"
        /// ticket. It stays null until SetTab or CheckRegistrationType assigns it.
        /// </summary>
        string RegistrationType;
        /// <summary>
        /// Callers can read this to tell whether the popup is showing. This class only clears it,
        /// in OnDisappearing.
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// Set to true in GetTourTicketList once at least one ticket number arrives.
        /// SetRegistrationList and the TICKETS tab read it to choose their messages.
        /// </summary>
        bool IsTicketExists;

        /// <summary>
        /// Raised with no arguments whenever the popup closes itself (close button, cancel,
        /// deposit, back button or a sent registration), so the opener can refresh or reset.
        /// </summary>
        public event RegisterCommandDelegate TournyRegisterCommand;

        /// <summary>
        /// The binding context is set before InitializeComponent, so the XAML bindings resolve
        /// against this view model as soon as they are created.
        /// </summary>
        public TournamentRegistration()
        {
            tvm = new TournamentViewModel(0);
            BindingContext = tvm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Copies the tournament fields the bindings and the command builder need.
                // Convert.ToInt32 throws on a non-numeric id, and the catch then skips all setup
                // below.
                tvm.GenericTicket = tournamentInfo.GenericTicket;
                tvm.SpecificTicket = tournamentInfo.SpecificTicket;
                tvm.TourID = Convert.ToInt32(tournamentInfo.Tournamentid);
                tvm.BuyIn = tournamentInfo.BuyIn;
                tvm.TourneyChips = tournamentInfo.TourneyChips;
                tvm.VipPoints = tournamentInfo.VipPoints;
                tvm.IsFreeRoll = tournamentInfo.IsFreeRoll;
                tvm.RegisterTicketNote = "";
                // Async void and not awaited, so playerRegStatus may still be unset if OK is
                // tapped before the reply arrives. OnOK then throws, and the throw is only logged.
                GetTourRegStatus(tvm.TourID);
                // Runs before GetTourTicketList has finished, so its ticket messages use whatever
                // IsTicketExists holds at this moment. A later ticket reply overwrites TicketName
                // and switches to the TICKETS tab.
                SetRegistrationList();

                // Only tournaments flagged "Y" fetch tickets. Any other value shows the no-ticket
                // text in the ticket name slot.
                if (tournamentInfo.AcceptTicket == "Y")
                {
                    GetTourTicketList();
                }
                else
                {
                    tvm.TicketName = "No Ticket Found";
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnAppearing " + ex.Message);
            }
        }

        /// <summary>
        /// Fire-and-forget wrapper: exceptions from the view model call are logged, not rethrown,
        /// and the caller never learns when the status has arrived.
        /// </summary>
        public async void GetTourRegStatus(long TourID)
        {
            try
            {
                await tvm.GetTournamentRegStatus(TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourRegStatus " + ex.Message);
            }
        }
        /// <summary>
        /// Loads the player's tickets for this tournament into the picker. When at least one
        /// exists, it preselects the first one and moves the selection to the TICKETS option.
        /// </summary>
        public async void GetTourTicketList()
        {
            try
            {
                // The list is stored on the view model because OnTapSelectTicket shows the picker
                // only when it is non-null.
                tvm.tourTickets = await tvm.TourTicketList();

                if(tvm.tourTickets!=null)
                {
                    // The picker shows only the TicketNo strings. OnOK later takes the text before
                    // the first '|' of the chosen entry as the ticket number.
                    var tickets = tvm.tourTickets.Select(x => x.TicketNo).ToList();
                    if(tickets.Count > 0)
                    {
                        TicketPicker.ItemsSource = tickets;
                        // Preselects the first ticket, replacing any "Select Ticket" text
                        // SetRegistrationList set earlier.
                        tvm.TicketName = tickets[0];

                        if(tvm.TicketName != null)
                        {
                            IsTicketExists = true;
                            // Makes tickets the active payment mode, which overrides any cash or
                            // chip selection made during setup.
                            SetTab("TICKETS");
                        }
                    }
                }

                // Reached with no tickets when the list is null, empty or its first entry is null.
                // The note then explains why the ticket option cannot be used.
                if(!IsTicketExists)
                {
                    tvm.TicketName = "No Ticket Found";
                    tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourTicketList " + ex.Message);
            }
        }
        /// <summary>
        /// Enables each payment option the player can afford and marks an initial selection.
        /// Disabled options keep their XAML state, and a label turns white when its option is
        /// enabled.
        /// </summary>
        private void SetRegistrationList()
        {
            try
            {
                // When Get Buy In with FREEROLL 
                if (tournamentInfo.BuyIn == "FREEROLL")
                {
                    // The FREEROLL value is left unchanged and TourFeeTotal is not computed, so it
                    // keeps its earlier value.
                    tournamentInfo.BuyIn = "FREEROLL";
                }
                else
                {
                    // BuyIn is expected as two amounts joined by '-', which are summed into the
                    // fee, e.g. "10-1" gives 10 + 1 = 11. A value without '-' makes Split(...)[1]
                    // throw, and the catch then skips all option setup below.
                    tvm.TourFeeTotal = Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[0]) + Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[1]); 
                }
                
                // For a freeroll, every affordable option is enabled and the first of them, in
                // the order CheckRegistrationType reads them, is marked selected (Btn2 at 1); cash
                // is marked unselected.
                if (tvm.IsFreeRoll == "Y")
                {
                    // Tourney chips are offered only when the tournament allows them and the
                    // player's chip balance covers the tourney-chip price. Being first in order,
                    // this option becomes the default selection.
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }

                    if (tournamentInfo.IsAllowRegWithVIPPoints && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        // VIP points become the default only when tourney chips were not already
                        // selected above.
                        if (TourneyChipsBtn2.Opacity != 1)
                        {
                            VIPPointsBtn1.Opacity = 0;
                            VIPPointsBtn2.Opacity = 1;
                        }
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }

                    // Uses Tickets
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        // Tickets are preselected only when neither tourney chips nor VIP points
                        // were selected. The option is enabled even when the player holds no
                        // ticket.
                        if (TourneyChipsBtn2.Opacity != 1 && VIPPointsBtn2.Opacity != 1)
                        {
                            UseTicketsBtn1.Opacity = 0;
                            UseTicketsBtn2.Opacity = 1;
                        }
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;

                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }
                    // Cash is shown as unselected in a freeroll and its buttons are not enabled
                    // here. CheckRegistrationType therefore never yields "R" from this setup.
                    PayCashBtn1.Opacity = 1;
                    PayCashBtn2.Opacity = 0;
                }
                else
                {
                    // Outside freerolls, chips and VIP points are enabled when affordable but not
                    // selected. Cash, below, becomes the default when the balance covers the fee.
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }

                    if (tournamentInfo.IsAllowRegWithVIPPoints && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }

                    //Pay To Play with Cash
                    if (App.objMainUserViewModel.PlayerChip >= tvm.TourFeeTotal)
                    {
                        // Example: BuyIn "10-1" gives TourFeeTotal 11, so a PlayerChip balance of
                        // 11 or more enables and selects cash.
                        PayCashBtn1.IsEnabled = true;
                        PayCashBtn2.IsEnabled = true;
                        LblPayCash.IsEnabled = true;
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        LblPayCash.TextColor = Color.White;
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";
                    }
                    else
                    {
                        tvm.RegisterTicketNote = "Not enough balance to register.";
                    }

                    // Uses Tickets
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;

                        // The ticket text set here can later be replaced by GetTourTicketList when
                        // its reply arrives with tickets.
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetRegistrationList " + ex.Message);
            }
        }
        /// <summary>
        /// The four option handlers below only switch the selection through SetTab. Affordability
        /// is checked again in OnOK, not here.
        /// </summary>
        public void OnPayCash(object sender, EventArgs args)
        {
            try
            {
                SetTab("CASH");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayCash " + ex.Message);
            }
        }
        public void OnPayTourneyChips(object sender, EventArgs args)
        {
            try
            {
                SetTab("TOURNEYCHIPS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayTourneyChips " + ex.Message);
            }
        }
        public void OnPayVIPPoints(object sender, EventArgs args)
        {
            try
            {
                SetTab("VIPPOINTS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayVIPPoints " + ex.Message);
            }
        }
        public void OnUseTickets(object sender, EventArgs args)
        {
            try
            {
                SetTab("TICKETS");
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnUseTickets " + ex.Message);
            }
        }
        /// <summary>
        /// Notifies the opener before closing the popup.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            TournyRegisterCommand?.Invoke();
            ClosePopup();
        }
        /// <summary>
        /// Called from OnOK so the command uses the option currently shown as selected, even when
        /// it was set by SetRegistrationList without going through SetTab.
        /// </summary>
        public void CheckRegistrationType()
        {
            // The chosen payment mode is read from which Btn2 has opacity 1, checked in the order
            // R, TC, VP, TK. If none is at 1, RegistrationType keeps its earlier value.
            if (PayCashBtn2.Opacity == 1)
            {
                RegistrationType = "R";
            }
            else if (TourneyChipsBtn2.Opacity == 1)
            {
                RegistrationType = "TC";
            }
            else if (VIPPointsBtn2.Opacity == 1)
            {
                RegistrationType = "VP";
            }
            else if (UseTicketsBtn2.Opacity == 1)
            {
                RegistrationType = "TK";
            }
        }
        /// <summary>
        /// Builds and sends the registration command for the selected payment mode, or shows a
        /// toast naming why registration cannot go ahead.
        /// </summary>
        private void OnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                CheckRegistrationType();
                // A REGALWD value other than "Y" is reported as the player already being
                // registered.
                if (tvm.playerRegStatus.REGALWD == "Y")
                {
                    string objSendString = string.Empty;

                    //send command for free roll
                    if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) == 0 && tvm.WithOutTicket == "true")
                    {
                        // A zero MinLimit combined with WithOutTicket "true" takes this free-entry
                        // form whatever option is selected: the ticket field is FREEROLLTICKET and
                        // the mode field is "O".
                        objSendString = String.Format("REGISTERPLAYER\t{0}\t{1}\tFREEROLLTICKET\tR\t{2}\tO\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) >= 0 && RegistrationType == "R" && App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        // Cash requires a non-negative MinLimit and a PlayerChip balance at least
                        // equal to it, e.g. MinLimit "5.5" with balance 6 passes. The ticket field
                        // is left empty and the mode is "RM".
                        objSendString = String.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tRM\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (RegistrationType == "TC" && App.objMainUserViewModel.PlayerTourneyChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        // Tourney-chip and VIP-point registration compare the respective balance
                        // against the same MinLimit as cash.
                        objSendString = String.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tTC\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (RegistrationType == "VP" && App.objMainUserViewModel.VIPChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        objSendString = String.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tVP\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (RegistrationType == "TK" && tvm.TicketName != "Select Ticket" && tvm.TicketName != "No Ticket Found" && !string.IsNullOrEmpty(tvm.TicketName))
                    {
                        // Only the text before the first '|' is sent, trimmed, e.g. "T100 |
                        // Weekly" sends "T100". The placeholder texts are ruled out above so they
                        // are never sent as a ticket.
                        string ticketNo = tvm.TicketName.Split('|')[0].ToString().Trim();
                        objSendString = String.Format("REGISTERPLAYER\t{0}\t{1}\t{2}\tR\t{3}\tTK\t{4}\n", tvm.TourID, App.objMainUserViewModel.UserEmail,ticketNo, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }

                    // An empty string means no branch above matched, so one of the toasts below
                    // explains which check failed.
                    if (!string.IsNullOrWhiteSpace(objSendString))
                    {
                        // When the socket client has no SendCommand, nothing is sent, the popup
                        // stays open and no message is shown.
                        if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            // Registration is sent first, then CREDITINFO, so the next balance
                            // reply can reflect the registration.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(objSendString);

                            //Get the updated Credit information
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("CREDITINFO\n"));

                            // The popup closes right after sending without waiting for any server
                            // reply.
                            TournyRegisterCommand?.Invoke();
                            ClosePopup();
                        }
                    }
                    else if ((string.IsNullOrEmpty(tvm.TicketName) || tvm.TicketName== "Select Ticket" || tvm.TicketName == "No Ticket Found") && RegistrationType == "TK")
                    {
                        // Tickets were chosen but the ticket name is still empty or a placeholder.
                        CustomToast.ShortMessage("You don't have any ticket for this tournament");
                    }
                    else if(RegistrationType == "TC" && App.objMainUserViewModel.PlayerTourneyChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        CustomToast.ShortMessage("Not enough tourney chips to register");
                    }
                    else if (RegistrationType == "VP" && App.objMainUserViewModel.VIPChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        CustomToast.ShortMessage("Not enough VIP points to register");
                    }
                    else
                    {
                        CustomToast.ShortMessage("Not Enough Balance to register");
                    }
                }
                else
                {
                    // Shown whenever the status reply did not allow registration.
                    CustomToast.ShortMessage("You are already Registered for this tournament");
                }
                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnOK " + ex.Message);
            }
        
        }
        /// <summary>
        /// Cancel notifies the opener and closes. Exceptions from the handler are logged.
        /// </summary>
        private void OnBtnCancel(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                TournyRegisterCommand?.Invoke();
                ClosePopup();
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnCancel " + ex.Message);
            }
        }
        /// <summary>
        /// Opens the cashier on its deposit screen and closes this popup.
        /// </summary>
        private void OnBtnDepositClick(VisualElement sender, TouchCompletedEventArgs args)
        {
			try
			{
                // The modal push is queued onto the main thread. Its exceptions are swallowed
                // inside the lambda and never reach the outer catch.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Skips the push when a CashierHomePage is already the top modal page, so
                        // repeated taps do not stack cashier pages.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        {
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                        }
                    }
                    catch(Exception)
                    {
                    }
                });

                // Closing is not ordered against the queued push. The opener is notified only
                // after the close has been started.
                ClosePopup();
                TournyRegisterCommand?.Invoke();
            }
			catch (Exception ex)
			{
                ModCommon.TraceLog("Error TournamentRegistration OnDeposit " + ex.Message);
            }
        }
        /// <summary>
        /// Btn1 and Btn2 of each option are opposite states. After a known key, exactly one Btn2 is
        /// at 1 and RegistrationType matches it. An unknown key changes nothing.
        /// </summary>
        private void SetTab(string RegisterOn)
        {
            try
            {
                // Each case selects one option and deselects the other three, then sets
                // RegistrationType and the note to match.
                switch (RegisterOn)
                {
                    case "CASH":
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        RegistrationType = "R";
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";
                        break;
                    case "TOURNEYCHIPS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        RegistrationType = "TC";
                        tvm.RegisterTicketNote = "Do you wish to pay by Tournament chips " + tournamentInfo.TourneyChips.ToString() + " for this event?";
                        break;
                    case "VIPPOINTS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        RegistrationType = "VP";
                        tvm.RegisterTicketNote = "Do you wish to pay by VIP Points " + tournamentInfo.VipPoints.ToString() + " for this event?";
                        break;
                    case "TICKETS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;
                        RegistrationType = "TK";
                        // With no ticket, the TICKETS case leaves the current note as it was, so
                        // an earlier "no ticket" or balance message stays visible.
                        if (IsTicketExists)
                        {
                            tvm.RegisterTicketNote = "Congratulations!!! You already have a ticket for this tournament.";
                        }
                        break;
                }
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetTab " + ex.Message);
            }
        }
        /// <summary>
        /// Opens the ticket picker once the ticket list has loaded. An empty list still opens it,
        /// with nothing to choose.
        /// </summary>
        public void OnTapSelectTicket(object sender, EventArgs args)
        {
            try
            {
                if (tvm.tourTickets != null)
                {
                    // Focus is requested before the picker is made visible.
                    TicketPicker.Focus();
                    TicketPicker.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnTapSelectTicket " + ex.Message);
            }
        }
        /// <summary>
        /// Copies the chosen ticket text into TicketName, which OnOK parses, and hides the picker
        /// again.
        /// </summary>
        private void TicketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when the selection is cleared, so that case is ignored.
                if (TicketPicker.SelectedIndex >= 0)
                {
                    tvm.TicketName = TicketPicker.Items[TicketPicker.SelectedIndex];
                    TicketPicker.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration TicketPicker_SelectedIndexChanged " + ex.Message);
            }
        }
        /// <summary>
        /// PopAsync removes the topmost popup, so this closes this page only while it is the top
        /// popup. With an empty stack, nothing happens.
        /// </summary>
        public async void ClosePopup()
        {
            // The count check avoids popping when no popup is open, which happens when several
            // close paths fire.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
        }
        /// <summary>
        /// Notifies the opener on the hardware back button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();
            // Returning false leaves the default back handling in place instead of consuming the
            // press.
            return false;
        }

        /// <summary>
        /// Clears IsPageOpen however the popup was removed, including pops that did not go through
        /// this class.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
