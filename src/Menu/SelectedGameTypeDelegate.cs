namespace RalriBex.Views.Menu
{
    /// <summary>Raised by GameTypeList with the tapped game type's name and id.</summary>
    public delegate void SelectedGameTypeDelegate(string gameName, int gameId);
}
