// PhoneHost: a stand-in for the phone, which this machine does not have. It does what the Android
// start and Android's renderers do: it gives Xamarin.Forms its platform, starts App, sends
// Appearing to each page that becomes MainPage, and stands in for the renderers of the web view
// (history, Navigating and Navigated, scripts), the loading indicator and the buttons. It fetches
// nothing from the network. Input is typed lines, taken once FrmSite shows: an address taps a link
// to it, geri and ileri tap the two buttons, back presses the hardware back key. It prints what
// the phone shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using solleno;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public class Phone : IWebViewDelegate
    {
        private readonly ManualResetEventSlim siteShown = new ManualResetEventSlim();
        private readonly List<string> history = new List<string>();
        private int current = -1;
        private WebView web;

        public App App { get; private set; }

        public static void Main()
        {
            Phone phone = Start();
            string line;
            while ((line = Console.ReadLine()) != null && phone.Type(line.Trim()))
            {
            }
        }

        /// <summary>Starts App as Android does and returns once FrmSite shows.</summary>
        public static Phone Start()
        {
            var platform = new AndroidPlatform();
            Device.PlatformServices = platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);

            var phone = new Phone { App = new App() };
            phone.App.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    phone.Show(phone.App.MainPage);
            };
            phone.Show(phone.App.MainPage);
            phone.siteShown.Wait();
            return phone;
        }

        /// <summary>Takes one typed line; false once the app has closed.</summary>
        public bool Type(string line)
        {
            switch (line)
            {
                case "":
                    break;
                case "geri":
                case "ileri":
                    var buttons = ((IElementController)App.MainPage).Descendants().OfType<ImageButton>();
                    ((IButtonController)buttons.First(b => ((FileImageSource)b.Source).File == line)).SendClicked();
                    break;
                case "back":
                    if (!App.MainPage.SendBackButtonPressed())
                    {
                        Console.WriteLine("app closed");
                        return false;
                    }
                    break;
                default:
                    LoadUrl(line);
                    break;
            }
            return true;
        }

        private void Show(Page page)
        {
            Console.WriteLine("page: " + page.GetType().Name);
            ((IPageController)page).SendAppearing();

            var views = ((IElementController)page).Descendants().ToList();
            foreach (ActivityIndicator activity in views.OfType<ActivityIndicator>())
            {
                activity.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(VisualElement.IsVisible))
                        Console.WriteLine("indicator: " + (activity.IsVisible ? "shown" : "hidden"));
                };
            }

            web = views.OfType<WebView>().FirstOrDefault();
            if (web == null)
                return;
            var controller = (IWebViewController)web;
            controller.GoBackRequested += (sender, e) =>
            {
                if (current > 0)
                    Load(history[current - 1], WebNavigationEvent.Back, current - 1);
            };
            controller.GoForwardRequested += (sender, e) =>
            {
                if (current < history.Count - 1)
                    Load(history[current + 1], WebNavigationEvent.Forward, current + 1);
            };
            controller.EvaluateJavaScriptRequested += script =>
            {
                Console.WriteLine("script: " + script);
                return Task.FromResult<string>(null);
            };
            web.Source.Load(this);
            siteShown.Set();
        }

        // Raises Navigating, loads what is not cancelled into history[index], then raises Navigated.
        private void Load(string url, WebNavigationEvent navigation, int index)
        {
            var controller = (IWebViewController)web;
            var source = new UrlWebViewSource { Url = url };
            var navigating = new WebNavigatingEventArgs(navigation, source, url);
            controller.SendNavigating(navigating);
            if (navigating.Cancel)
            {
                Console.WriteLine("cancelled: " + url);
                return;
            }

            if (navigation == WebNavigationEvent.NewPage)
            {
                history.RemoveRange(index, history.Count - index);
                history.Add(url);
            }
            current = index;
            controller.CanGoBack = current > 0;
            controller.CanGoForward = current < history.Count - 1;
            Console.WriteLine("loaded: " + url);
            controller.SendNavigated(new WebNavigatedEventArgs(navigation, source, url, WebNavigationResult.Success));
        }

        public void LoadUrl(string url)
        {
            Load(url, WebNavigationEvent.NewPage, current + 1);
        }

        public void LoadHtml(string html, string baseUrl)
        {
            throw new NotSupportedException();
        }
    }

    // Xamarin.Forms' platform here: Android, whose main thread is the caller's; the rest is not used.
    internal class AndroidPlatform : IPlatformServices, ISystemResourcesProvider
    {
        public string RuntimePlatform => Device.Android;
        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public void BeginInvokeOnMainThread(Action action) => action();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }
}
