// Stand-in for the OneSignal push SDK, which is not served here and whose push server can't be
// had. It holds only the members that App calls and prints what it was given.
using System;

namespace OneSignalSDK.Xamarin
{
    public class OneSignal
    {
        public static OneSignal Default { get; } = new OneSignal();

        public void Initialize(string appId)
        {
            Console.WriteLine("push: initialize " + appId);
        }

        public void PromptForPushNotificationsWithUserResponse()
        {
            Console.WriteLine("push: permission prompt");
        }
    }
}
