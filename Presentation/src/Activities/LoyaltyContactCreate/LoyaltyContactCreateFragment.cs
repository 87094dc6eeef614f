/*
 * Collects username, email, password with confirmation, and first name, then creates a member
 * contact through LoyaltyContactModel. Creation starts from the button or from the Done action on
 * the first-name field. On success the returned contact is stored in AppData.ActivityData,
 * LoyaltyContactActivity starts and this activity finishes. A null response leaves the form open.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using Plugin.Settings.Abstractions;
using Presentation.Activities.Base;
using Presentation.Activities.LoyaltyContact;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Views;
using ViewUtils = Presentation.Utils.Utils.ViewUtils;

namespace Presentation.Activities.LoyaltyContactCreate
{
	public class LoyaltyContactCreateFragment : PosFragment, View.IOnClickListener, TextView.IOnEditorActionListener
	{
		private LoyaltyContactModel loyaltyContactModel;
		private EditText username;
		private EditText email;
		private EditText password;
		private EditText confirmPassword;
		private EditText firstName;
		private ColoredButton button;

		public static LoyaltyContactCreateFragment NewInstance()
		{
			return new LoyaltyContactCreateFragment();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = ViewUtils.Inflate(inflater, Resource.Layout.fragment_loyalty_contact_create, null, true);
			username = view.FindViewById<EditText>(Resource.Id.etUsername);
			email = view.FindViewById<EditText>(Resource.Id.etEmail);
			password = view.FindViewById<EditText>(Resource.Id.etPassword);
			confirmPassword = view.FindViewById<EditText>(Resource.Id.etConfirmPassword);
			firstName = view.FindViewById<EditText>(Resource.Id.etFirstName);
			button = view.FindViewById<ColoredButton>(Resource.Id.btnCreateLoyaltyContact);

			firstName.SetOnEditorActionListener(this);
			button.SetOnClickListener(this);

			loyaltyContactModel = new LoyaltyContactModel(Activity);

			return view;
		}
		
		/// <summary>
		/// Checks the fields in a fixed order and stops at the first failure, so the user sees one
		/// error at a time. For example, a filled username with an empty email shows only the email
		/// message.
		/// </summary>
		private bool ValidateData()
		{
			if (string.IsNullOrEmpty(username.Text))
			{
				var builder = new AlertDialog.Builder(Activity);
				builder.SetMessage(GetString(Resource.String.LoyaltyContactCreateErrorUsername));
				builder.SetPositiveButton(Resource.String.DialogButtonOk, (sender, args) => { });
				builder.Show();

				return false;
			}

			if (string.IsNullOrEmpty(email.Text))
			{
				var builder = new AlertDialog.Builder(Activity);
				builder.SetMessage(GetString(Resource.String.LoyaltyContactCreateErrorEmail));
				builder.SetPositiveButton(Resource.String.DialogButtonOk, (sender, args) => { });
				builder.Show();

				return false;
			}

			if (string.IsNullOrEmpty(password.Text))
			{
				var builder = new AlertDialog.Builder(Activity);
				builder.SetMessage(GetString(Resource.String.LoyaltyContactCreateErrorPassword));
				builder.SetPositiveButton(Resource.String.DialogButtonOk, (sender, args) => { });
				builder.Show();

				return false;
			}

			// Compares the two entries with exact string equality, so an empty confirmation fails
			// against any non-empty password.
			if (password.Text != confirmPassword.Text)
			{
				var builder = new AlertDialog.Builder(Activity);
				builder.SetMessage(GetString(Resource.String.LoyaltyContactCreateErrorPasswordConfirm));
				builder.SetPositiveButton(Resource.String.DialogButtonOk, (sender, args) => { });
				builder.Show();

				return false;
			}

			if (string.IsNullOrEmpty(firstName.Text))
			{
				var builder = new AlertDialog.Builder(Activity);
				builder.SetMessage(GetString(Resource.String.LoyaltyContactCreateErrorFirstname));
				builder.SetPositiveButton(Resource.String.DialogButtonOk, (sender, args) => { });
				builder.Show();

				return false;
			}

			return true;
		}

		/// <summary>
		/// Only Done on the first-name field submits the form. Returning false reports the action
		/// as unhandled, so the default editor handling still runs.
		/// </summary>
		public bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
		{
			switch (v.Id)
			{
				case Resource.Id.etFirstName:
					if (actionId == Android.Views.InputMethods.ImeAction.Done)
						CreateContact();
					break;
			}
			return false;
		}

		public void OnClick(View v)
		{
			switch (v.Id)
			{
				case Resource.Id.btnCreateLoyaltyContact:
					CreateContact();
					break;
			}
		}

		/// <summary>
		/// Only the four form values go into the new contact; the confirmation field is used just
		/// for validation.
		/// </summary>
		private async void CreateContact()
		{
			if (ValidateData())
			{
				var loyaltyContact = new MemberContact()
				{
					UserName = username.Text,
					Email = email.Text,
					Password = password.Text,
					FirstName = firstName.Text
				};

				var responseContact = await loyaltyContactModel.ContactCreate(loyaltyContact);
				// A null response means creation did not succeed, and the form stays open so the
				// user can try again.
				if (responseContact == null)
					return;

				// The created contact reaches LoyaltyContactActivity through the shared
				// AppData.ActivityData field, not through the intent.
				AppData.ActivityData = responseContact;

				var intent = new Intent();
				intent.SetClass(Activity, typeof(LoyaltyContactActivity));
				StartActivity(intent);
				// Finishing this activity keeps the back button from returning to the filled-in
				// form.
				Activity.Finish();
			}
		}
	}
}
