using System;

namespace LSRetail.Omni.Domain.DataModel.Pos.Replication
{
    /// <summary>A sale suspended on the server under a search key.</summary>
    public class SuspendedTransaction
    {
        public string Id { get; set; }
        public string SearchKey { get; set; }
        public DateTime Date { get; set; }
        public string StoreId { get; set; }
    }
}
