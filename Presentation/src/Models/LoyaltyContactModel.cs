/*
 * Looks up and creates loyalty member contacts through LoyaltyContactService, passing the remote
 * LoyaltyContactRepository into every call. Each service call is wrapped in a progress dialog, and
 * failures go to the inherited async exception handler, so callers receive null.
 * CardIdGetFromQrCode is a local helper that reads a card id from QR code XML without contacting
 * any service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Android.Content;
using Android.Support.V7.App;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using LSRetail.Omni.Domain.DataModel.Pos.Utils;
using LSRetail.Omni.Domain.Services.Pos.LoyaltyContacts;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.LoyaltyContacts;
using Presentation.Dialogs;

namespace Presentation.Models
{
    public class LoyaltyContactModel : BaseModel
    {
        /// <summary>
        /// The service holds no repository of its own; the repository field below is passed into
        /// each service call.
        /// </summary>
        LoyaltyContactService contactService;
        ILoyaltyContactRepository loyaltyContactRepository;
        public LoyaltyContactModel(Context context) : base(context)
        {
            contactService = new LoyaltyContactService();
            loyaltyContactRepository = new LoyaltyContactRepository();
        }

        /// <summary>
        /// Returns null on failure after the awaited error alert. The progress dialog is dismissed
        /// after the call, whether it succeeded or failed.
        /// </summary>
        public async Task<List<MemberContact>> ContactSearch(ContactSearchType contactSearchType, string phoneNumber)
        {
            List<MemberContact> contacts = null;
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.alert_searching_contact_info));
            dialog.Show();
            try
            {
                contacts = await contactService.ContactSearchAsync(loyaltyContactRepository, contactSearchType, phoneNumber);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
            dialog.Dismiss();
            return contacts;
        }

        /// <summary>
        /// Same pattern as ContactSearch for one contact found by phone number; the result is null
        /// when the lookup throws.
        /// </summary>
        public async Task<MemberContact> GetLoyaltyContactByPhoneNumber(string phoneNumber)
        {
            MemberContact contact = null;
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.alert_get_contact_info));
            dialog.Show();
            try
            {
                contact = await contactService.GetLoyaltyContactByPhoneNumberAsync(loyaltyContactRepository, phoneNumber);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
            dialog.Dismiss();
            return contact;
        }

        /// <summary>
        /// Same pattern as above, looking up one contact by card id.
        /// </summary>
        public async Task<MemberContact> GetLoyaltyContactByCardId(string cardId)
        {
            MemberContact contact = null;
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.alert_get_contact_info));
            dialog.Show();
            try
            {
                contact = await contactService.ContactGetByCardIdAsync(loyaltyContactRepository, cardId);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
            dialog.Dismiss();
            return contact;
        }

        /// <summary>
        /// Same pattern, looking up by contact id; the value 500 is passed to the service as given.
        /// </summary>
        public async Task<MemberContact> GetLoyaltyContactByContactId(string contactId)
        {
            MemberContact contact = null;
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.alert_get_contact_info));
            dialog.Show();
            try
            {
                contact = await contactService.ContactGetByIdAsync(loyaltyContactRepository, contactId, 500);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
            dialog.Dismiss();
            return contact;
        }

        /// <summary>
        /// Unlike the lookup methods, this one dismisses the dialog in finally, so it closes on
        /// both the success path and the failure path. On failure it awaits the error alert and
        /// returns null.
        /// </summary>
        public async Task<MemberContact> ContactCreate(MemberContact contact)
        {
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.alert_create_contact_info));
            dialog.Show();
            try
            {
                return await contactService.CreateMemberContactAsync(loyaltyContactRepository, contact);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
                return null;
            }
            finally
            {
                dialog.Dismiss();
            }
        }

        /// <summary>
        /// Deserializes the QR payload as XML into a QRCodeObject and returns its CardId. Any
        /// failure, such as text that is not XML, an unexpected root element or a null code
        /// (StringReader throws on null), returns string.Empty, so callers should test for an empty
        /// result instead of catching exceptions.
        /// </summary>
        public string CardIdGetFromQrCode(string code)
        {
            try
            {
                var xmlReader = XmlReader.Create(new StringReader(code));
                var serializer = new XmlSerializer(typeof(QRCodeObject));

                var data = (QRCodeObject)serializer.Deserialize(xmlReader);

                return data.CardId;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
