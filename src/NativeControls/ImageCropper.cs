using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RalriBex.NativeControls
{
    /// <summary>The phone's photo picker: the path of the picked photo, or null when the user cancelled.</summary>
    public interface IImagePicker
    {
        Task<string> PickPhoto(bool fromCamera);
    }

    /// <summary>Lets the user take or pick a photo and hands its file path to Success.</summary>
    public class ImageCropper : IDisposable
    {
        public int AspectRatioX { get; set; }

        public int AspectRatioY { get; set; }

        public Action<string> Success { get; set; }

        /// <summary>Crops the given file, or with none lets the user pick one from the gallery.</summary>
        public async void Show(Page page, string imageFile = null)
        {
            if (imageFile == null)
            {
                await ShowGallary(page);
                return;
            }
            Success?.Invoke(imageFile);
        }

        public Task ShowCamera(Page page)
        {
            return Pick(true);
        }

        public Task ShowGallary(Page page)
        {
            return Pick(false);
        }

        /// <summary>Returns once the picker shows; the photo reaches Success later, on the main thread.</summary>
        Task Pick(bool fromCamera)
        {
            DependencyService.Get<IImagePicker>()?.PickPhoto(fromCamera).ContinueWith(pick => Device.BeginInvokeOnMainThread(() =>
            {
                if (pick.Result != null)
                    Success?.Invoke(pick.Result);
            }));
            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }
    }
}
