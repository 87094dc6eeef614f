/*
 * Holds the fields of one purchase response as public get/set properties with no logic or checks,
 * so every value is whatever the code filling it assigns. Any name-based mapping onto these
 * properties depends on their exact lowercase spelling.
 */
namespace MelveDex.Engine.Plugin.SytaRen.Droid
{
    internal class JsonPurchaseResponse
    {
        /// <summary>
        /// The empty public constructor lets the class be created with no arguments and then filled
        /// property by property.
        /// </summary>
        public JsonPurchaseResponse()
        {
        }

        public string acquirerID { get; set; }
        public string acquirerName { get; set; }
        /// <summary>
        /// Uses decimal, unlike the int dccAmount, so fractional amounts keep their exact value.
        /// </summary>
        public decimal amount { get; set; }
        public string applicationID { get; set; }
        public string applicationLabel { get; set; }
        public string authorizationCode { get; set; }
        public string cardInputType { get; set; }
        public int cardType { get; set; }
        public int dccAmount { get; set; }
        public int dccPrecision { get; set; }
        public string hostTimeStamp { get; set; }
        public string maskedPan { get; set; }
        public string actionCode { get; set; }
        public string callerTrxId { get; set; }
        public string onlineID { get; set; }
        public string receipt { get; set; }
        public string stan { get; set; }
        public string applName { get; set; }
        public string message { get; set; }
        public string operation { get; set; }
        public string operationType { get; set; }
        public string result { get; set; }
    }
}
