using Xamarin.Forms;

namespace RalriBex.NativeControls
{
    /// <summary>A list row drawn by the platform's cell renderer.</summary>
    public class NativeViewCell : ViewCell
    {
    }
}
