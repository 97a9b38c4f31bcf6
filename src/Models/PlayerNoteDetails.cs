namespace RalriBex.Models
{
    /// <summary>A player's note on another player: tag colour, tag text and mute.</summary>
    public class PlayerNoteDetails
    {
        public string PlayerColorCode { get; set; }
        public string PlayerTagText { get; set; }
        public bool IsMutePlayer { get; set; }
    }
}
