namespace LSRetail.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>Posted: settled, can be posted; CashBack: overpaid, change is due; Balanced: an amount is still open.</summary>
    public enum TransactionStatus { Posted, CashBack, Balanced }

    /// <summary>A sale finished offline, kept until it is posted to the server.</summary>
    public class OffLineTransaction
    {
        public string Id { get; set; }
        public RetailTransaction RetailTransaction { get; set; }
        public bool Posted { get; set; }
        public string Email { get; set; }

        public OffLineTransaction() { }

        public OffLineTransaction(RetailTransaction retailTransaction)
        {
            RetailTransaction = retailTransaction;
            Id = retailTransaction.Id;
        }
    }
}
