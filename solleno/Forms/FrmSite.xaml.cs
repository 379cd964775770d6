using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace solleno.Forms
{
    /// <summary>
    /// Ana web sayfasını gösterir. Geri/ileri butonlarıyla gezinmeyi sağlar,
    /// telefon, sosyal medya gibi linkleri açar.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmSite : ContentPage
    {
        // O anki web adresini tutar
        private string Url;

        // Yüklenme animasyonu
        private ActivityIndicator activity = new ActivityIndicator();

        // Web sayfasını gösteren kutu
        private WebView browser = new WebView();

        /// <summary>
        /// Sayfayı hazırlar ve web görünümünü ekler.
        /// </summary>
        public FrmSite()
        {
            InitializeComponent();

            // Görsel düzen kutusu
            AbsoluteLayout absolute = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            // Yüklenme ikonunu ayarla (ama gösterme)
            ActivityGoster(false);
            activity.BackgroundColor = Color.White;
            activity.Color = Color.GreenYellow;
            // PositionProportional makes 0.5, 0.5 centre the indicator, while the 100 by 100 size
            // stays in absolute units.
            AbsoluteLayout.SetLayoutBounds(activity, new Rectangle(0.5, 0.5, 100, 100));
            AbsoluteLayout.SetLayoutFlags(activity, AbsoluteLayoutFlags.PositionProportional);

            // Web sayfasının adresini al
            Url = GetUrl();

            // Web sayfasını göster
            browser.Source = Url;

            // iOS'ta üst boşluk bırak
            if (Device.RuntimePlatform == "iOS")
            {
                browser.Margin = new Thickness(0, 20, 0, 0);
            }

            AbsoluteLayout.SetLayoutBounds(browser, new Rectangle(0, 0, 1, 1));
            // Only size is proportional, so 1 by 1 fills the layout while the 0, 0 position is
            // absolute.
            AbsoluteLayout.SetLayoutFlags(browser, AbsoluteLayoutFlags.SizeProportional);
            absolute.Children.Add(browser);
            // The indicator is added after the web view so it lies above it.
            absolute.Children.Add(activity);

            // Web sayfasında gezinme olaylarını dinle
            browser.Navigating += OnNavigating;
            // After each load, target="_blank" is stripped so those links open in this web view.
            browser.Navigated += Browser_Navigated;

            // Icerik is the area below the back and forward buttons.
            Icerik.Children.Add(absolute);
        }

        // Loading açılınca çalışır
        private void ActivityGoster(bool durum)
        {
            activity.IsVisible = durum;
            activity.IsRunning = durum;
        }

        // Sayfa açıldıktan sonra çalışır
        private async void Browser_Navigated(object sender, WebNavigatedEventArgs e)
        {
            ActivityGoster(false);

            // Sayfadaki _blank target'larını kaldır
            await browser.EvaluateJavaScriptAsync("$('a[target=\"_blank\"]').removeAttr('target');");

            // JavaScript ile zorla kaldır
            await browser.EvaluateJavaScriptAsync("Array.from(document.querySelectorAll('a[target=\"_blank\"]')).forEach(link => link.removeAttribute('target'));");
        }

        /// <summary>
        /// Telefon numarasını aramak için çalışır.
        /// </summary>
        public void PlacePhoneCall(string number)
        {
            try
            {
                // Failures, such as an empty number or a device that cannot dial, are ignored and
                // no call starts.
                PhoneDialer.Open(number);
            }
            catch
            {
                // bir şey yapma
            }
        }

        /// <summary>
        /// Fiziksel geri tuşuna basılınca web sayfasında geri gider.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press; otherwise the default handling
            // runs.
            if (browser.CanGoBack)
            {
                browser.GoBack();
                return true;
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Web sayfasında gidilmek istenen link engellenip harici olarak veya telefon olarak açılabilir.
        /// </summary>
        private void OnNavigating(object sender, WebNavigatingEventArgs args)
        {
            string url = args.Url;
            ActivityGoster(true);

            // about:blank only hides the indicator; it is not cancelled and still goes through the
            // checks below.
            if (url.Contains("about") && url.Contains("blank"))
            {
                ActivityGoster(false);
            }

            // The checks run in order, so a tel: link never reaches the launcher.
            if (url.StartsWith("tel:", StringComparison.OrdinalIgnoreCase))
            {
                // tel: linkleri için çalış
                string phone = url.Split(':')[1];
                // Only the text between the first and second colon is dialled, e.g. tel:5551234
                // gives 5551234.
                PlacePhoneCall(phone);
                ActivityGoster(false);
                args.Cancel = true;
            }
            else if (url.Contains("facebook") || url.Contains("instagram") || url.Contains("linkedin") ||
                url.Contains("eticaret") || url.Contains("mailto"))
            {
                // sosyal medya veya mail linkleri açıl
                try
                {
                    // Android starts the other app at once and throws here when none can open the
                    // link; the link is then not cancelled and loads in the web view.
                    Launcher.OpenAsync(new Uri(args.Url));
                    // The match is a substring anywhere in the URL, so any address containing one of
                    // these words opens outside the app.
                    ActivityGoster(false);
                    args.Cancel = true;
                }
                catch
                {
                    // açacak uygulama yok, web sayfasında açılır
                }
            }
            else if (url.Contains("javascript"))
            {
                // Any URL containing javascript is dropped without loading.
                ActivityGoster(false);
                args.Cancel = true;
            }

            // The navigation bar shows only while the target differs from the start address.
            NavigationPage.SetHasNavigationBar(this, args.Url != Url);
        }

        // Web sayfa adresini döndür
        private string GetUrl()
        {
            // This address is the first page loaded and the reference for the navigation bar
            // check.
            return "https://www.shop-site.example/";
        }

        // İleri butonu
        private void Ileri(object sender, EventArgs e)
        {
            browser.GoForward();
        }

        // Geri butonu
        private void Geri(object sender, EventArgs e)
        {
            browser.GoBack();
        }
    }
}
