using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace solleno.Forms
{
    /// <summary>
    /// Uygulamanın başlangıç ekranını oluşturur, 2 saniye sonra ana sayfaya geçirir.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmBaslangic : ContentPage
    {
        /// <summary>
        /// Başlangıç sayfasını hazırlar.
        /// </summary>
        public FrmBaslangic()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sayfa görünür olunca çalışır, 2 saniye bekleyip ana sayfayı açar.
        /// </summary>
        protected override async void OnAppearing()
        {
            // The base call comes first so the page finishes appearing before the wait starts.
            base.OnAppearing();
            await System.Threading.Tasks.Task.Delay(2000); // 2 saniye bekle
            // Replacing MainPage drops the splash page, so the back button cannot return to it.
            Application.Current.MainPage = new FrmSite();  // Ana sayfaya geç
        }
    }
}
