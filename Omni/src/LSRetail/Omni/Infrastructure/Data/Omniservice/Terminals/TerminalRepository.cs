using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace LSRetail.Omni.Infrastructure.Data.Omniservice.Terminals
{
    public class TerminalRepository
    {
        public enum AppType { POS, MPOS }

        /// <summary>Registers this device (its unique id) as running the terminal.</summary>
        public void Registration(string terminalId, string uniqueDeviceId, AppType appType)
        {
            WebService.Call<object>("TerminalRegistration", new { terminalId, uniqueDeviceId, appType = appType.ToString() });
        }
    }
}
