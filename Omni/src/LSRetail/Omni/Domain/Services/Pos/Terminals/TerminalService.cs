/*
 * Looks up terminals and stores on the device and the last receipt id on the server. A terminal
 * missing on the device becomes a placeholder instead of null.
 */
using System.Collections.Generic;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Base.Setup.SpecialCase;

namespace LSRetail.Omni.Domain.Services.Pos.Terminals
{
    public class TerminalService
    {
        /// <summary>The replicated terminal, or an UnknownTerminal when it is not on the device.</summary>
        public Terminal GetTerminal(ILocalTerminalRepository repository, string terminalId)
        {
            return repository.GetTerminal(terminalId) ?? new UnknownTerminal(terminalId);
        }

        public List<Store> GetStores(ILocalTerminalRepository repository) => repository.GetStores();

        /// <summary>
        /// Unlike GetTerminal, nothing is substituted or caught here: the remote repository's
        /// result or exception reaches the caller as is.
        /// </summary>
        public string GetLastReceiptID(IRemoteTerminalRepository repository, string terminalId) => repository.GetLastReceiptId(terminalId);
    }
}
