/*
 * Looks up customers through CustomerService backed by the remote CustomerRepository. Each call is
 * wrapped in a progress dialog, and a failure is reported through the inherited async handler and
 * reaches the caller only as a null result.
 */
using Android.Content;
using Android.Support.V7.App;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.Services.Pos.Customers;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Customers;
using Presentation.Dialogs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Models
{
    public class CustomerModel : BaseModel
    {
        private CustomerService service;

        public CustomerModel(Context context) : base(context)
        {
            service = new CustomerService(new CustomerRepository());
        }
        
        /// <summary>
        /// The progress dialog is shown before the service call and dismissed after a result or a
        /// handled failure. The method returns null on failure, so callers must check for null. The
        /// limit 500 is passed to the service as given.
        /// </summary>
        public async Task<List<Customer>> CustomerSearch(string searchString, CustomerSearchType searchType)
        {
            List<Customer> customers = null;
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.alert_searching_contact_info));
            dialog.Show();
            try
            {
                customers = await service.CustomerSearchAsync(searchType, searchString, 500);
            }
            catch (Exception ex)
            {
                // Because the handler is awaited, the progress dialog stays open until the alert's
                // task completes, and only then is it dismissed.
                await HandleUIExceptionAsync(ex);
            }
            dialog.Dismiss();
            return customers;
        }

        /// <summary>
        /// Same pattern as CustomerSearch for a single customer: null is returned when the lookup
        /// throws.
        /// </summary>
        public async Task<Customer> CustomerGetById(string customerId)
        {
            Customer customer = null;
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.alert_searching_customer));
            dialog.Show();
            try
            {
                customer = await service.CustomerGetByIdAsync(customerId);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
            dialog.Dismiss();
            return customer;
        }
    }
}
