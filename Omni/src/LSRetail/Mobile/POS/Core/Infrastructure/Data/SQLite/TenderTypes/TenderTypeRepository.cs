/*
 * Lists the tender types replicated for a store, those stored with the store id as their parent,
 * in key order.
 */
using System.Collections.Generic;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.Services.Pos.TenderTypes;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes
{
    public class TenderTypeRepository : ITenderTypeRepository
    {
        public List<TenderType> GetTenderTypes(string storeId) => MasterData.ListByParent<TenderType>(Kinds.TenderType, storeId);
    }
}
