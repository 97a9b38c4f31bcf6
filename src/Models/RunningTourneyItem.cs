/*
 * A bindable list row whose two settable display fields announce each change through
 * PropertyChanged, so the bound list redraws when a row's tick changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalriBex.Models
{
    /// <summary>A tournament of the player's that has just started, offered for joining by AutoPopupTournament.</summary>
    public class RunningTourneyItem : INotifyPropertyChanged
    {
        private bool isTourneyChecked;
        /// <summary>
        /// Rows start with the unticked image. The image and IsTourneyChecked are separate fields,
        /// so code that ticks a row must set both.
        /// </summary>
        private string tournamentCheckBoxImage = "Tourney_TickOff";

        public event PropertyChangedEventHandler PropertyChanged;

        public string TournamentId { get; set; }
        public string TournamentName { get; set; }

        /// <summary>The game-type icon's image name.</summary>
        public string TournamentGameType { get; set; }

        public bool IsTourneyChecked
        {
            get { return isTourneyChecked; }
            set { isTourneyChecked = value; OnPropertyChanged(); }
        }

        /// <summary>"Tourney_TickOn" or "Tourney_TickOff".</summary>
        public string TournamentCheckBoxImage
        {
            get { return tournamentCheckBoxImage; }
            set { tournamentCheckBoxImage = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter notifies for its
        /// own property.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
