namespace RalriBex.Views.GlobalTournaments
{
    /// <summary>Raised by the registration and unregistration popups so their opener refreshes.</summary>
    public delegate void RegisterCommandDelegate();
}
