// Stand-in for the App Center crash and analytics service: writes what it is sent to stderr.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public enum LogLevel { Verbose }

    public static class AppCenter
    {
        /// <summary>
        /// The value set is dropped in this stub, while App Center uses it to set how much its SDK
        /// logs.
        /// </summary>
        public static LogLevel LogLevel { set { } }

        public static void Start(string appSecret, params Type[] services)
        {
            Console.Error.WriteLine($"[appcenter] started with {string.Join(", ", services.Select(s => s.Name))}");
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var details = properties == null ? "" : string.Join("; ", properties.Select(p => $"{p.Key}={p.Value}"));
            Console.Error.WriteLine($"[appcenter] error {exception.GetType().Name}: {details}");
        }
    }
}
