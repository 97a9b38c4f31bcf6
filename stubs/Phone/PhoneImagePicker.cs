// Stand-in for the phone's camera and photo gallery: the user "picks" the file named by NextPick
// (null: the user cancelled), and the picker shows as "PICKER: camera|gallery".
using System.IO;
using System.Threading.Tasks;
using RalriBex.NativeControls;

[assembly: Xamarin.Forms.Dependency(typeof(Phone.PhoneImagePicker))]

namespace Phone
{
    public class PhoneImagePicker : IImagePicker
    {
        /// <summary>The file the user picks next; null means the user cancels.</summary>
        public static string NextPick;

        public Task<string> PickPhoto(bool fromCamera)
        {
            Phone.Show("PICKER", fromCamera ? "camera" : "gallery");
            string pick = NextPick;
            return Task.FromResult(pick == null ? null : Path.GetFullPath(pick));
        }
    }
}
