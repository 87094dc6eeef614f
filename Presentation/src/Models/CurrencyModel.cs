/*
 * Reads currencies, exchange rates and store tender currencies from the replicated master data.
 * Currencies and rates are looked up by currency code, and tender currencies are listed for the
 * current terminal's store.
 */
using System.Collections.Generic;
using Android.Content;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Currencies;
using Presentation.Utils;

namespace Presentation.Models
{
    /// <summary>The currencies, their rates and the store's tender currencies replicated to this device.</summary>
    public class CurrencyModel : BaseModel
    {
        public CurrencyModel(Context context) : base(context)
        {
        }

        public Currency GetCurrency(string currencyCode)
        {
            return MasterData.Get<Currency>(Kinds.Currency, currencyCode);
        }

        public CurrencyExchRate GetCurrencyExchRate(string currencyCode)
        {
            return MasterData.Get<CurrencyExchRate>(Kinds.CurrencyExchRate, currencyCode);
        }

        public List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies()
        {
            // Scoped to the store of the current terminal, so the result follows whichever
            // terminal is current.
            return MasterData.ListByParent<StoreTenderTypeCurrency>(Kinds.StoreTenderTypeCurrency, AppData.TerminalGetCurrent(Context).Store.Id);
        }
    }
}
