using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.WebCall;

namespace RalriBex.ViewModels.Tournament
{
    /// <summary>One tournament for the details page and its registration, unregistration and bounty popups.</summary>
    public class TournamentViewModel : INotifyPropertyChanged
    {
        string bountyType, bountyFees, bountyPool, bountyDesc, bountyPlayer;
        string buyIn, registerTicketNote, ticketName;
        double tourneyChips, vipPoints;

        public event PropertyChangedEventHandler PropertyChanged;

        public int TourID { get; set; }

        /// <summary>The player's status in TourID, as the last GetTournamentRegStatus returned it (null if it failed).</summary>
        public TourRegData playerRegStatus { get; set; }

        public List<TourTicket> tourTickets { get; set; }

        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public string IsFreeRoll { get; set; }

        /// <summary>Buy-in plus fee.</summary>
        public double TourFeeTotal { get; set; }

        /// <summary>"true" when a freeroll takes players without a ticket (from the registration status).</summary>
        public string WithOutTicket { get; set; }

        public string BountyType { get => bountyType; set => Set(ref bountyType, value); }
        public string BountyFees { get => bountyFees; set => Set(ref bountyFees, value); }
        public string BountyPool { get => bountyPool; set => Set(ref bountyPool, value); }
        public string BountyDesc { get => bountyDesc; set => Set(ref bountyDesc, value); }
        public string BountyPlayer { get => bountyPlayer; set => Set(ref bountyPlayer, value); }
        public string BuyIn { get => buyIn; set => Set(ref buyIn, value); }
        public double TourneyChips { get => tourneyChips; set => Set(ref tourneyChips, value); }
        public double VipPoints { get => vipPoints; set => Set(ref vipPoints, value); }
        public string RegisterTicketNote { get => registerTicketNote; set => Set(ref registerTicketNote, value); }
        public string TicketName { get => ticketName; set => Set(ref ticketName, value); }

        public TournamentViewModel(int tourId)
        {
            TourID = tourId;
        }

        /// <summary>The tournament with its players, tables and prizes; null if the call fails.</summary>
        public async Task<TournamentDetails> GetTournamentDetails(int tourId)
        {
            try
            {
                string response = await WebServiceCall.GetDataFromAPI("GetTournamentDetails", new { TourID = tourId });
                if (response != null)
                    return JsonConvert.DeserializeObject<TournamentDetails>(response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-GetTournamentDetails " + ex.Message);
            }
            return null;
        }

        /// <summary>Asks the server for this player's registration status in the tournament and keeps it in playerRegStatus.</summary>
        public async Task<TourRegData> GetTournamentRegStatus(long tourId)
        {
            TourRegData status = null;
            try
            {
                string response = await WebServiceCall.GetDataFromAPI("GetTournamentRegStatus", new { TourID = tourId, App.objMainUserViewModel.UserEmail });
                if (response != null)
                    status = JsonConvert.DeserializeObject<TourRegData>(response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-GetTournamentRegStatus " + ex.Message);
            }
            playerRegStatus = status;
            WithOutTicket = status?.WithOutTicket;
            return status;
        }

        /// <summary>The player's tickets this tournament takes (its generic ticket kind or its own ticket); null if the call fails.</summary>
        public async Task<List<TourTicket>> TourTicketList()
        {
            try
            {
                string response = await WebServiceCall.GetDataFromAPI("TourTicketList", new { TourID, App.objMainUserViewModel.UserEmail, GenericTicket, SpecificTicket });
                if (response != null)
                    return JsonConvert.DeserializeObject<List<TourTicket>>(response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-TourTicketList " + ex.Message);
            }
            return null;
        }

        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
