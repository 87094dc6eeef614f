/*
 * Picks a tender type from a store's list by role, by currency code or by id. Each call reads the
 * full list from the repository again. The first match in that list wins. No method returns null:
 * when nothing matches, an UnknownTenderType named after the requested name, currency or id is
 * returned instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.SpecialCase;

namespace LSRetail.Omni.Domain.Services.Pos.TenderTypes
{
    public interface ITenderTypeRepository
    {
        /// <summary>The tender types of a store, in id order.</summary>
        List<TenderType> GetTenderTypes(string storeId);
    }

    /// <summary>
    /// Finds a store's tender types. The named tenders are: Card the first with function Deposit, Point the
    /// first in the loyalty currency "LOY", Cash the first other tender in the store currency.
    /// </summary>
    public class TenderTypeService
    {
        public const string PointCurrencyCode = "LOY";

        private readonly ITenderTypeRepository repository;

        public TenderTypeService(ITenderTypeRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// Runs the same synchronous lookup on a thread-pool task.
        /// </summary>
        public Task<TenderType> GetTenderTypeByNameAsync(TenderTypeName name, string storeId) => Task.Run(() => GetTenderTypeByName(name, storeId));

        public TenderType GetTenderTypeByName(TenderTypeName name, string storeId)
        {
            List<TenderType> tenderTypes = repository.GetTenderTypes(storeId);
            TenderType found;
            switch (name)
            {
                case TenderTypeName.Card:
                    found = tenderTypes.FirstOrDefault(x => x.Function == TenderTypeFunction.Deposit);
                    break;
                case TenderTypeName.Point:
                    found = tenderTypes.FirstOrDefault(x => x.CurrencyCode == PointCurrencyCode);
                    break;
                default:
                    // Cash and any name other than Card and Point end up here. This picks the
                    // first tender that is not a deposit and has a null or empty currency code.
                    // Example: given a Deposit tender, a "LOY" tender and a tender with no
                    // currency code, the third one is chosen.
                    found = tenderTypes.FirstOrDefault(x => x.Function != TenderTypeFunction.Deposit && string.IsNullOrEmpty(x.CurrencyCode));
                    break;
            }
            return found ?? new UnknownTenderType(name.ToString());
        }

        public TenderType GetTenderTypeByCurrencyCode(string currencyId, string storeId)
        {
            // The currency code is compared exactly, so a null currencyId matches only a tender
            // whose code is also null.
            return repository.GetTenderTypes(storeId).FirstOrDefault(x => x.CurrencyCode == currencyId) ?? new UnknownTenderType(currencyId);
        }

        public TenderType GetTenderById(string tenderId, string storeId)
        {
            return repository.GetTenderTypes(storeId).FirstOrDefault(x => x.Id == tenderId) ?? new UnknownTenderType(tenderId);
        }
    }
}
