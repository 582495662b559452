// Stand-in for the Android phone (not a product): Xamarin.Forms' platform services with no
// screen. The main thread is one dispatcher thread; timers are real timers.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    /// <summary>The phone's main thread: runs posted work in order, with its own SynchronizationContext.</summary>
    public sealed class Dispatcher : SynchronizationContext
    {
        readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        public readonly Thread Thread;

        public Dispatcher()
        {
            Thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var work in Queue.GetConsumingEnumerable())
                {
                    try { work(); }
                    catch (Exception ex) { Console.WriteLine("[host] error on main thread: " + ex); }
                }
            }) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public override void Post(SendOrPostCallback d, object state) => Queue.Add(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        /// <summary>Runs the work on the main thread and waits for it.</summary>
        public T Invoke<T>(Func<T> work)
        {
            if (Thread.CurrentThread == Thread)
                return work();
            var done = new TaskCompletionSource<T>();
            Queue.Add(() =>
            {
                try { done.SetResult(work()); }
                catch (Exception ex) { done.SetException(ex); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action work) => Invoke(() => { work(); return true; });
    }

    class HostPlatformServices : IPlatformServices
    {
        readonly Dispatcher Main;
        public HostPlatformServices(Dispatcher main) { Main = main; }

        public bool IsInvokeRequired => Thread.CurrentThread != Main.Thread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is fixed to Dark in this stub, unlike Xamarin.Forms on Android, which follows
        /// the phone's night-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Dark;
        public void BeginInvokeOnMainThread(Action action) => Main.Post(_ => action(), null);
        public Ticker CreateTicker() => new HostTicker(Main);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
        }
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 14;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }
        public Color GetNamedColor(string name) => Color.Default;
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
                return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
        }
        /// <summary>
        /// Isolated storage always throws here, unlike Android, which gives the app's own store.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on the stand-in phone");
        /// <summary>
        /// The URI is only printed here; on Android it would start an activity to open it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Phone.Current.Print("[open] " + uri);
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Main.Post(__ =>
            {
                if (!callback())
                    timer.Dispose();
                else
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }
        /// <summary>
        /// Quitting only writes a line here; on Android the activity is finished.
        /// </summary>
        public void QuitApplication() => Console.WriteLine("[host] quit");
        /// <summary>
        /// Every view measures as 0x0 here, unlike Android, which measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    class HostTicker : Ticker
    {
        readonly Dispatcher Main;
        Timer Timer;
        public HostTicker(Dispatcher main) { Main = main; }
        protected override void EnableTimer() => Timer = new Timer(_ => Main.Post(__ => SendSignals(), null), null, 16, 16);
        protected override void DisableTimer() { Timer?.Dispose(); Timer = null; }
    }

    class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(Phone.WidthPixels, Phone.HeightPixels);
        public override Size ScaledScreenSize => new Size(Phone.WidthPixels / Phone.Density, Phone.HeightPixels / Phone.Density);
        public override double ScalingFactor => Phone.Density;
    }

    class HostSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// The system resources are an empty dictionary here, unlike Android, which supplies its
        /// built-in styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
