// Stand-in for Microsoft.AppCenter (with .Analytics and .Crashes): a no-op; nothing is sent anywhere.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static bool Configured { get; private set; }
        public static IList<Type> Services { get; } = new List<Type>();

        /// <summary>Notes the services the app asked for; there is no back end to start.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
            foreach (Type service in services) Services.Add(service);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes { }
}
