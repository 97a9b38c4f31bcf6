namespace RalriBex.Models
{
    /// <summary>A player's chat line: a bubble, incoming (another player) or outgoing (own).</summary>
    public class Message
    {
        public string Text { get; set; }
        public bool IsIncoming { get; set; }
        public string TimeNPlayerName { get; set; }
        public string PlayerAvatar { get; set; }
        public string ChatFontSize { get; set; }
        public string PlayerChatColor { get; set; }
    }

    /// <summary>A line of the dealer chat: the dealer's text or a copy of a player's line, in its chat-setting colour.</summary>
    public class AdminMessage
    {
        public string TimeNPlayerName { get; set; }
        public string Text { get; set; }
        public string AdminText { get; set; }
        public bool IsAdminMessage { get; set; }
        public string MessageColor { get; set; }
        public string AdminMessageFontSize { get; set; }
    }
}
