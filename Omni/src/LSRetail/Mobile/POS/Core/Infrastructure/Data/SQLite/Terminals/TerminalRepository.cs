using System.Collections.Generic;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Base.Setup.SpecialCase;
using LSRetail.Omni.Domain.Services.Pos.Terminals;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals
{
    /// <summary>Replicated terminals, stores and staff.</summary>
    public class TerminalRepository : ILocalTerminalRepository
    {
        /// <summary>The terminal with its replicated store (UnknownStore if not replicated) and no staff logged in; null if not replicated.</summary>
        public Terminal GetTerminal(string terminalId)
        {
            Terminal terminal = MasterData.Get<Terminal>(Kinds.Terminal, terminalId ?? string.Empty);
            if (terminal == null)
                return null;
            string storeId = terminal.Store?.Id;
            terminal.Store = MasterData.Get<Store>(Kinds.Store, storeId ?? string.Empty) ?? new UnknownStore(storeId);
            terminal.Staff = new UnknownStaff();
            return terminal;
        }

        public List<Store> GetStores() => MasterData.List<Store>(Kinds.Store);

        /// <summary>A replicated staff member (with password and rights); null if unknown.</summary>
        public Staff GetStaff(string staffId) => MasterData.Get<Staff>(Kinds.Staff, staffId ?? string.Empty);
    }
}
