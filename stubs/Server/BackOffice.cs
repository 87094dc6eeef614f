// Stand-in for the back-office server the app's web-service client talks to: JSON posted to
// http://127.0.0.1:PORT/OmniService/appjson.svc/{Operation} with the arguments by name, a JSON result
// back; a failure is an HTTP error with {"StatusCode","Message"}. It holds its data in memory, loaded
// from seed.json, and serves the replication tables in batches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using LSRetail.Omni.Domain.DataModel.Base;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators;
using LSRetail.Omni.Domain.Services.Pos.Calculation;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class BackOffice
    {
        public const string Path = "/OmniService/appjson.svc";

        private readonly object sync = new object();
        private readonly JObject seed;
        private readonly Dictionary<string, Func<JObject, JToken>> operations;

        public BackOffice(string seedFile)
        {
            seed = JObject.Parse(File.ReadAllText(seedFile));
            operations = new Dictionary<string, Func<JObject, JToken>>
            {
                ["Ping"] = args => "Back-office server stand-in is up",
                ["TerminalRegistration"] = args => null,
                ["LicenceStatus"] = args => Licence.Status((string)args["uniqueId"]),
                ["TransactionCalculate"] = args => Calculate(Transaction(args))
            };
            Items.Register(operations, seed);
            foreach (JProperty table in seed.Properties().Where(p => p.Name.StartsWith("Repl")))
                operations[table.Name] = args => Replicate((JArray)table.Value, args);
            Members.Register(operations, seed);
            Sales = new Sales(seed, operations);
            Returns.Register(operations, Sales);
            operations["Answering"] = args => { Answering = (bool)args["on"]; return null; };
        }

        /// <summary>Whether it answers; when not, each call but "Answering" has its connection dropped, as by a server that is down.</summary>
        public bool Answering { get; private set; } = true;

        public Sales Sales { get; }

        /// <summary>Every operation called, oldest first.</summary>
        public List<string> Calls { get; } = new List<string>();

        public static string DefaultSeed => System.IO.Path.Combine(AppContext.BaseDirectory, "seed.json");

        public static async Task<(WebApplication App, BackOffice BackOffice)> StartAsync(int port, string seedFile = null)
        {
            var backOffice = new BackOffice(seedFile ?? DefaultSeed);
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
            WebApplication app = builder.Build();
            app.MapPost(Path + "/{operation}", async (HttpContext context, string operation) =>
            {
                string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                if (!backOffice.Answering && operation != "Answering")
                {
                    context.Abort();
                    return;
                }
                (int status, string answer) = backOffice.Handle(operation, body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(answer);
            });
            await app.StartAsync();
            return (app, backOffice);
        }

        /// <summary>Answers one operation: 200 with the JSON result, or an error status with its body.</summary>
        public (int Status, string Body) Handle(string operation, string body)
        {
            lock (sync)
            {
                Calls.Add(operation);
                if (!operations.TryGetValue(operation, out Func<JObject, JToken> handler))
                    return (404, Error("Error", "Unknown operation " + operation));
                JToken result;
                try { result = handler(string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body)); }
                catch (LSOmniException ex) { return (400, Error(ex.StatusCode.ToString(), ex.Message)); }
                return (200, result == null ? string.Empty : result.ToString(Newtonsoft.Json.Formatting.None));
            }
        }

        private static RetailTransaction Transaction(JObject args) => OmniJson.Deserialize<RetailTransaction>(args["transaction"].ToString());

        private static JToken Json(object value) => JToken.Parse(OmniJson.Serialize(value));

        /// <summary>Prices, offers and VAT of the seed, through the domain's own calculation; the result is exact, not approximate.</summary>
        private JToken Calculate(RetailTransaction transaction)
        {
            var prices = new SeedPrices(seed);
            transaction.Calculator = new Calculation(prices, prices, prices);
            transaction.Calculate();
            transaction.IsDirty = false;
            return Json(transaction);
        }

        private static string Error(string statusCode, string message) =>
            new JObject { ["StatusCode"] = statusCode, ["Message"] = message }.ToString();

        /// <summary>
        /// A batch of a table from the position the last batch ended at; records of another store
        /// (a StoreId that is neither empty nor the terminal's store) are not the terminal's to have.
        /// </summary>
        private static JToken Replicate(JArray table, JObject args)
        {
            string storeId = (string)args["storeId"];
            int from = int.TryParse((string)args["lastKey"], out int key) ? key : 0;
            int size = Math.Max(1, (int?)args["batchSize"] ?? 100);
            List<JToken> records = table.Where(r => string.IsNullOrEmpty((string)r["StoreId"]) || (string)r["StoreId"] == storeId).ToList();
            List<JToken> batch = records.Skip(from).Take(size).ToList();
            int end = from + batch.Count;
            return new JObject
            {
                ["Records"] = new JArray(batch),
                ["LastKey"] = end.ToString(),
                ["RecordsRemaining"] = Math.Max(0, records.Count - end),
                ["EndOfTable"] = end >= records.Count
            };
        }
    }

    /// <summary>The seed's prices (with VAT), offer discounts and VAT rates, for the domain's calculation.</summary>
    internal class SeedPrices : IPriceRepository, IDiscountRepository, ITaxRepository
    {
        private readonly JObject seed;

        public SeedPrices(JObject seed) { this.seed = seed; }

        private IEnumerable<JToken> For(string table, string storeId, string itemId) =>
            seed[table].Where(r => (string)r["ItemId"] == itemId && (string.IsNullOrEmpty((string)r["StoreId"]) || (string)r["StoreId"] == storeId));

        public decimal? GetItemPrice(string storeId, string itemId, string variantId, string unitOfMeasureId)
        {
            JToken[] prices = For("ReplPrices", storeId, itemId).ToArray();
            JToken price = prices.FirstOrDefault(p => (string)p["UnitOfMeasureId"] == unitOfMeasureId && !string.IsNullOrEmpty(unitOfMeasureId))
                           ?? prices.FirstOrDefault(p => string.IsNullOrEmpty((string)p["UnitOfMeasureId"]))
                           ?? prices.FirstOrDefault();
            return (decimal?)price?["UnitPriceInclVat"];
        }

        public decimal GetItemDiscountPercentage(string storeId, string itemId, string variantId) =>
            For("ReplDiscounts", storeId, itemId)
                .Where(d => string.IsNullOrEmpty((string)d["VariantId"]) || (string)d["VariantId"] == variantId)
                .Where(d => ((DateTime?)d["FromDate"] ?? DateTime.MinValue) <= DateTime.Now && DateTime.Now <= ((DateTime?)d["ToDate"] ?? DateTime.MaxValue))
                .Select(d => (decimal)d["DiscountPercent"]).DefaultIfEmpty(0).Max();

        public decimal GetItemTaxPercentage(string storeId, string itemId) =>
            For("ReplItemVat", storeId, itemId).Select(v => (decimal)v["VatPercent"]).FirstOrDefault();
    }

    /// <summary>Stand-in for the licence server: no device is licensed, so the app's own trial decides.</summary>
    public static class Licence
    {
        public static string Status(string uniqueId) => "NotLicensed";
    }
}
