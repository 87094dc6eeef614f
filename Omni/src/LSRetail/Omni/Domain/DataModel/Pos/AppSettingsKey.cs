namespace LSRetail.Omni.Domain.DataModel.Pos
{
    /// <summary>Keys of the system settings replicated from the server.</summary>
    public enum AppSettingsKey { PrinterUsePrintTemplatesForOfflineReceipts }
}
