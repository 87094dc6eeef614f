/*
 * Takes a receipt number typed into a text box, scanned by the device scanner, or read with the
 * camera, and opens the return activity for it. Each of the three inputs ends in ReturnByReceipt.
 * The options menu supplies the camera scan action.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Presentation.Activities.RetailPosReturn;
using Presentation.Activities.Base;
using Presentation.Utils.Utils;
using Presentation.Views;
using ZXing.Mobile;

namespace Presentation.Activities.ReturnByReceipt
{
	public class ReturnByReceiptFragment : PosFragment, View.IOnClickListener
	{
		private EditText searchEditText;
		private ColoredButton searchButton;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			HasOptionsMenu = true;
			// Enabled here so scans from the device scanner reach BarcodeScanned in this fragment.
			HasBarcodeScanner = true;

			View view = ViewUtils.Inflate(inflater, Resource.Layout.ReturnByReceipt, null, true);

			searchEditText = view.FindViewById<EditText>(Resource.Id.searchEditText);
			searchButton = view.FindViewById<ColoredButton>(Resource.Id.searchButton);

			searchButton.SetOnClickListener(this);

			return view;
		}

		public void OnClick(View v)
		{
			var id = v.Id;
			if (id == Resource.Id.searchButton)
			{
				ReturnByReceipt(searchEditText.Text);
			}
		}
		#region Menu Item Listeners

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			base.OnCreateOptionsMenu(menu, inflater);
			inflater.Inflate(Resource.Menu.fragment_search, menu);
		}
		#endregion

		private void ReturnByReceipt(string receiptNumber)
		{
			// Empty input is ignored, so a blank search or empty scan opens nothing.
			if (string.IsNullOrEmpty(receiptNumber)) { return; }

			var intent = new Intent();
			intent.SetClass(Activity, typeof(RetailPosReturnActivity));
			// The receipt number is passed under the TransactionId key that the return activity
			// reads.
			intent.PutExtra("TransactionId", receiptNumber);
			StartActivity(intent);
		}

		protected override void BarcodeScanned(string code, MelveDex.Engine.Domain.BarcodeReader.BarcodeType type)
		{
			ReturnByReceipt(code);
		}

		/// <summary>
		/// Uses the device camera through ZXing, limited to the formats the app supports. A
		/// cancelled scan or empty text does nothing; a result is passed to HandleBarcodeScanned
		/// with its format converted to the app's barcode type.
		/// </summary>
		private async void ScanBarcode()
		{
			var scanningOptions = new MobileBarcodeScanningOptions();
			scanningOptions.PossibleFormats = CameraBarcodeScannerUtils.GetSupportedBarcodeFormats();

			MobileBarcodeScanner.Initialize(Activity.Application);
			MobileBarcodeScanner scanner = new MobileBarcodeScanner();
			var barcode = await scanner.Scan(scanningOptions);

			if (barcode != null && !string.IsNullOrEmpty(barcode.Text))
			{
				HandleBarcodeScanned(barcode.Text, CameraBarcodeScannerUtils.BarcodeFormatToBarcodeType(barcode.BarcodeFormat));
			}
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			var id = item.ItemId;

			// The barcode menu item comes from the fragment_search menu inflated above.
			if (id == Resource.Id.barcode)
			{
				ScanBarcode();
			}

			return base.OnOptionsItemSelected(item);
		}
	}
}
