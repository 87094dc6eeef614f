/*
 * Key names under which payment settings are stored and read.
 */
namespace PaymentService
{
    internal class Constants
	{
        public const string LastEftTransactionIdKey = "LastEftTransactionIdKey";
		public const string SelectedPaymentServiceProviderKey = "SelectedPaymentServiceProviderKey";
	}
}
