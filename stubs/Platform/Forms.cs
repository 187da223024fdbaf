// Stand-in for the phone platform (what Xamarin.Forms.Platform.Android does for the app): the
// platform services that Xamarin.Forms needs, the application's properties kept in a file, the
// start of the app, Appearing and Disappearing around modal pages, and alerts, action sheets and
// opened addresses, which are printed and kept so that a test can read or answer them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Stand
{
    public static class Forms
    {
        static readonly object subscriber = new object();

        /// <summary>The messages of the alerts shown, in order.</summary>
        public static readonly List<string> Alerts = new List<string>();

        /// <summary>The addresses opened with Device.OpenUri, in order.</summary>
        public static readonly List<Uri> OpenedUris = new List<Uri>();

        /// <summary>The choices that the next action sheets are answered with; none left answers cancel.</summary>
        public static readonly Queue<string> ActionSheetChoices = new Queue<string>();

        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertiesFile>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            // Each alert is printed, recorded and answered at once with false, as if cancelled,
            // where a phone shows a dialog and waits for the user.
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) =>
            {
                Console.WriteLine("alert: " + args.Title + ": " + args.Message);
                Alerts.Add(args.Message);
                args.SetResult(false);
            });
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) =>
            {
                // Answers from the queued choices, else with the cancel text, where a phone waits
                // for the user to pick.
                string choice = ActionSheetChoices.Count > 0 ? ActionSheetChoices.Dequeue() : args.Cancel;
                Console.WriteLine("action sheet: " + args.Title + ": " + choice);
                args.SetResult(choice);
            });
        }

        /// <summary>What a phone does when the app starts.</summary>
        public static void LoadApplication(Application app)
        {
            Application.Current = app;
            app.DescendantAdded += (sender, e) =>
            {
                if (e.Element is Page page)
                {
                    page.IsPlatformEnabled = true;
                }
            };
            app.ModalPushed += (sender, e) =>
            {
                IReadOnlyList<Page> stack = app.MainPage.Navigation.ModalStack;
                (stack.Count > 1 ? stack[stack.Count - 2] : app.MainPage).SendDisappearing();
                Show(e.Modal);
            };
            app.ModalPopped += (sender, e) =>
            {
                e.Modal.SendDisappearing();
                Show(ShownPage(app));
            };
            app.SendStart();
            Show(app.MainPage);
        }

        /// <summary>The page on top: the last modal page, else the main page.</summary>
        public static Page ShownPage(Application app)
        {
            IReadOnlyList<Page> stack = app.MainPage.Navigation.ModalStack;
            return stack.Count > 0 ? stack[stack.Count - 1] : app.MainPage;
        }

        static void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            foreach (Page pushed in page.Navigation.NavigationStack)
            {
                pushed.IsPlatformEnabled = true;
            }
            page.SendAppearing();
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            /// <summary>
            /// Always light and Android here, whatever the machine's settings.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Runs the action at once on the calling thread, where Android posts it to the main
            /// thread's queue.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 20;
                    default: return 14;
                }
            }

            /// <summary>
            /// Every name gives Color.Default here, not a platform colour.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;

            public void OpenUriAction(Uri uri)
            {
                Console.WriteLine("open: " + uri);
                OpenedUris.Add(uri);
            }

            /// <summary>
            /// Every view measures zero by zero, where the platform renderers measure the native
            /// control.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

            /// <summary>
            /// Tickers, timers, hashes, downloads, isolated storage and quitting all throw here, so
            /// animations and Device.StartTimer fail where a phone would run them.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();

            public string GetHash(string input) => throw new NotSupportedException();

            public string GetMD5Hash(string input) => throw new NotSupportedException();

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

            public void QuitApplication() => throw new NotSupportedException();
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>Keeps Application.Properties in a file of the user's application data, as a phone keeps them.</summary>
        class PropertiesFile : IDeserializer
        {
            static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "talviLor.properties.xml");

            static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                if (!File.Exists(FilePath))
                {
                    return Task.FromResult<IDictionary<string, object>>(null);
                }
                using (FileStream stream = File.OpenRead(FilePath))
                {
                    return Task.FromResult((IDictionary<string, object>)serializer.ReadObject(stream));
                }
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                using (FileStream stream = File.Create(FilePath))
                {
                    serializer.WriteObject(stream, new Dictionary<string, object>(properties));
                }
                return Task.CompletedTask;
            }
        }
    }
}
