using Xamarin.Forms;

namespace RalriBex.NativeControls
{
    /// <summary>A list row that the platform renderer gives a ripple when touched.</summary>
    public class RippleViewCell : ViewCell
    {
    }
}
