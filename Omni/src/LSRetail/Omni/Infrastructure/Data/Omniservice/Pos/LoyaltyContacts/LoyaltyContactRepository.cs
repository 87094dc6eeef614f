/*
 * Searches, looks up and creates loyalty member contacts and fetches published offers, one
 * web-service operation per method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using LSRetail.Omni.Domain.Services.Pos.LoyaltyContacts;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.LoyaltyContacts
{
    public class LoyaltyContactRepository : ILoyaltyContactRepository
    {
        /// <summary>
        /// The search type is sent as its name because OmniJson's settings add no enum converter,
        /// so it would otherwise go as a number.
        /// </summary>
        public Task<List<MemberContact>> SearchAsync(ContactSearchType searchType, string text) =>
            WebService.CallAsync<List<MemberContact>>("ContactSearch", new { searchType = searchType.ToString(), text });

        /// <summary>
        /// Each lookup returns null when the server replies with an empty body.
        /// </summary>
        public Task<MemberContact> GetByPhoneNumberAsync(string phoneNumber) =>
            WebService.CallAsync<MemberContact>("ContactGetByPhone", new { phoneNumber });

        public Task<MemberContact> GetByCardIdAsync(string cardId) =>
            WebService.CallAsync<MemberContact>("ContactGetByCardId", new { cardId });

        public Task<MemberContact> GetByIdAsync(string contactId, int numberOfTransactions) =>
            WebService.CallAsync<MemberContact>("ContactGetById", new { contactId, numberOfTransactions });

        /// <summary>
        /// The created contact is a new object deserialized from the server's reply, not the
        /// instance passed in.
        /// </summary>
        public Task<MemberContact> CreateAsync(MemberContact contact) =>
            WebService.CallAsync<MemberContact>("ContactCreate", new { contact });

        public Task<List<PublishedOffer>> GetPublishedOffersAsync(string cardId, string itemId) =>
            WebService.CallAsync<List<PublishedOffer>>("PublishedOffersGet", new { cardId, itemId });
    }
}
