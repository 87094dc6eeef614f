/*
 * Shows one member contact's scheme, points, name, first address, email and profiles, with one
 * button whose label and action follow the shared transaction's state. With no transaction, the
 * button creates one and attaches the contact. With a transaction but no contact, it attaches this
 * one; with a contact already attached, it removes it. NewInstance hands the contact in directly
 * and also stores it in the arguments as JSON. A fragment rebuilt by the system, with the field
 * empty, can then restore it in OnCreateView.
 */
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using LSRetail.Omni.Domain.DataModel.Loyalty.Setup;
using Presentation.Activities.Base;
using Presentation.Activities.RetailHome;
using Presentation.Activities.RetailPos;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Android.Content;
using Android.Views;
using Android.Widget;
using Environment = System.Environment;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactDetailFragment : PosFragment, View.IOnClickListener
    {
        /// <summary>
        /// Set directly by NewInstance. It is null after the system re-creates the fragment, and is
        /// then rebuilt from the "LoyaltyContact" argument.
        /// </summary>
        private MemberContact loyaltyContact;
        private TransactionModel transactionModel;

        public static LoyaltyContactDetailFragment NewInstance(MemberContact contact)
        {
            var fragment = new LoyaltyContactDetailFragment { Arguments = new Android.OS.Bundle() };
            fragment.loyaltyContact = contact;
            // This JSON copy in the arguments is what survives re-creation, since the field above
            // does not.
            fragment.Arguments.PutString("LoyaltyContact", new GenericJsonConverter<MemberContact>().SerializeItem(contact));
            return fragment;
        }

        private Presentation.Views.ColoredButton addToTransactionButton;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity, null);
            if (loyaltyContact == null)
                loyaltyContact = new GenericJsonConverter<MemberContact>().DeserializeItem(Arguments.GetString("LoyaltyContact"));
            var view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContactDetailFragment, null);

            if (loyaltyContact != null)
            {
                view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailScheme).Text = loyaltyContact.Account.Scheme.Description;
                view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailPoints).Text = string.Format(GetString(Resource.String.Points), loyaltyContact.FormatPoints(DecimalUtils.GetDecimalFormat(Activity)));
                view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailName).Text = loyaltyContact.Name;
                // Only the first address is shown. With no addresses, the address view keeps
                // whatever the layout gives it.
                if(loyaltyContact.Addresses.Count > 0)
                    view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailAddress).Text = loyaltyContact.Addresses[0].FormatAddress;
                view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailEmail).Text = loyaltyContact.Email;
                // Profile descriptions are joined one per line. For example, profiles "A" and "B"
                // give "A\nB\n", and TrimEnd below strips the trailing newline characters to leave
                // "A\nB".
                var profiles = string.Empty;
                foreach (Profile profile in loyaltyContact.Profiles)
                {
                    profiles = profiles + profile.Description + Environment.NewLine;
                }
                if (string.IsNullOrEmpty(profiles))
                {
                    view.FindViewById(Resource.Id.loyaltyContactDetailProfiles);
                }
                else
                {
                    view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailProfiles).Text = profiles.TrimEnd(Environment.NewLine.ToCharArray());
                }
            }

            addToTransactionButton = view.FindViewById<Presentation.Views.ColoredButton>(Resource.Id.ButtonAddLoyaltyContactToTransaction);
            addToTransactionButton.SetOnClickListener(this);
            // The label is set once, when the view is built, so it reflects the transaction state
            // at that moment.
            SetAddToTransactionButton();

            return view;
        }

        /// <summary>
        /// Maps the three transaction states to labels: no transaction means create, no contact
        /// means add, and a contact present means remove. The order of checks matters because the
        /// second and third conditions dereference AppData.Transaction.
        /// </summary>
        private void SetAddToTransactionButton()
        {
            if (AppData.Transaction == null)
            {
                addToTransactionButton.SetText(Resource.String.LoyaltyContactButtonCreateTransaction);
            }
            else if (AppData.Transaction.LoyaltyContact == null)
            {
                addToTransactionButton.SetText(Resource.String.LoyaltyContactButtonAddToTransaction);
            }
            else
            {
                addToTransactionButton.SetText(Resource.String.LoyaltyContactRemoveFromTransaction);
            }
        }

        /// <summary>
        /// Takes the same three-way branch as SetAddToTransactionButton, so each action matches the
        /// label the user saw. The handler is async void, so the creation step completes before the
        /// contact is attached.
        /// </summary>
        public async void OnClick(View v)
        {
            var id = v.Id;

            if (id == Resource.Id.ButtonAddLoyaltyContactToTransaction)
            {
                if (AppData.Transaction == null)
                {
                    if (AppData.Transaction == null)
                    {
                        // The transaction must exist before AddLoyaltyContactToTransaction below
                        // can attach the contact to it.
                        await transactionModel.CreateRetailTransaction();
                        var homeIntent = new Intent();
                        homeIntent.SetClass(Activity, typeof(RetailHomeActivity));
                        homeIntent.AddFlags(ActivityFlags.ClearTop);
                        homeIntent.AddFlags(ActivityFlags.SingleTop);
                        StartActivity(homeIntent);
                    }
                    transactionModel.AddLoyaltyContactToTransaction(loyaltyContact);
                    // RetailPosActivity is started after RetailHomeActivity, with ClearTop and
                    // SingleTop, so the point-of-sale screen ends up on top.
                    var posIntent = new Intent();
                    posIntent.SetClass(Activity, typeof(RetailPosActivity));
                    posIntent.AddFlags(ActivityFlags.ClearTop);
                    posIntent.AddFlags(ActivityFlags.SingleTop);
                    StartActivity(posIntent);
                }
                else
                {
                    if (AppData.Transaction.LoyaltyContact == null)
                    {
                        transactionModel.AddLoyaltyContactToTransaction(loyaltyContact);
                        // The contact is now attached, so LoyaltyContactActivity.OnBackPressed,
                        // when it is the host, goes on to RetailPosActivity rather than just
                        // closing.
                        Activity.OnBackPressed();
                    }
                    else
                    {
                        transactionModel.RemoveLoyaltyContactFromTransaction();
                        // With the contact removed, the host's OnBackPressed sees a null contact
                        // and only finishes.
                        Activity.OnBackPressed();
                    }
                }
            }
        }
    }
}
