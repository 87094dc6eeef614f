/*
 * Exceptions that transaction operations throw when a request breaks a rule; each carries a fixed
 * default message, and the suspend and item ones also take a custom message.
 */
using System;

namespace LSRetail.Omni.Domain.DataModel.Pos.Transactions.Exceptions
{
    /// <summary>
    /// RetailTransaction's per-line percentage setter throws this for any value outside 0 to 100,
    /// negative ones included.
    /// </summary>
    public class LineDiscountPercentageTooHighException : Exception
    {
        public LineDiscountPercentageTooHighException() : base("The line discount percentage is too high.") { }
    }

    /// <summary>
    /// Thrown when the amount exceeds the line's quantity times price less its offer discount, or
    /// is negative.
    /// </summary>
    public class LineDiscountHigherThanSaleLineAmountException : Exception
    {
        public LineDiscountHigherThanSaleLineAmountException() : base("The line discount is higher than the line amount.") { }
    }

    public class TotalDiscountPercentageTooHighException : Exception
    {
        public TotalDiscountPercentageTooHighException() : base("The total discount percentage is too high.") { }
    }

    /// <summary>
    /// Only a positive percentage throws this, when active non-return lines leave nothing to
    /// discount; 0 still clears the discount.
    /// </summary>
    public class TotalDiscountZeroGrossAmountException : Exception
    {
        public TotalDiscountZeroGrossAmountException() : base("There is nothing to discount.") { }
    }

    /// <summary>
    /// The limit adds the total discount already spread over lines back to BalanceAmount, so a
    /// replacement discount is checked against the balance without the old one.
    /// </summary>
    public class TotalDiscountHighterThanTransactionBalanceException : Exception
    {
        public TotalDiscountHighterThanTransactionBalanceException() : base("The total discount is higher than the balance.") { }
    }

    /// <summary>A transaction with active tender lines cannot be voided.</summary>
    public class VoidingDueToTenderlinesExceptions : Exception
    {
        /// <summary>
        /// Any unvoided tender line blocks voiding, even a declined or aborted card payment.
        /// </summary>
        public VoidingDueToTenderlinesExceptions() : base("The transaction has active tender lines.") { }
    }

    public class SuspendNullTransactionException : Exception
    {
        public SuspendNullTransactionException() : base("There is no transaction to suspend.") { }
    }

    public class SuspendWithNoSaleLinesException : Exception
    {
        public SuspendWithNoSaleLinesException() : base("The transaction has no sale lines.") { }
    }

    public class SuspendedTransactionNotFoundException : Exception
    {
        public SuspendedTransactionNotFoundException() : base("The suspended transaction was not found.") { }
        public SuspendedTransactionNotFoundException(string message) : base(message) { }
    }

    public class ItemNotFoundException : Exception
    {
        public ItemNotFoundException() : base("The item was not found.") { }
        public ItemNotFoundException(string message) : base(message) { }
    }

    public class ItemBlockedException : Exception
    {
        public ItemBlockedException() : base("The item is blocked.") { }
        public ItemBlockedException(string message) : base(message) { }
    }
}
