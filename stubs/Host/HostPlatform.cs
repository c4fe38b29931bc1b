// Stand-in for the Android head's start of Xamarin.Forms (what Forms.Init does on a device):
// platform services, a phone idiom and screen, the system resources, and the platform's part
// in pages (platform-enabled) and in focus. Tests call Init, then run their code on the main
// thread through Run or RunAsync.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public static class HostPlatform
    {
        static readonly object gate = new object();
        static VisualElement focused;

        public static MainThread MainThread { get; private set; }

        /// <summary>Addresses the app asked the device to open (Device.OpenUri).</summary>
        public static event Action<Uri> UriOpened;

        /// <summary>Raised when the app asks to quit.</summary>
        public static event Action QuitRequested;

        /// <summary>Starts the platform once; later calls do nothing.</summary>
        public static void Init()
        {
            lock (gate)
            {
                if (MainThread != null)
                    return;
                MainThread = new MainThread();
                Device.PlatformServices = new HostPlatformServices(MainThread);
                Device.SetIdiom(TargetIdiom.Phone);
                Device.Info = new PhoneInfo();
                DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
            }
        }

        /// <summary>Runs an action on the main thread and waits for it.</summary>
        public static void Run(Action action)
        {
            Init();
            MainThread.Send(_ => action(), null);
        }

        /// <summary>Runs an asynchronous action on the main thread; completes when it does.</summary>
        public static Task RunAsync(Func<Task> action)
        {
            Init();
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            MainThread.Post(async _ =>
            {
                try
                {
                    await action();
                    done.SetResult(true);
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            return done.Task;
        }

        /// <summary>Marks a page as shown by the platform (DisplayAlert and DisplayActionSheet need it).</summary>
        public static void EnablePage(Page page) => ((IVisualElementController)page).IsPlatformEnabled = true;

        /// <summary>Marks every page of the application platform-enabled as it appears.</summary>
        public static void Attach(Application application) => application.PageAppearing += (sender, page) => EnablePage(page);

        /// <summary>Gives a view the input focus, as a tap on it does, and takes it from the last one.</summary>
        public static void Focus(VisualElement element)
        {
            if (focused == element)
                return;
            if (focused != null)
                ((IElementController)focused).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            focused = element;
            ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        internal static void OnOpenUri(Uri uri) => UriOpened?.Invoke(uri);

        internal static void OnQuit() => QuitRequested?.Invoke();

        /// <summary>A phone screen of 1080 x 2340 pixels at 2.75 pixels a unit.</summary>
        sealed class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 2340);

            public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2340 / ScalingFactor);

            public override double ScalingFactor => 2.75;
        }
    }
}
