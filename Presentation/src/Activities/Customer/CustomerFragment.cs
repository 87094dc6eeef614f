/*
 * Shows the customer attached to the shared current transaction and lets the user detach them.
 * OnCreateView binds the text views and starts LoadCustomer. When the transaction holds only an
 * UnknownCustomer, LoadCustomer fetches the full record by its id, attaches it through
 * TransactionModel and calls itself again to display it. The remove button detaches a real
 * customer and finishes the activity. With no customer, or with an UnknownCustomer, it does
 * nothing.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Retail.SpecialCase;
using Presentation.Activities.Base;
using Presentation.Models;
using Presentation.Utils;
using ColoredButton = Presentation.Views.ColoredButton;

namespace Presentation.Activities.Customer
{
    public class CustomerFragment : PosFragment, View.IOnClickListener
    {
        private TransactionModel transactionModel;
        private CustomerModel customerModel;
        private TextView name;
        private TextView email;
        private TextView address;
        private TextView phone;

        public static CustomerFragment NewInstance()
        {
            return new CustomerFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity, null);
            customerModel = new CustomerModel(Activity);

            var view = Presentation.Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.fragment_customer, null, true);

            name = view.FindViewById<TextView>(Resource.Id.name);
            email = view.FindViewById<TextView>(Resource.Id.email);
            address = view.FindViewById<TextView>(Resource.Id.address);
            phone = view.FindViewById<TextView>(Resource.Id.phone);

            view.FindViewById<ColoredButton>(Resource.Id.removeButton).SetOnClickListener(this);
            // LoadCustomer is async void, so the view is returned before any lookup completes and
            // the text views are filled in afterwards.
            LoadCustomer();

            return view;
        }

        async private void LoadCustomer()
        {
            // An UnknownCustomer carries an id that is used to fetch the full record, which is
            // attached before anything is shown.
            if (Presentation.Utils.AppData.Transaction.Customer is UnknownCustomer)
            {
                var transactionCustomerId = Presentation.Utils.AppData.Transaction.Customer.Id;
                var customer = await customerModel.CustomerGetById(transactionCustomerId);

                // If the lookup returns null, the UnknownCustomer stays on the transaction and the
                // display check below skips it.
                if (customer != null)
                {
                    transactionModel.AddCustomerToTransaction(customer);
                    // Calling itself again sends the newly attached customer through the display
                    // branch.
                    LoadCustomer();
                }
            }

            // Only a real customer is displayed. With no customer or an UnknownCustomer, the views
            // keep their layout defaults.
            if (Presentation.Utils.AppData.Transaction.Customer != null && !(Presentation.Utils.AppData.Transaction.Customer is UnknownCustomer))
            {
                name.Text = Presentation.Utils.AppData.Transaction.Customer.Name;
                email.Text = Presentation.Utils.AppData.Transaction.Customer.Email;
                // Without an address, the address view is hidden and the method returns, so the
                // phone view, whose value comes from the address, is left untouched.
                if (Presentation.Utils.AppData.Transaction.Customer.Address == null)
                {
                    address.Visibility = ViewStates.Gone;
                    return;
                }

                // Street, post code and city are shown on three separate lines.
                address.Text = Presentation.Utils.AppData.Transaction.Customer.Address.Address1 + System.Environment.NewLine +
                               Presentation.Utils.AppData.Transaction.Customer.Address.PostCode + System.Environment.NewLine +
                               Presentation.Utils.AppData.Transaction.Customer.Address.City;
                // An empty or null phone number hides the phone view.
                if (string.IsNullOrEmpty(Presentation.Utils.AppData.Transaction.Customer.Address.PhoneNumber))
                {
                    phone.Visibility = ViewStates.Gone;
                    return;
                }

                phone.Text = Presentation.Utils.AppData.Transaction.Customer.Address.PhoneNumber;
            }
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.removeButton:
                    // With nothing to remove, the transaction and the screen are left as they are.
                    if (Presentation.Utils.AppData.Transaction.Customer == null || Presentation.Utils.AppData.Transaction.Customer is UnknownCustomer)
                    {
                        return;
                    }

                    transactionModel.RemoveCustomerFromTransaction();
                    Activity.Finish();
                    break;

            }
        }

    }
}
