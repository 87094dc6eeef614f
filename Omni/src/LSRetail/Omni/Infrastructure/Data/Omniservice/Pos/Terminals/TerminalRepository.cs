/*
 * Fetches a terminal's last receipt id with a blocking call, turning a null reply into an empty
 * string.
 */
using LSRetail.Omni.Domain.Services.Pos.Terminals;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Terminals
{
    public class TerminalRepository : IRemoteTerminalRepository
    {
        public string GetLastReceiptId(string terminalId) =>
            WebService.Call<string>("TerminalLastReceiptId", new { terminalId }) ?? string.Empty;
    }
}
