namespace RalriBex.ViewModels.CommanPages
{
    /// <summary>The binding context of the common popups (notifications, running tournaments).</summary>
    public class CommonPagesViewModel
    {
    }
}
