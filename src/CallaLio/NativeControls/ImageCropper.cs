using System;
using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>Lets the user pick and crop a picture; Success gets the cropped file's path.</summary>
    public class ImageCropper
    {
        public int AspectRatioX { get; set; }
        public int AspectRatioY { get; set; }
        public Action<string> Success { get; set; }

        public void Show(Page page)
        {
            DependencyService.Get<IImageCropperService>()?.Show(this, page);
        }
    }
}
