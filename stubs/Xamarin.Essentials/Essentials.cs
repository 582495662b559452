// Stand-in for the Xamarin.Essentials package (not a product): the phone's device services that the app
// calls (location, network state, share sheet, app settings, camera and gallery). The package's netstandard build throws for
// each of them off a phone; here the phone that hosts the app answers them, handed over with
// Platform.Init as MainActivity hands over its activity.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The phone's side of the device services.</summary>
    public interface IDevice
    {
        /// <summary>The location the phone holds, or null while its location service is off.</summary>
        Location Location { get; }
        NetworkAccess NetworkAccess { get; }
        void Share(ShareTextRequest request);
        void ShowSettingsUI();
        /// <summary>A photo taken with the camera, or null when the user backs out.</summary>
        FileResult CapturePhoto();
        /// <summary>A photo picked from the gallery, or null when the user backs out.</summary>
        FileResult PickPhoto();
    }

    public static class Platform
    {
        internal static IDevice Device;

        public static void Init(IDevice device) => Device = device;
    }

    public enum GeolocationAccuracy { Best }

    /// <summary>A location request: the phone answers each one at once with the location it holds.</summary>
    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Platform.Device.Location);
    }

    public enum NetworkAccess { None, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => Platform.Device.NetworkAccess;
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Uri { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Platform.Device.Share(request);
            return Task.CompletedTask;
        }
    }

    public static class AppInfo
    {
        public static void ShowSettingsUI() => Platform.Device.ShowSettingsUI();
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync() => Task.FromResult(Platform.Device.CapturePhoto());

        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(Platform.Device.PickPhoto());
    }
}
