/*
 * Holds the table chat's bindable state: two observable collections that update their lists as
 * items are added or removed, and the text being typed. Only OutGoingText raises PropertyChanged,
 * so changes to the font size or colour after binding are not seen by the view.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using RalriBex.Models;

namespace RalriBex.ViewModels.Chat
{
    /// <summary>The table chat: player and dealer lines, and the text being typed.</summary>
    public class MainChatViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty rather than null, so the bound entry shows no text.
        /// </summary>
        string outGoingText = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ChatFontSize { get; set; }
        public string PlayerChatColor { get; set; }
        public ObservableCollection<Message> Messages { get; } = new ObservableCollection<Message>();
        public ObservableCollection<AdminMessage> AdminMessages { get; } = new ObservableCollection<AdminMessage>();

        public string OutGoingText
        {
            get => outGoingText;
            set
            {
                outGoingText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OutGoingText)));
            }
        }
    }
}
