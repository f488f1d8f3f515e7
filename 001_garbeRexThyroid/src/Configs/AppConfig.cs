using System;

namespace garbeRex.Thyroid.Configs
{
    public class AppConfig
    {
        public const string APP_KEY = "<APP_KEY>";
        /// <summary>
        /// Constants are compiled into every assembly that reads them, so changing APP_VERSION
        /// needs those assemblies rebuilt.
        /// </summary>
        public const string APP_VERSION = "1.3";
        public const string SYNCFUSION_KEY = "<SYNCFUSION_LICENSE_KEY>";
        // GARBEREX_API_URL points the app at another back end, such as one on this machine.
        public static string API_URL => Environment.GetEnvironmentVariable("GARBEREX_API_URL") ?? "https://api3.medapp.example/";
        public const string MICROSOFT_APPCENTER_ANDROID_KEY = "<APPCENTER_ANDROID_KEY>";
        public const string MICROSOFT_APPCENTER_IOS_KEY = "<APPCENTER_IOS_KEY>";
        public const string MELNETIX_SUPPORT_PHONE_NUMBER = "+40100000000";
    }
}
