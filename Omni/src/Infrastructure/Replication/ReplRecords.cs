using System;
using System.Collections.Generic;

namespace Infrastructure.Replication
{
    /// <summary>One batch of a table's records from the server, and the key to ask for the next batch with.</summary>
    public class ReplBatch<T>
    {
        public List<T> Records { get; set; } = new List<T>();
        public string LastKey { get; set; }
        public int RecordsRemaining { get; set; }
        public bool EndOfTable { get; set; }
    }

    /// <summary>A barcode of an item (its variant and unit of measure when given).</summary>
    public class ReplBarcode
    {
        public string Code { get; set; }
        public string ItemId { get; set; }
        public string VariantId { get; set; }
        public string UnitOfMeasureId { get; set; }
    }

    /// <summary>
    /// A barcode mask: a pattern of the codes it reads, with fixed digits and letters for the parts:
    /// I item digits, P price, Q quantity, W weight (P/Q/W with Decimals decimals), C check digit; e.g. "23IIIIIPPPPPC".
    /// </summary>
    public class ReplBarcodeMask
    {
        public string Id { get; set; }
        public string Mask { get; set; }
        public int Decimals { get; set; }
    }

    /// <summary>The unit price with VAT of an item in a store (a variant and unit of measure when given).</summary>
    public class ReplPrice
    {
        public string StoreId { get; set; }
        public string ItemId { get; set; }
        public string VariantId { get; set; }
        public string UnitOfMeasureId { get; set; }
        public decimal UnitPriceInclVat { get; set; }
    }

    /// <summary>An offer: a percentage off an item (a variant when given) in a store for a time.</summary>
    public class ReplDiscount
    {
        public string Id { get; set; }
        public string StoreId { get; set; }
        public string ItemId { get; set; }
        public string VariantId { get; set; }
        public decimal DiscountPercent { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }

    /// <summary>The VAT percentage of an item in a store.</summary>
    public class ReplItemVat
    {
        public string StoreId { get; set; }
        public string ItemId { get; set; }
        public decimal VatPercent { get; set; }
    }

    public class ReplSystemSetting
    {
        public string Id { get; set; }
        public string Value { get; set; }
    }
}
