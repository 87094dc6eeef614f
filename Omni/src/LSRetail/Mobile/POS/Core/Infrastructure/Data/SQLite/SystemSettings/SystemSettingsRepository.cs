/*
 * Reads a replicated system setting by id, giving empty text when the setting is missing or its
 * value is null.
 */
using Infrastructure.Replication;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using LSRetail.Omni.Domain.Services.Pos.SystemSettings;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.SystemSettings
{
    public class SystemSettingsRepository : ISystemSettingsRepository
    {
        public string GetValue(string id) => MasterData.Get<ReplSystemSetting>(Kinds.SystemSetting, id)?.Value ?? string.Empty;
    }
}
