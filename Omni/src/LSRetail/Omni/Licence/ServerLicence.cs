using System;
using LSRetail.Omni.Domain.DataModel.Base;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace LSRetail.Omni.Licence
{
    /// <summary>The licence of this device as the licence server holds it.</summary>
    public static class ServerLicence
    {
        public enum LicenceStatus { Valid, Inactive, Expired, NotLicensed }

        /// <summary>Asks the licence server about the device's unique id; no answer counts as not licensed.</summary>
        public static LicenceStatus IsValidLicense(string uniqueId)
        {
            try
            {
                string status = WebService.Call<string>("LicenceStatus", new { uniqueId });
                return Enum.TryParse(status, out LicenceStatus result) ? result : LicenceStatus.NotLicensed;
            }
            catch (LSOmniException)
            {
                return LicenceStatus.NotLicensed;
            }
        }
    }
}
