// Stand-in for the Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes
// packages, which are not served here: Start names the services, and each analytics event is
// written to standard output as one line once Analytics has been started.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static readonly HashSet<Type> StartedServices = new HashSet<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            foreach (var service in services)
                StartedServices.Add(service);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.StartedServices.Contains(typeof(Analytics)))
                return;
            var pairs = (properties ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value);
            Console.WriteLine("[analytics] " + name + " {" + string.Join(", ", pairs) + "}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
