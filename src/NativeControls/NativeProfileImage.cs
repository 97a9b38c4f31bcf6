using Xamarin.Forms;

namespace RalriBex.NativeControls
{
    /// <summary>A player's picture, drawn round by the platform renderer.</summary>
    public class NativeProfileImage : Image
    {
    }
}
