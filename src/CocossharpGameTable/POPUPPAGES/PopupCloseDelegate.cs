using System.Threading.Tasks;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>Raised when a table popup closes; the opener's handler may be async.</summary>
    public delegate Task PopupCloseDelegate();
}
