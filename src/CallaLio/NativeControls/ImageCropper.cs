/*
 * Gets a photo for the caller in one of two ways. It can hand itself to the platform's
 * IImageCropperService, or it can run MediaPicker's capture or pick directly. Both MediaPicker
 * paths report the chosen file's full path through Success.
 */
using System;
using System.Threading.Tasks;
using CallaLio.UtilityClasses;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>
    /// Takes or picks a photo with the phone's MediaPicker and hands its file path to Success.
    /// </summary>
    public class ImageCropper : IDisposable
    {
        public int AspectRatioX { get; set; }
        public int AspectRatioY { get; set; }
        /// <summary>
        /// Called only when a file came back; a cancelled capture or pick gives null and leaves it
        /// uncalled.
        /// </summary>
        public Action<string> Success { get; set; }

        public void Show(Page page)
        {
            // Does nothing when no IImageCropperService is registered for the platform.
            DependencyService.Get<IImageCropperService>()?.Show(this, page);
        }

        public Task ShowCamera(Page page) => Show(() => MediaPicker.CapturePhotoAsync());

        public Task ShowGallary(Page page) => Show(() => MediaPicker.PickPhotoAsync());

        /// <summary>
        /// Catches every exception and only logs it, so callers that await ShowCamera or
        /// ShowGallary never see a failure.
        /// </summary>
        async Task Show(Func<Task<FileResult>> pick)
        {
            try
            {
                var file = await pick();
                if (file != null)
                    Success?.Invoke(file.FullPath);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ImageCropper-Show " + ex.Message);
            }
        }

        public void Dispose()
        {
        }
    }
}
