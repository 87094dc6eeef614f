using System.Collections.Generic;
using LSRetail.Omni.Domain.DataModel.Base.Setup;

namespace LSRetail.Omni.Domain.Services.Pos.Terminals
{
    /// <summary>Terminals and stores replicated to the device.</summary>
    public interface ILocalTerminalRepository
    {
        /// <summary>The terminal with its store; null when it is not replicated.</summary>
        Terminal GetTerminal(string terminalId);
        List<Store> GetStores();
    }

    public interface IRemoteTerminalRepository
    {
        /// <summary>The receipt number of the terminal's last transaction on the server; empty if none.</summary>
        string GetLastReceiptId(string terminalId);
    }
}
