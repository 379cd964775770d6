/*
 * Drives App through Phone and checks what it prints. xUnit builds a new class instance per test,
 * so each test gets its own started Phone, with the console already redirected into screen. Type
 * notes where the captured text ends, types its lines, and keeps only new lines that begin with
 * one of the given topics plus a colon and space, so start-up output never reaches a test's
 * expectation.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PhoneHost;
using solleno.Forms;
using Xamarin.Forms;
using Xunit;

namespace solleno.Tests
{
    // Each test starts App on the phone stand-in and reads what the phone shows.
    public class PhoneTests
    {
        private const string Start = "https://www.shop-site.example/";
        private const string Product = "https://www.shop-site.example/urun/1";
        private static readonly string[] Links = { "dialer", "launcher", "cancelled", "loaded" };
        private readonly StringWriter screen = new StringWriter();
        /// <summary>
        /// Starts when the fields initialize and stops once Start returns, so it spans the splash
        /// page up to FrmSite showing.
        /// </summary>
        private readonly Stopwatch splash = Stopwatch.StartNew();
        private readonly Phone phone;

        public PhoneTests()
        {
            // Redirected before Start so the push calls and the first page lines are captured.
            Console.SetOut(screen);
            phone = Phone.Start();
            splash.Stop();
        }

        private string[] Lines(string text) => text.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

        // What the typed lines show of the things named in about.
        private string[] Type(string[] about, params string[] lines)
        {
            int from = screen.GetStringBuilder().Length;
            foreach (string line in lines)
                phone.Type(line);
            return Lines(screen.ToString().Substring(from)).Where(l => about.Any(a => l.StartsWith(a + ": "))).ToArray();
        }

        [Fact]
        public void StartShowsSplashAndAsksForPush()
        {
            Assert.Equal(new[] { "push: initialize YOUR_ONESIGNAL_APP_ID", "push: permission prompt", "page: FrmBaslangic" },
                Lines(screen.ToString()).Take(3));
        }

        [Fact]
        public void SplashGivesWayToSiteAfterTwoSeconds()
        {
            Assert.IsType<FrmSite>(phone.App.MainPage);
            // The bound sits a little under two seconds.
            Assert.True(splash.Elapsed > TimeSpan.FromSeconds(1.9), splash.Elapsed.ToString());
            Assert.Equal(new[] { "page: FrmBaslangic", "page: FrmSite", "loaded: " + Start },
                Lines(screen.ToString()).Where(l => l.StartsWith("page: ") || l.StartsWith("loaded: ")));
        }

        [Fact]
        public void LinksDialOpenOutsideDropOrLoad()
        {
            // A tel link dials and is then cancelled, an outside address goes to the launcher and
            // is then cancelled, a javascript link is only cancelled, and the site's own page
            // loads.
            Assert.Equal(new[]
            {
                "dialer: 5551234", "cancelled: tel:5551234",
                "launcher: https://www.instagram.com/shop", "cancelled: https://www.instagram.com/shop",
                "cancelled: javascript:void(0)",
                "loaded: " + Product,
            }, Type(Links, "tel:5551234", "https://www.instagram.com/shop", "javascript:void(0)", Product));
            // The bar shows on a page other than Start and hides again once Start loads.
            Assert.True(NavigationPage.GetHasNavigationBar(phone.App.MainPage));
            Type(Links, Start);
            Assert.False(NavigationPage.GetHasNavigationBar(phone.App.MainPage));
        }

        [Fact]
        public void EmptyTelPlacesNoCallAndBlankStillLoads()
        {
            // An empty number prints no dialer line, yet the navigation is still cancelled;
            // about:blank is not cancelled.
            Assert.Equal(new[] { "cancelled: tel:", "loaded: about:blank", "loaded: " + Product },
                Type(Links, "tel:", "about:blank", Product));
        }

        [Fact]
        public void EachLoadRunsBothScripts()
        {
            Assert.Equal(new[]
            {
                "loaded: " + Product,
                "script: $('a[target=\"_blank\"]').removeAttr('target');",
                "script: Array.from(document.querySelectorAll('a[target=\"_blank\"]')).forEach(link => link.removeAttribute('target'));",
            }, Type(new[] { "loaded", "script" }, Product));
        }

        [Fact]
        public void ButtonsAndBackKeyWalkHistoryUntilAppCloses()
        {
            // History goes from [Start] to [Start, Product]; geri steps to index 0, ileri to 1,
            // and the back key returns to 0.
            Assert.Equal(new[] { "loaded: " + Product, "loaded: " + Start, "loaded: " + Product, "loaded: " + Start },
                Type(Links, Product, "geri", "ileri", "back"));
            // At index 0 the back key is not handled, so Type prints app closed and returns false.
            Assert.False(phone.Type("back"));
            Assert.EndsWith("app closed" + Environment.NewLine, screen.ToString());
        }

        [Fact]
        public void IndicatorShowsWhileLoadingAboveTheWebView()
        {
            // A cancelled tel link still shows and hides the indicator before the cancel is
            // printed.
            Assert.Equal(new[]
            {
                "indicator: shown", "loaded: " + Product, "indicator: hidden",
                "indicator: shown", "indicator: hidden", "cancelled: tel:5551234",
            }, Type(new[] { "indicator", "loaded", "cancelled" }, Product, "tel:5551234"));
            var layout = ((IElementController)phone.App.MainPage).Descendants().OfType<AbsoluteLayout>().Single();
            // Later children draw on top, so being last puts the indicator above the web view.
            Assert.IsType<ActivityIndicator>(layout.Children.Last());
        }
    }
}
