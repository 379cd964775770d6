using solleno.Forms;
using OneSignalSDK.Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace solleno
{
    /// <summary>
    /// Uygulamayı başlatır, ana sayfayı ayarlar ve bildirim izni ister.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Uygulamanın başlangıç noktasıdır. Bileşenleri başlatır ve
        /// ilk ekranı atar.
        /// </summary>
        public App()
        {
            // The XAML part of the class must load before any page is created.
            InitializeComponent();

            // The splash page shows first and replaces itself with FrmSite once it appears.
            MainPage = new FrmBaslangic();

            // OneSignal bildirim servisi (uygulama ID'si)
            OneSignal.Default.Initialize("YOUR_ONESIGNAL_APP_ID");

            // Bildirim izni iste
            OneSignal.Default.PromptForPushNotificationsWithUserResponse();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
