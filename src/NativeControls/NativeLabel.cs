using Xamarin.Forms;

namespace RalriBex.NativeControls
{
    /// <summary>A label drawn by the platform's label renderer.</summary>
    public class NativeLabel : Label
    {
    }
}
