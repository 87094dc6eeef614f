/*
 * Hosts the point-of-sale screen: the main content is a RetailPosFragment, and a side drawer lists
 * transaction actions. CreateItems builds the drawer entries, and ItemSelected maps each entry's
 * PosActionTypes value to void, suspend, lookup, return, tender lines or a numpad request for a
 * manual total discount. Numpad results come back through OnActivityResult. Each one is checked
 * against the staff member's maximum total discount percent; a manager permission dialog is needed
 * when the value is above that limit, and then the discount is applied through TransactionModel.
 * Transaction-updated broadcasts and network changes rebuild the drawer. On tablets in landscape,
 * StartActivity shows some screens as detail fragments instead of new activities.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Activities.LoyaltyOrCustomer;
using Presentation.Activities.Numpad;
using Presentation.Activities.PluMenu;
using Presentation.Activities.RetailHome;
using Presentation.Activities.RetailItemDetail;
using Presentation.Activities.RetailItemSearch;
using Presentation.Activities.TenderLine;
using Presentation.Adapters;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Android.Content.PM;

namespace Presentation.Activities.RetailPos
{
	[Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class RetailPosActivity : PosDrawerMasterDetailActivity
	{
		/// <summary>
		/// Request codes for the numpad activity. They tell OnActivityResult whether the returned
		/// number is a percentage or an amount.
		/// </summary>
		private const int TotalDiscountPercentResult = 0;
		private const int TotalDiscountAmountResult = 1;
		private TransactionModel transactionModel;

		/// <summary>
		/// Values are stored as ints in DrawerMenuItem.ActionType and cast back in ItemSelected.
		/// The numbers must stay the same in both places.
		/// </summary>
		private enum PosActionTypes
		{
			None = 0,
			Void = 1,
			DiscountPercentage = 2,
			DiscountAmount = 3,
			Suspend = 4,
			Lookup = 5,
			Return = 6,
			TenderLines = 7
		}

		protected override int WindowBackgroundColor
		{
			get
			{
				return Resource.Color.PosBackground;
			}
		}
		
		protected override void OnCreate(Bundle bundle)
		{
			// Set before base.OnCreate, which reads them while setting up the activity.
			HasBarcodeScanner = true;
			HasConnectionBanner = true;
			base.OnCreate(bundle);

			transactionModel = new TransactionModel(this);

			// On recreation from a saved state, the fragment manager restores the existing
			// fragment, so a new one is only added on first creation.
			if (bundle == null)
			{
				Android.Support.V4.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
				transaction.Replace(ContentId, RetailPosFragment.NewInstance());
				transaction.Commit();
			}
		}

		/// <summary>
		/// Rebuilds the drawer so the discount subtitles and enabled states match the changed
		/// transaction.
		/// </summary>
		public override void BroadcastReceived(Intent intent)
		{
			base.BroadcastReceived(intent);

			var action = intent.Action;
			switch (action)
			{
				case "Com.Lsretail.Omni.Pos.TransactionUpdated":
					UpdateDrawer();
					break;
			}
		}

		/// <summary>
		/// Builds three headed groups (actions, a second group with return and tender lines, and
		/// lookup). The subtitles show the current manual discount. An amount is shown only when it
		/// is above zero, and a percentage whenever the entry type is percentage.
		/// </summary>
		protected override List<RetailPosDrawerAdapter.DrawerMenuItem> CreateItems()
		{
			string discountDetails = string.Empty;
			string discountDetailsPercent = string.Empty;
			if (AppData.Transaction != null && AppData.Transaction.ManualDiscount != null)
			{
				Discount d = AppData.Transaction.ManualDiscount;
				if (d.EntryType == DiscountEntryType.Amount && d.Amount.Value > 0)
					discountDetails = string.Format(GetString(Resource.String.RetailPosTotalDiscountDetailsAmount), new LSRetail.Omni.Domain.DataModel.Base.Retail.Money(d.Amount.Value, AppData.Transaction.Terminal.Store.Currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(this)));
				if (d.EntryType == DiscountEntryType.Percentage)
					discountDetailsPercent = string.Format(GetString(Resource.String.RetailPosTotalDiscountDetailsPercent), d.Percentage);
			}

			var items = new List<RetailPosDrawerAdapter.DrawerMenuItem>();
			items.Add(new RetailPosDrawerAdapter.DrawerMenuItem
			{
				Title = Resources.GetString(Resource.String.PosActions),
				IsHeader = true
			});
			items.Add(new RetailPosDrawerAdapter.DrawerMenuItem
			{
				Title = Resources.GetString(Resource.String.RetailPosVoid),
				Image = Resource.Drawable.close_cart,
				ActionType = (int)PosActionTypes.Void,
				IsEnabled = true
			});
			items.Add(new RetailPosDrawerAdapter.DrawerMenuItem
			{
				Title = Resources.GetString(Resource.String.RetailPosTotalDiscount),
				Subtitle = discountDetailsPercent,
				Image = Resource.Drawable.discount,
				ActionType = (int)PosActionTypes.DiscountPercentage,
				IsEnabled = true
			});
			items.Add(new RetailPosDrawerAdapter.DrawerMenuItem
			{
				Title = Resources.GetString(Resource.String.RetailPosTotalDiscountDetails),
				Subtitle = discountDetails,
				Image = Resource.Drawable.discount_percent_icon,
				ActionType = (int)PosActionTypes.DiscountAmount,
				IsEnabled = true
			});
			items.Add(new RetailPosDrawerAdapter.DrawerMenuItem
			{
				Title = Resources.GetString(Resource.String.PosSuspend),
				Image = Resource.Drawable.suspend,
				ActionType = (int)PosActionTypes.Suspend,
				IsEnabled = AppData.NetworkManagerGetCurrent(this).IsConnected
			});
			items.Add(new RetailPosDrawerAdapter.DrawerMenuItem
			{
				Title = Resources.GetString(Resource.String.RetailPosMaster),
				IsHeader = true
			});		
			items.Add(new RetailPosDrawerAdapter.DrawerMenuItem
			{
				Title = Resources.GetString(Resource.String.RetailPosReturn),
				Image = Resource.Drawable.PosOrderList5,
				ActionType = (int)PosActionTypes.Return,
				IsEnabled = true
			});
			items.Add(new RetailPosDrawerAdapter.DrawerMenuItem
			{
				Title = Resources.GetString(Resource.String.PosTenderLines),
				Image = Resource.Drawable.giftcardballance2,
				ActionType = (int)PosActionTypes.TenderLines,
				IsEnabled = true
			});
			items.Add(new RetailPosDrawerAdapter.DrawerMenuItem
			{
				Title = Resources.GetString(Resource.String.PosMaster),
				IsHeader = true
			});
			items.Add(new RetailPosDrawerAdapter.DrawerMenuItem
			{
				Title = Resources.GetString(Resource.String.OmniLookup),
				Image = Resource.Drawable.omni_search_logo,
				ActionType = (int)PosActionTypes.Lookup,
				IsEnabled = true
			});
			return items;
		}

		/// <summary>
		/// Back does not leave the screen. It asks to void the transaction, and only a confirmed
		/// void navigates home.
		/// </summary>
		public override void OnBackPressed()
		{
			VoidTransaction();
		}

		/// <summary>
		/// Lets fragments open a screen. On a tablet with the UseLandscape preference set, the four
		/// listed classes are shown as detail fragments that receive the intent's extras, and any
		/// other class opens nothing in that mode. Otherwise the intent is started as an activity
		/// from the calling fragment.
		/// </summary>
		public void StartActivity(PosFragment fragment, Intent intent, System.Type classType)
		{
			if (IsTablet && PreferenceUtils.GetBool(this, "UseLandscape", false))
			{
				if (classType == typeof(RetailItemActivity))
				{
					RetailItemFragment retailItemFragment = RetailItemFragment.NewInstance(false);
					retailItemFragment.Arguments = intent.Extras;
					ReplaceDetailFragment(retailItemFragment);
				}
				else if (classType == typeof(LoyaltyOrCustomerActivity))
				{
					LoyaltyOrCustomerFragment customerOrLoyaltyFragment = LoyaltyOrCustomerFragment.NewInstance();
					customerOrLoyaltyFragment.Arguments = intent.Extras;
					ReplaceDetailFragment(customerOrLoyaltyFragment);
				}
				else if (classType == typeof(PluMenuActivity))
				{
					PluMenuFragment pluMenuFragment = PluMenuFragment.NewInstance();
					pluMenuFragment.Arguments = intent.Extras;
					ReplaceDetailFragment(pluMenuFragment);
				}

				else if (classType == typeof(RetailItemSearchActivity))
				{
					RetailItemSearchFragment itemsFragment = RetailItemSearchFragment.NewInstance(false, RetailItemSearchFragment.RetailItemSearchMode.ItemSearch);
					itemsFragment.Arguments = intent.Extras;
					ReplaceDetailFragment(itemsFragment);
				}
			} 
			else
			{
				intent.SetClass(this, classType);
				fragment.StartActivity(intent);
			}
		}


		/// <summary>
		/// Runs the chosen drawer action and then always closes the drawer, whatever the action.
		/// </summary>
		protected override void ItemSelected(int actionType)
		{
			var type = (PosActionTypes)actionType;
			switch (type)
			{
				case PosActionTypes.Void:
					VoidTransaction();
					break;
				case PosActionTypes.DiscountPercentage:
					Intent intentDiscPercentage = new Intent();
					intentDiscPercentage.SetClass(this, typeof(NumpadActivity));
					// Pre-fills the numpad only when an existing percentage manual discount is
					// above zero, so the clerk edits the current value instead of starting from
					// empty.
					if (AppData.Transaction != null && AppData.Transaction.TotalDiscount != null && AppData.Transaction.ManualDiscount != null
						&& AppData.Transaction.ManualDiscount.EntryType == DiscountEntryType.Percentage && AppData.Transaction.ManualDiscount.Percentage > 0)
					{
						intentDiscPercentage.PutExtra("NumpadDefaultAmount", AppData.Transaction.ManualDiscount.Percentage.ToString());
					}
					// Whole-number input, so the percentage comes back without decimals.
					intentDiscPercentage.PutExtra("NumpadMode", (int)NumpadFragment.NumpadMode.QtyNoDecimalPlacesInput);
					intentDiscPercentage.PutExtra("NumpadTitle", Resources.GetString(Resource.String.RetailPosTotalDiscount));
					intentDiscPercentage.PutExtra("NumpadPrompt", Resources.GetString(Resource.String.RetailPosTotalDiscountPercentPrompt));
					StartActivityForResult(intentDiscPercentage, TotalDiscountPercentResult);
					break;
				case PosActionTypes.DiscountAmount:
					Intent intentDiscAmount = new Intent();
					intentDiscAmount.SetClass(this, typeof(NumpadActivity));
					// Same pre-fill rule as the percentage case, but for an amount entry above
					// zero.
					if (AppData.Transaction != null && AppData.Transaction.TotalDiscount != null && AppData.Transaction.ManualDiscount != null
						&& AppData.Transaction.ManualDiscount.EntryType == DiscountEntryType.Amount && AppData.Transaction.ManualDiscount.Amount.Value > 0)
					{
						intentDiscAmount.PutExtra("NumpadDefaultAmount", AppData.Transaction.ManualDiscount.Amount.Value.ToString());
					}
					intentDiscAmount.PutExtra("NumpadMode", (int)NumpadFragment.NumpadMode.CurrencyInput);
					intentDiscAmount.PutExtra("NumpadTitle", Resources.GetString(Resource.String.RetailPosTotalDiscountDetails));
					intentDiscAmount.PutExtra("NumpadPrompt", Resources.GetString(Resource.String.RetailPosTotalDiscountAmountPrompt));
					StartActivityForResult(intentDiscAmount, TotalDiscountAmountResult);
					break;
				case PosActionTypes.Suspend:
					if (AppData.NetworkManagerGetCurrent(this).IsConnected)
					{
						SuspendTransaction();
					}
					break;
				case PosActionTypes.Lookup:
					var intentSearch = new Intent();
					intentSearch.SetClass(this, typeof(RetailItemSearchActivity));
					intentSearch.PutExtra("SearchMode", (int)RetailItemSearchFragment.RetailItemSearchMode.ItemLookup);
					StartActivity(intentSearch);
					break;
				case PosActionTypes.Return:
					// Runs directly on the model without navigation; the transaction broadcasts
					// are what refresh the views afterwards.
					transactionModel.ReturnNextSaleLine();
					break;
				case PosActionTypes.TenderLines:
					var intentTenderLines = new Intent();
					intentTenderLines.SetClass(this, typeof(TenderLineActivity));
					StartActivity(intentTenderLines);
					break;
			}
			CloseDrawer();
		}

		/// <summary>
		/// Goes home only when the remote suspend reports success; on failure the clerk stays on
		/// the sale.
		/// </summary>
		private async void SuspendTransaction()
		{
            if (await transactionModel.SuspendTransactionRemotelyWithDialog())
            {
				Intent intent = new Intent();
				intent.SetClass(this, typeof(RetailHomeActivity));
				intent.AddFlags(ActivityFlags.ClearTop);
				intent.AddFlags(ActivityFlags.SingleTop);
				StartActivity(intent);					
			}
		}

		/// <summary>
		/// The model asks for confirmation itself; a declined or failed void keeps the current
		/// screen.
		/// </summary>
		private async void VoidTransaction()
		{
            if (await transactionModel.VoidTransactionWithConfirmation())
            {
				Intent intent = new Intent();
                intent.SetClass(this, typeof(RetailHomeActivity));
				intent.AddFlags(ActivityFlags.ClearTop);
				intent.AddFlags(ActivityFlags.SingleTop);
				StartActivity(intent);
			}

		}

		/// <summary>
		/// Rebuilds the drawer so the Suspend entry's enabled state follows connectivity.
		/// </summary>
		protected override void NetworkChanged(bool isConnected)
		{
			base.NetworkChanged(isConnected);
			UpdateDrawer();
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (requestCode == TotalDiscountPercentResult && resultCode == Result.Ok)
			{
				decimal discount = 0;
				// A result that cannot be parsed leaves discount at 0, and 0 is then passed on as
				// the requested discount.
				decimal.TryParse(data.Extras.GetString("NumpadResult"), out discount);
				TotalDiscountPercent(discount);
			}

			if (requestCode == TotalDiscountAmountResult && resultCode == Result.Ok)
			{
				decimal discount = 0;
				decimal.TryParse(data.Extras.GetString("NumpadResult"), out discount);
				TotalDiscountAmount(discount);
			}
		}

		/// <summary>
		/// Turns the staff percentage limit into a money limit. For example, a 10 percent limit on
		/// a gross amount of 200 gives 20, so an amount of 25 needs manager approval and 15 does
		/// not. A permission dialog that does not return Ok cancels the change.
		/// </summary>
		private async void TotalDiscountAmount(decimal amount)
		{
            if (AppData.TerminalGetCurrent(this).Staff.MaxTotalDiscountPercent() / 100 * AppData.Transaction.GrossAmount.Value < amount)
			{
				AsyncDialog permissionDialog = new ManagerPermissionDialog(this, PermissionEntry.MaxTotalDiscountPerecent);
				if (await permissionDialog.Show() != AsyncDialog.PosDialogResult.Ok) { return; }
			}

            transactionModel.SetTransactionTotalDiscountAmount(amount);
		}

        private async void TotalDiscountPercent(decimal discount)
        {
            // Compares the percent directly with the staff limit. For example, a 10 limit lets 10
            // through without approval, while 12 opens the manager dialog.
            if (AppData.TerminalGetCurrent(this).Staff.MaxTotalDiscountPercent() < discount)
            {
                AsyncDialog permissionDialog = new ManagerPermissionDialog(this, PermissionEntry.MaxTotalDiscountPerecent);
                if (await permissionDialog.Show() != AsyncDialog.PosDialogResult.Ok) { return; }
            }
            transactionModel.SetTransactionManualDiscountPercent(discount);
        }
	}
}
