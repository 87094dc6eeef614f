/*
 * Models a loyalty member: contact data, a loyalty account with its point balance and scheme, a
 * card, addresses, profiles, published offers and past transactions. Nested objects and lists
 * start non-null, so a new member can be filled and read without null checks. Two helpers are
 * derived from this state: the transactions sorted newest first, and the point balance formatted
 * as a whole number in a chosen decimal format.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Utils;
using LSRetail.Omni.Domain.DataModel.Loyalty.Setup;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;

namespace LSRetail.Omni.Domain.DataModel.Loyalty.Members
{
    public enum ContactSearchType { Default, Phone, Email, Card }

    public class Scheme
    {
        public string Id { get; set; }
        public string Description { get; set; }
    }

    /// <summary>A member's loyalty account: points and scheme.</summary>
    public class Account
    {
        public string Id { get; set; }
        public decimal PointBalance { get; set; }
        /// <summary>
        /// Starts with a new Scheme, so the scheme of a fresh account can be read without a null
        /// check.
        /// </summary>
        public Scheme Scheme { get; set; } = new Scheme();
    }

    public class Card
    {
        public string Id { get; set; }
    }

    /// <summary>A loyalty member with account, card, addresses, profiles, offers and past transactions.</summary>
    public class MemberContact
    {
        public string Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public Account Account { get; set; } = new Account();
        public Card Card { get; set; } = new Card();
        public List<Address> Addresses { get; set; } = new List<Address>();
        public List<Profile> Profiles { get; set; } = new List<Profile>();
        public List<PublishedOffer> PublishedOffers { get; set; } = new List<PublishedOffer>();
        public List<LoyTransaction> Transactions { get; set; } = new List<LoyTransaction>();

        public MemberContact() { }
        public MemberContact(string id) { Id = id; }

        /// <summary>The member's transactions, newest first.</summary>
        [JsonIgnore]
        public List<LoyTransaction> TransactionOrderedByDate
        {
            // Builds a new sorted list on each call and leaves Transactions as it is. Null dates
            // sort last, and transactions with equal dates keep their order. JsonIgnore keeps this
            // copy out of serialized output.
            get { return Transactions.OrderByDescending(t => t.Date).ToList(); }
        }

        public string FormatPoints(DecimalUtils.DecimalFormat decimalFormat)
        {
            // N0 rounds to no decimals and adds group separators; e.g. 1234.6 points in
            // DecimalComma give "1.235".
            return Account.PointBalance.ToString("N0", DecimalUtils.GetCultureInfo(decimalFormat));
        }
    }
}
