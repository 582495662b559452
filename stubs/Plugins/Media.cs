// Stand-in for the Xam.Plugin.Media package (not served here): camera and photo gallery access. This
// stand-in phone has no camera; its gallery holds one small picture, which a pick gives.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool? AllowCropping { get; set; }
        public bool SaveToAlbum { get; set; }
        public bool SaveMetaData { get; set; } = true;
    }

    /// <summary>A photo taken or picked: its path and a way to open it.</summary>
    public class MediaFile : IDisposable
    {
        readonly Func<Stream> _streamGetter;

        public MediaFile(string path, Func<Stream> streamGetter)
        {
            Path = path;
            _streamGetter = streamGetter;
        }

        public string Path { get; }

        public Stream GetStream() => _streamGetter();

        /// <summary>The photo turned upright; the stand-in's files are stored upright already.</summary>
        public Stream GetStreamWithImageRotatedForExternalStorage() => _streamGetter();

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync();
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly Lazy<IMedia> _current = new Lazy<IMedia>(() => new NoCameraMedia());

        public static IMedia Current => _current.Value;
    }

    class NoCameraMedia : IMedia
    {
        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => false;

        public bool IsTakePhotoSupported => false;

        public bool IsPickPhotoSupported => true;

        /// <summary>No camera: the same as a user who backed out.</summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult<MediaFile>(null);

        /// <summary>The gallery's one picture: a 1x1 PNG.</summary>
        public Task<MediaFile> PickPhotoAsync()
        {
            byte[] picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
            string path = Path.Combine(Path.GetTempPath(), "gallery_picture.png");
            File.WriteAllBytes(path, picture);
            return Task.FromResult(new MediaFile(path, () => new MemoryStream(picture)));
        }
    }
}
