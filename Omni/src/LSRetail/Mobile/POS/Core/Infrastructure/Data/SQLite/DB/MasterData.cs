/*
 * Stores every replicated record kind in the one MasterData table as JSON, each row addressed by a
 * row key made of its kind and key. Put writes a row with its parent id and lower-cased search
 * text. Get finds one row by that key; List and ListByParent return a whole kind, or one parent's
 * share of it, in key order; Search matches the search text with LIKE. Kinds holds the kind
 * strings the repositories pass in.
 */
using System.Collections.Generic;
using System.Linq;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    /// <summary>Reads and writes the replicated records of the MasterData table by kind, key and parent id.</summary>
    public static class MasterData
    {
        /// <summary>
        /// Replaces any row with the same kind and key, since the row key is built from just those
        /// two (kind Item and key 1000 give "Item|1000"). A null parent id is stored as empty so
        /// ListByParent with null still finds the row, and search text is lower-cased to match the
        /// lower-cased pattern that Search builds.
        /// </summary>
        public static void Put<T>(string kind, string key, string parentId, string searchText, T record)
        {
            SqliteHelper.Connection.InsertOrReplace(new MasterRecord
            {
                RowKey = MasterRecord.MakeRowKey(kind, key),
                Kind = kind,
                Key = key,
                ParentId = parentId ?? string.Empty,
                SearchText = searchText?.ToLowerInvariant(),
                Json = OmniJson.Serialize(record)
            });
        }

        /// <summary>
        /// Returns default(T), which is null for classes, when no row has this kind and key.
        /// </summary>
        public static T Get<T>(string kind, string key)
        {
            MasterRecord row = SqliteHelper.Connection.Find<MasterRecord>(MasterRecord.MakeRowKey(kind, key));
            return row == null ? default(T) : OmniJson.Deserialize<T>(row.Json);
        }

        public static List<T> List<T>(string kind) =>
            SqliteHelper.Connection.Query<MasterRecord>("SELECT * FROM MasterData WHERE Kind = ? ORDER BY Key", kind)
                .Select(x => OmniJson.Deserialize<T>(x.Json)).ToList();

        /// <summary>
        /// A null parent id becomes empty here, the same way Put stores it.
        /// </summary>
        public static List<T> ListByParent<T>(string kind, string parentId) =>
            SqliteHelper.Connection.Query<MasterRecord>("SELECT * FROM MasterData WHERE Kind = ? AND ParentId = ? ORDER BY Key", kind, parentId ?? string.Empty)
                .Select(x => OmniJson.Deserialize<T>(x.Json)).ToList();

        /// <summary>Records whose search text holds the text (lower case), in key order.</summary>
        public static List<T> Search<T>(string kind, string text, int maxResults) =>
            SqliteHelper.Connection.Query<MasterRecord>("SELECT * FROM MasterData WHERE Kind = ? AND SearchText LIKE ? ORDER BY Key LIMIT ?",
                    kind, "%" + (text ?? string.Empty).ToLowerInvariant() + "%", maxResults)
                .Select(x => OmniJson.Deserialize<T>(x.Json)).ToList();

        /// <summary>
        /// Deletes every row of the kind, whatever its parent.
        /// </summary>
        public static void Clear(string kind) => SqliteHelper.Connection.Execute("DELETE FROM MasterData WHERE Kind = ?", kind);
    }

    /// <summary>The kinds of replicated records.</summary>
    public static class Kinds
    {
        /// <summary>
        /// These strings are stored in the Kind column and inside row keys, so renaming one leaves
        /// the rows already saved under the old name out of reach.
        /// </summary>
        public const string Terminal = "Terminal";
        public const string Store = "Store";
        public const string Staff = "Staff";
        public const string Currency = "Currency";
        public const string CurrencyExchRate = "CurrencyExchRate";
        public const string StoreTenderTypeCurrency = "StoreTenderTypeCurrency";
        public const string TenderType = "TenderType";
        public const string Item = "Item";
        public const string Barcode = "Barcode";
        public const string BarcodeMask = "BarcodeMask";
        public const string Variant = "Variant";
        public const string UnitOfMeasure = "UnitOfMeasure";
        public const string ItemUnitOfMeasure = "ItemUnitOfMeasure";
        public const string Price = "Price";
        public const string Discount = "Discount";
        public const string ItemVat = "ItemVat";
        public const string PluMenu = "PluMenu";
        public const string SystemSetting = "SystemSetting";
        public const string ReceiptNumber = "ReceiptNumber";
    }
}
