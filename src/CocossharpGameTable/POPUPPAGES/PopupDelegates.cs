using System.Threading.Tasks;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>A command a table popup hands to its game table ("EMOJI", "EXITTABLE", …), which sends it to the server.</summary>
    public delegate void PopupCommandDelegate(params string[] command);

    /// <summary>Raised when a table popup closes.</summary>
    public delegate Task PopupCloseDelegate();
}
