using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace LSRetail.Omni.Infrastructure.Data.Omniservice.Utils
{
    /// <summary>The web-service client's setup: device, kind of app, server URL, timeout and language.</summary>
    public class Utils
    {
        public enum AppType { POS, MPOS }

        private const int DefaultTimeoutSeconds = 20;

        public static string DeviceId { get; private set; }
        public static AppType ApplicationType { get; private set; }
        public static string Url { get; private set; }
        public static int Timeout { get; private set; } = DefaultTimeoutSeconds;
        public static string Language { get; private set; } = "en";

        public static void InitWebService(string deviceId, AppType appType, string url, int timeout = 0, string language = "en")
        {
            DeviceId = deviceId;
            ApplicationType = appType;
            Url = url;
            Timeout = timeout > 0 ? timeout : DefaultTimeoutSeconds;
            Language = language;
        }

        /// <summary>Asks the server for its ping answer; throws when it cannot be reached.</summary>
        public string PingServer() => WebService.Call<string>("Ping", new { });
    }
}
