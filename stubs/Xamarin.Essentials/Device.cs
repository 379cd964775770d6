// Stand-in for the device's part of Xamarin.Essentials, whose netstandard2.0 build only throws.
// PhoneHost uses it in place of the package's build; it holds only the members that FrmSite calls
// and prints what the dialer and the launcher were given.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            // No call starts without a number.
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            Console.WriteLine("dialer: " + number);
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine("launcher: " + uri);
            return Task.CompletedTask;
        }
    }
}
