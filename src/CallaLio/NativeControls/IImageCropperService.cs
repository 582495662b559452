using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>The phone's picker and cropper.</summary>
    public interface IImageCropperService
    {
        void Show(ImageCropper cropper, Page page);
    }
}
