/*
 * Starts the app on Android: the base activity restores state, then Xamarin.Essentials and
 * Xamarin.Forms are initialized with this activity before App is loaded.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace solleno.Droid
{
    /// <summary>
    /// Android'de uygulamayı başlatır: Xamarin.Essentials ve Xamarin.Forms'u hazırlar, App'i yükler.
    /// </summary>
    [Activity(Label = "solleno", Theme = "@style/MainTheme", MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            // Forms must be ready before App is constructed, since App builds Forms pages.
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
