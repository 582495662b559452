// Stand-in for the Android phone (not a product): the device services that the app asks
// DependencyService for. Each prints what the phone would do.
using CallaLio.Models;
using Xamarin.Essentials;

namespace AndroidHost
{
    class HostToast : IToastMessage
    {
        public void Show(string message, bool isLong, bool isBottom) => Phone.Current.Print("[toast] " + message);
    }

    class HostOrientation : IOrientationService
    {
        public void Landscape() => Phone.Current.Print("[orientation] landscape");
        public void Portrait() => Phone.Current.Print("[orientation] portrait");
    }

    /// <summary>Ends the app: prints it; the shell then exits, a test only sees the line.</summary>
    class HostCloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            Phone.Current.Print("[app] closed");
            Phone.Current.AppClosed?.Invoke();
        }
    }

    /// <summary>The phone's location service: off until the app turns it on.</summary>
    class HostGps : IGPSPermission
    {
        public static bool LocationEnabled;
        /// <summary>Where the phone is.</summary>
        public static readonly Location Here = new Location(37.4220, -122.0840);
        public bool IsLocationEnabled() => LocationEnabled;
        public void EnableGPS()
        {
            LocationEnabled = true;
            Phone.Current.Print("[gps] location service on");
        }
    }

    /// <summary>The picture picker and cropper: gives a small image file.</summary>
    class HostImageCropper : CallaLio.NativeControls.IImageCropperService
    {
        public void Show(CallaLio.NativeControls.ImageCropper cropper, Xamarin.Forms.Page page)
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cropped_document.png");
            System.IO.File.WriteAllBytes(path, SmallImage);
            Phone.Current.Print("[cropper] " + path);
            cropper.Success?.Invoke(path);
        }

        /// <summary>A 1x1 PNG.</summary>
        public static readonly byte[] SmallImage = System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
    }

    /// <summary>The device services of Xamarin.Essentials, answered as the phone.</summary>
    class HostEssentials : IDevice
    {
        public Location Location => HostGps.LocationEnabled ? HostGps.Here : null;
        public NetworkAccess NetworkAccess => Phone.Current.Online ? NetworkAccess.Internet : NetworkAccess.None;
        public void Share(ShareTextRequest request) => Phone.Current.Print("[share] " + (request.Text ?? request.Uri));
        public void ShowSettingsUI() => Phone.Current.Print("[settings] app settings");
        public FileResult CapturePhoto() => Photo("[camera] ", "camera_photo.png");
        public FileResult PickPhoto() => Photo("[gallery] ", "gallery_photo.png");

        /// <summary>The camera and the gallery give a small image file.</summary>
        static FileResult Photo(string device, string name)
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), name);
            System.IO.File.WriteAllBytes(path, HostImageCropper.SmallImage);
            Phone.Current.Print(device + path);
            return new FileResult(path);
        }
    }
}
