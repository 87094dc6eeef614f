/*
 * Reads terminals and stores from the local terminal repository for UI code. Failures are reported
 * through the base model's UI exception handling instead of thrown. Each method returns a usable
 * fallback: GetTerminal an UnknownTerminal carrying the requested id, GetStores an empty list.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals;
using LSRetail.Omni.Domain.DataModel.Base;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Base.Setup.SpecialCase;
using LSRetail.Omni.Domain.Services.Pos.Terminals;
using Presentation.Utils;

namespace Presentation.Models
{
    public class TerminalModel : BaseModel
    {
        private TerminalService terminalService;
        private ILocalTerminalRepository localTerminalRepository;

        public TerminalModel(Context context) : base(context)
        {
            terminalService = new TerminalService();
            localTerminalRepository = new TerminalRepository();
        }

        public Terminal GetTerminal(string terminalId)
        {
            Terminal terminal;
            try
            {
                terminal = terminalService.GetTerminal(localTerminalRepository, terminalId);
            }
            catch (Exception ex)
            {
                // Set before the handler runs, so the caller always gets a non-null terminal it
                // can recognise by type.
                terminal = new UnknownTerminal(terminalId);
                HandleUIException(ex, true, null, null);
            }
            return terminal;
        }

        public List<Store> GetStores()
        {
            try
            {
                return terminalService.GetStores(localTerminalRepository);
            }
            catch (Exception ex)
            {
                HandleUIException(ex, true, null, null);
            }
            return new List<Store>();
        }
    }
}
