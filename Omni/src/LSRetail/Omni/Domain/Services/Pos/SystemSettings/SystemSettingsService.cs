namespace LSRetail.Omni.Domain.Services.Pos.SystemSettings
{
    public interface ISystemSettingsRepository
    {
        /// <summary>The value of a replicated system setting; empty if it is not set.</summary>
        string GetValue(string id);
    }

    public class SystemSettingsService
    {
        private readonly ISystemSettingsRepository repository;

        public SystemSettingsService(ISystemSettingsRepository repository)
        {
            this.repository = repository;
        }

        public string GetSystemSettingValueById(string id) => repository.GetValue(id);
    }
}
