/*
 * Starts App Center with Analytics and Crashes when constructed, at verbose log level, and reports
 * handled exceptions as errors tagged with the stored username and the exception's source, message
 * and stack trace.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace garbeRex.Thyroid.Services
{
    public class AppCenterLoggingService : ILoggingService
    {
        private readonly IApplicationStore _applicationStore;

        public AppCenterLoggingService(IApplicationStore applicationStore)
        {
            _applicationStore = applicationStore;

            AppCenter.Start("ios=<IOS_APP_SECRET>;" +
                            "android=<ANDROID_APP_SECRET>",
                            typeof(Analytics), typeof(Crashes));
            AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Verbose;
        }

        public void LogException(Exception ex)
        {
            // The task is discarded, not awaited, so LogException returns at once and anything
            // thrown while building the report stays inside the task.
            var _ = Task.Run(() =>
            {
                // Null when no username has been stored yet; the dictionary accepts the null
                // value.
                var username = _applicationStore.GetUsername();

                var properties = new Dictionary<string, string>()
                {
                    { "User", username },
                    { "Source", ex.Source },
                    { "Message", ex.Message },
                    { "StackTrace", ex.StackTrace }
                };

                try
                {
                    // A failure here is swallowed, so reporting an error cannot start another
                    // error report.
                    Crashes.TrackError(ex, properties);
                }
                catch
                {
                    return;
                }
            });
        }
    }
}
