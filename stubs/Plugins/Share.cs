// Stand-in for the Plugin.Share package (not served here): the share sheet. This stand-in phone writes what
// would be shared to the console.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        static readonly Lazy<IShare> _current = new Lazy<IShare>(() => new ConsoleShare());

        public static bool IsSupported => true;

        public static IShare Current => _current.Value;
    }

    class ConsoleShare : IShare
    {
        public Task<bool> Share(ShareMessage message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            Console.WriteLine("[share] " + message.Title + " " + message.Text + " " + message.Url);
            return Task.FromResult(true);
        }
    }
}
