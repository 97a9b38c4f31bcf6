/*
 * Lets the player set an avatar, either by picking a built-in one from a list or by taking or
 * choosing a photo whose bytes are uploaded through the profile view model. The camera and gallery
 * taps branch by platform. On iOS the popup closes before the cropper opens; on Android a helper
 * sets the cropper's success callback first and closes the popup after the cropper returns. Every
 * photo path ends in UploadPlayerAvatar. Tapping a built-in avatar stores its key and saves it.
 * Handlers log exceptions to the trace log and do not rethrow them.
 */
using System;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using RalriBex.NativeControls;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetPlayerAvatarPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public object objEmoji;
        public bool IsPageOpen = false;
        /// <summary>
        /// The one view model used both as the binding context and as the holder of ImageArray and
        /// AvatarName, which the upload and save calls read.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public SetPlayerAvatarPopup()
        {
            // Set before InitializeComponent so the bindings that the XAML creates have this view
            // model from the start.
            this.BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rebuilt from ObjDefaultAvatar each time the page appears, as a new list taken with
            // ToList.
            DefaultAvatarList.FlowItemsSource = AnimationCLS.ObjDefaultAvatar.ToList();
            // Scrolls to the first item with no animation. If ObjDefaultAvatar is empty, indexing
            // [0] throws, and OnAppearing has no catch around it.
            DefaultAvatarList.FlowScrollTo(DefaultAvatarList.FlowItemsSource[0], ScrollToPosition.Start, false);
        }

        private async void OnCameraIcon(object sender, EventArgs args)
        {
            try
            {
                // These are two separate checks. On any other platform neither branch runs and the
                // tap does nothing.
                if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        await ClosePopup();
                        using (var imgCropper = new ImageCropper())
                        {
                            await imgCropper.ShowCamera(this);
                            imgCropper.Success = (imageFile) =>
                            {
                                ModCommon.TraceLog("SetPlayerAvatarPopup- From OnCameraIcon ");
                                UploadPlayerAvatar(imageFile);
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Tagged [INNER] so that failures in the iOS cropper can be told apart in
                        // the log from those caught by the outer handler.
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon[INNER] " + ex.Message + ex.StackTrace);
                    }
                }
                // Android handling is passed to a separate async void method that catches its own
                // errors. This handler does not await it.
                if (Device.RuntimePlatform == "Android")
                {
                    OpenCameraAndroid();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon " + ex.Message + ex.StackTrace);
            }
        }

        private async void OnGallaryIcon(object sender, EventArgs args)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        await ClosePopup();
                        using (var imgCropper = new ImageCropper())
                        {
                            await imgCropper.ShowGallary(this);
                            imgCropper.Success = (imageFile) =>
                            {
                                ModCommon.TraceLog("SetPlayerAvatarPopup- From OnGallaryIcon ");
                                UploadPlayerAvatar(imageFile);
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon[INNER] " + ex.Message + ex.StackTrace);
                    }
                }
                if (Device.RuntimePlatform == "Android")
                {
                    OpenGalleryAndroid();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// The success callback is set in the initializer before the camera is shown. The popup is
        /// removed only after ShowCamera returns.
        /// </summary>
        private async void OpenCameraAndroid()
        {
            try
            {
                var imgCropper = new ImageCropper()
                {
                    Success = (imageFile) =>
                    {
                        ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenCameraAndroid ");
                        UploadPlayerAvatar(imageFile);
                    }
                };
                await imgCropper.ShowCamera(this);
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenCameraAndroid " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Follows the same order as OpenCameraAndroid, but opens the gallery instead of the
        /// camera.
        /// </summary>
        private async void OpenGalleryAndroid()
        {
            try
            {
                var imgCropper = new ImageCropper()
                {
                    Success = (imageFile) =>
                    {
                        ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenGalleryAndroid ");
                        UploadPlayerAvatar(imageFile);
                    }
                };
                await imgCropper.ShowGallary(this);
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenGalleryAndroid " + ex.Message + ex.StackTrace);
            }
        }

        public void UploadPlayerAvatar(string FileImage)
        {
            try
            {
                // BeginInvokeOnMainThread returns at once. The outer catch therefore sees only
                // errors in scheduling the work, while errors in reading the file or uploading
                // reach the inner catch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // ImageArray must be filled before UploadProfileImage is called, because
                        // that call takes no arguments and uploads from the view model.
                        vm.ImageArray = File.ReadAllBytes(FileImage);
                        await vm.UploadProfileImage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar[INNER] " + ex.Message + ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar " + ex.Message + ex.StackTrace);
            }
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        async void Handle_DefaultAvatarItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var item = e.Item;
                // Key is read through dynamic, so any item type with a Key member works. An item
                // without one throws at runtime, and the catch below handles it.
                vm.AvatarName = Convert.ToString((item as dynamic).Key);
                // The popup closes only after the save finishes. If the save throws, the popup
                // stays open.
                await vm.SavePlayerAvatar();
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-Handle_DefaultAvatarItemTapped " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Errors from the removal are logged and not thrown, so callers that await this method are
        /// not interrupted.
        /// </summary>
        public async Task ClosePopup()
        {
            try
            {
                // Removes this popup only, and only while it is on the stack, so a second close
                // (a double tap) leaves the popups beneath it open.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-ClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // IsPageOpen is reset here, whatever path removed the page.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returns false, which reports the back press as not handled by this page.
            return false;
        }
    }
}
