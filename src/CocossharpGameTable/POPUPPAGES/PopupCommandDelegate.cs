namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>A table popup's or overlay's command for the game table: the command name, then its values.</summary>
    public delegate void PopupCommandDelegate(params string[] command);
}
