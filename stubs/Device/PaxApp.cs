// Stand-in for the payment app of a PAX device: it takes the pax://payment (PAYMENT, REFUND, REVERSAL)
// and pax://service (LAST_PAYMENT_RESULT) intents the SytaRen plug-in sends, and answers as the real app
// does: a VIEW intent to the caller's uri with callerTrxId, paymentType, result and message in the query,
// and the transaction as JSON in a file it serves by a content URI (extra "extendedUri"). It follows the
// Adyen terminal stand-in's rule: an amount whose cents are 13 is declined, one whose cents are 14 is cancelled;
// one whose cents are 16 is approved but the file of its reply says NOT_DEFINED (lost on the way), so only
// LAST_PAYMENT_RESULT gives it.
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Newtonsoft.Json.Linq;

namespace Device
{
    [IntentFilter(new[] { Intent.ActionView }, DataScheme = "pax")]
    public class PaxApp : Activity
    {
        private static readonly Dictionary<string, string> Approved = new Dictionary<string, string>();
        private static Intent last;
        private static int stan;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Android.Net.Uri request = Intent.Data;
            if (request.Authority == "service")
            {
                DeviceEvents.Add("PAX payment app: " + request.GetQueryParameter("serviceOperation"));
                if (last != null)
                    StartActivity(new Intent(last).SetData(Android.Net.Uri.Parse(request.GetQueryParameter("uri") + "?" + last.Data.Query)));
                Finish();
                return;
            }

            string type = request.GetQueryParameter("paymentType");
            string callerTrxId = request.GetQueryParameter("callerTrxId");
            decimal amount = decimal.Parse(request.GetQueryParameter("amount"));
            string result = amount % 100 == 13 ? "DECLINED" : amount % 100 == 14 ? "CANCELLED" : "APPROVED";
            string message = result == "DECLINED" ? "Not enough balance" : result == "CANCELLED" ? "Cancelled by the cardholder" : "Approved";
            if (type == "REVERSAL" && result == "APPROVED" && !Approved.Remove(callerTrxId))
            {
                result = "DECLINED";
                message = "Original transaction not found";
            }
            else if (type != "REVERSAL" && result == "APPROVED")
                Approved[callerTrxId] = type;
            DeviceEvents.Add("PAX payment app: " + type + " " + (amount / 100).ToString("0.00") + " " + result);

            string title = type == "PAYMENT" ? "PURCHASE" : type;
            string receipt = string.Join("\n", title, "CUSTOMER COPY", "CARD 541333******4111", "STAN " + (++stan).ToString("D6"),
                "AMOUNT " + (amount / 100).ToString("0.00"), result);
            var json = new JObject
            {
                ["amount"] = amount, ["callerTrxId"] = callerTrxId, ["maskedPan"] = "541333******4111", ["applicationLabel"] = "MasterCard",
                ["authorizationCode"] = result == "APPROVED" ? "HOSTOK" : "", ["cardInputType"] = "ICC", ["stan"] = stan.ToString("D6"),
                ["operation"] = type, ["result"] = result, ["message"] = message, ["receipt"] = receipt
            };
            string folder = DeviceState.DataDir + "-pax";
            Directory.CreateDirectory(folder);
            Intent Reply(string name)
            {
                string file = Path.GetFullPath(Path.Combine(folder, name + "-" + stan + ".json"));
                File.WriteAllText(file, json.ToString());
                var query = new Android.Net.Uri.Builder().AppendQueryParameter("callerTrxId", callerTrxId).AppendQueryParameter("paymentType", type)
                    .AppendQueryParameter("result", result).AppendQueryParameter("message", message).ToString();
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(request.GetQueryParameter("uri") + query));
                intent.PutExtra("extendedUri", Android.Support.V4.Content.FileProvider.GetUriForFile(this, "com.pax.payment.results", new Java.IO.File(file)));
                return intent;
            }
            last = Reply("result");
            if (amount % 100 == 16)
                json["result"] = "NOT_DEFINED";
            StartActivity(amount % 100 == 16 ? Reply("sent") : last);
            Finish();
        }
    }
}
