/*
 * Contract to record one exception, returning nothing to the caller.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;

namespace garbeRex.Thyroid.Services
{
    public interface ILoggingService
    {
        void LogException(Exception ex);
    }
}
