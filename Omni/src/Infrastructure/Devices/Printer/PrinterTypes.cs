namespace Infrastructure.Devices.Printer.Base
{
    /// <summary>
    /// The receipt printer chosen in the settings (stored as its number in "SelectedPrinter").
    /// 0 prints through the back-office server; 3, the Epson fiscal printer, is offered only when the
    /// payment plug-in prints and has no driver: PrintModel shows the receipt's text in a dialog.
    /// </summary>
    public enum PrinterTypes
    {
        EpsonTMEPOSM1023 = 0,
        BixolonSRP350 = 1,
        ZQ110Printer = 2,
        EpsonFPhzRS232EthBhBl = 3,
        AptorLinkOSPrinterRs232EthBlBh = 4,
        AptorPinpadPrinterModule = 5
    }
}
