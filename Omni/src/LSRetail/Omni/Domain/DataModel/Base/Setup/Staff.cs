namespace LSRetail.Omni.Domain.DataModel.Base.Setup
{
    /// <summary>Functions a manager can allow in place of the staff logged in.</summary>
    public enum PermissionEntry
    {
        PosFunctionTransButtonVoidLine,
        PosFunctionTransButtonReturnLine,
        PosFunctionMgrButtonVoidTransact,
        PosFunctionMgrButtonSuspendTransact,
        MaxTotalDiscountPerecent,
        LineDiscountPercentageLimit,
        PriceChange,
        AddPayment,
        RuntypePOSFunctions,
        TenderDeclaration,
        FloatingDeclaration
    }

    /// <summary>Which price overrides a staff may make; None: not allowed.</summary>
    public enum PriceOverridePermission { None, NoLimit, UpOnly, DownOnly }

    /// <summary>A staff member with the rights the sale screens check.</summary>
    public class Staff
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Password { get; set; }

        public bool VoidLineAllowed { get; set; }
        public bool VoidTransactionAllowed { get; set; }
        public bool ReturnInTransactionAllowed { get; set; }
        public bool SuspendTransactionAllowed { get; set; }
        public bool AddPaymentAllowed { get; set; }
        public bool PrintXYZReportsAllowed { get; set; }
        public bool TenderDeclarationAllowed { get; set; }
        public bool FloatingDeclarationAllowed { get; set; }
        public PriceOverridePermission PriceOverride { get; set; }
        /// <summary>The highest line discount in percent the staff may give.</summary>
        public decimal MaxDiscountPercent { get; set; }
        /// <summary>The highest total discount in percent the staff may give.</summary>
        public decimal MaxTotalDiscountPct { get; set; }

        public Staff()
        {
        }

        public Staff(string id)
        {
            Id = id;
        }

        public bool CanVoidLine() { return VoidLineAllowed; }
        public bool CanVoidTransaction() { return VoidTransactionAllowed; }
        public bool CanReturnInTransaction() { return ReturnInTransactionAllowed; }
        public bool CanSuspendTransaction() { return SuspendTransactionAllowed; }
        public bool CanAddPayment() { return AddPaymentAllowed; }
        public bool CanPrintXYZReports() { return PrintXYZReportsAllowed; }
        public bool CanTenderDecleration() { return TenderDeclarationAllowed; }
        public bool CanFloatingDecleration() { return FloatingDeclarationAllowed; }
        public PriceOverridePermission CanPriceOverride() { return PriceOverride; }
        public decimal MaxDiscountToGivePercent() { return MaxDiscountPercent; }
        public decimal MaxTotalDiscountPercent() { return MaxTotalDiscountPct; }
    }
}
