namespace CallaLio.Models
{
    /// <summary>
    /// The phone's file downloader; the app only fetches it (UpdateAppVersion).
    /// </summary>
    public interface IDownloader
    {
    }
}
