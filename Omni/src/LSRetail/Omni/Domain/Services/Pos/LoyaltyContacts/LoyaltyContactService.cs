using System.Collections.Generic;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Base;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using LSRetail.Omni.Domain.DataModel.Pos.DTO;

namespace LSRetail.Omni.Domain.Services.Pos.LoyaltyContacts
{
    /// <summary>Loyalty members on the server.</summary>
    public interface ILoyaltyContactRepository
    {
        Task<List<MemberContact>> SearchAsync(ContactSearchType searchType, string text);
        /// <summary>The member with the phone number, card or id; null if there is none.</summary>
        Task<MemberContact> GetByPhoneNumberAsync(string phoneNumber);
        Task<MemberContact> GetByCardIdAsync(string cardId);
        Task<MemberContact> GetByIdAsync(string contactId, int numberOfTransactions);
        Task<MemberContact> CreateAsync(MemberContact contact);
        Task<List<PublishedOffer>> GetPublishedOffersAsync(string cardId, string itemId);
    }

    public class LoyaltyContactService
    {
        public Task<List<MemberContact>> ContactSearchAsync(ILoyaltyContactRepository repository, ContactSearchType searchType, string text) =>
            repository.SearchAsync(searchType, text ?? string.Empty);

        public Task<MemberContact> GetLoyaltyContactByPhoneNumberAsync(ILoyaltyContactRepository repository, string phoneNumber) =>
            repository.GetByPhoneNumberAsync(phoneNumber);

        public Task<MemberContact> ContactGetByCardIdAsync(ILoyaltyContactRepository repository, string cardId) =>
            repository.GetByCardIdAsync(cardId);

        /// <summary>The member with at most numberOfTransactions of its past transactions.</summary>
        public Task<MemberContact> ContactGetByIdAsync(ILoyaltyContactRepository repository, string contactId, int numberOfTransactions) =>
            repository.GetByIdAsync(contactId, numberOfTransactions);

        /// <summary>The created member; a refusal of the server is a MobileUserCreationFailed.</summary>
        public async Task<MemberContact> CreateMemberContactAsync(ILoyaltyContactRepository repository, MemberContact contact)
        {
            try
            {
                return await repository.CreateAsync(contact);
            }
            catch (LSOmniException ex) when (ex.StatusCode == StatusCode.Error)
            {
                throw new UIException(UIErrorMsgCode.MobileUserCreationFailed, ex.Message);
            }
        }

        /// <summary>The offers and coupons of a member card (for one item when itemId is given).</summary>
        public Task<List<PublishedOffer>> GetPublishedOffersAsync(ILoyaltyContactRepository repository, string cardId, string itemId) =>
            repository.GetPublishedOffersAsync(cardId, itemId ?? string.Empty);
    }
}
