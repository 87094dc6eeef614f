// Stand-in for the back office's loyalty members and customers: member search by type, a member by
// phone, card or id (with account, scheme, card, addresses, profiles, offers and past transactions),
// member creation, a card's published offers, customer search by type and a customer by id. The data
// comes from seed.json ("Members", "MemberStartScheme", "Customers"); created members are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using LSRetail.Omni.Domain.DataModel.Base;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Members
    {
        public static void Register(Dictionary<string, Func<JObject, JToken>> operations, JObject seed)
        {
            var members = (JArray)seed["Members"];
            var customers = (JArray)seed["Customers"];
            Func<Func<JToken, bool>, JToken> one = match => members.Where(match).Select(Shown).FirstOrDefault();

            operations["ContactSearch"] = args => new JArray(members.Where(m => MemberMatches(m, (string)args["searchType"], (string)args["text"])).Select(Shown));
            operations["ContactGetByPhone"] = args => one(m => (string)m["Phone"] == (string)args["phoneNumber"]);
            operations["ContactGetByCardId"] = args => one(m => (string)m["Card"]["Id"] == (string)args["cardId"]);
            operations["ContactGetById"] = args =>
            {
                JToken member = one(m => (string)m["Id"] == (string)args["contactId"]);
                if (member != null)
                    member["Transactions"] = new JArray(member["Transactions"].OrderByDescending(t => (DateTime)t["Date"]).Take((int)args["numberOfTransactions"]));
                return member;
            };
            operations["ContactCreate"] = args => Create(members, (JObject)args["contact"], seed["MemberStartScheme"]);
            operations["PublishedOffersGet"] = args => one(m => (string)m["Card"]["Id"] == (string)args["cardId"])?["PublishedOffers"] ?? new JArray();
            operations["CustomerSearch"] = args => new JArray(customers.Where(c => CustomerMatches(c, (string)args["searchType"], (string)args["text"])).Take((int)args["maxResults"]));
            operations["CustomerGetById"] = args => customers.FirstOrDefault(c => (string)c["Id"] == (string)args["id"]);
        }

        /// <summary>A member as the server hands it out: without the password.</summary>
        private static JToken Shown(JToken member)
        {
            var copy = (JObject)member.DeepClone();
            copy.Remove("Password");
            return copy;
        }

        private static bool Contains(JToken value, string text) =>
            ((string)value ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>Phone, e-mail: part of it; card: the whole id; default: part of the name, user name, e-mail, phone or card.</summary>
        private static bool MemberMatches(JToken m, string type, string text)
        {
            switch (type)
            {
                case "Phone": return Contains(m["Phone"], text);
                case "Email": return Contains(m["Email"], text);
                case "Card": return (string)m["Card"]["Id"] == text;
                default: return new[] { m["Name"], m["UserName"], m["Email"], m["Phone"], m["Card"]["Id"] }.Any(v => Contains(v, text));
            }
        }

        /// <summary>Phone (mobile), e-mail, name: part of it; all: part of any of them.</summary>
        private static bool CustomerMatches(JToken c, string type, string text)
        {
            switch (type)
            {
                case "Phone": return Contains(c["Address"]["PhoneNumber"], text);
                case "Email": return Contains(c["Email"], text);
                case "Name": return Contains(c["Name"], text);
                default: return new[] { c["Name"], c["Email"], c["Address"]["PhoneNumber"] }.Any(v => Contains(v, text));
            }
        }

        /// <summary>A new member with the next id and card, no points and the start scheme; a taken user name or e-mail is refused.</summary>
        private static JToken Create(JArray members, JObject contact, JToken startScheme)
        {
            if (members.Any(m => string.Equals((string)m["UserName"], (string)contact["UserName"], StringComparison.OrdinalIgnoreCase)
                                 || string.Equals((string)m["Email"], (string)contact["Email"], StringComparison.OrdinalIgnoreCase)))
                throw new LSOmniException(StatusCode.Error, "A member with this user name or e-mail exists already.");
            int next = members.Count + 1;
            contact["Id"] = "MC" + next.ToString("00000");
            contact["Name"] = ((string)contact["FirstName"] + " " + (string)contact["LastName"]).Trim();
            contact["Card"] = new JObject { ["Id"] = (members.Max(m => long.Parse((string)m["Card"]["Id"])) + 1).ToString() };
            contact["Account"] = new JObject { ["Id"] = "MA" + next.ToString("00000"), ["PointBalance"] = 0, ["Scheme"] = startScheme.DeepClone() };
            members.Add(contact);
            return Shown(contact);
        }
    }
}
