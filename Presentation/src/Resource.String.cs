/*
 * Holds the Android string resource ids as int constants in the nested class Resource.String,
 * which merges with the other partial declarations of Resource such as Layout and Menu. Its static
 * constructor calls Android.Runtime.ResourceIdManager.UpdateIdValues when the type is initialized,
 * and its private constructor stops instances, so the ids are reached only as
 * Resource.String.Name. The constants are listed in ordinal name order, not value order, and all
 * lie between 2131427328 and 2131427825, clear of the Layout ids 2130903040 to 2130903174 and the
 * Menu ids 2131623936 to 2131623949. Warning CS1591, missing XML comments on public members, is
 * off until the closing restore.
 */
#pragma warning disable 1591

namespace Presentation {
	
	
	/// <summary>
	///  Application and platform resources accessor.
	/// </summary>
	public partial class Resource
	{
		
		public partial class String
		{
			
			/// <summary>
			/// Runs once, when the runtime first initializes Resource.String. The ids below are
			/// const, and C# copies a const value into each caller as a literal, so reading
			/// Resource.String.Add does not run this constructor, and a caller keeps the value it
			/// was built with until it is recompiled.
			/// </summary>
			static String()
			{
				// Resolved from the Presentation namespace outward, unlike the global::-qualified
				// call in the Layout and Menu static constructors, so a type or namespace named
				// Android declared inside Presentation would be bound here instead of the
				// runtime's.
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Declaration order is by name, so neighbouring lines are not neighbouring values:
			/// Add, first here, is 2131427407, while the lowest id, abc_action_bar_home_description
			/// at 2131427328, comes near the end. Code must name the constant it wants and never
			/// derive one id from another by arithmetic.
			/// </summary>
			public const int Add = 2131427407;
			
			/// <summary>
			/// ApplicationName (2131427370) and app_name (2131427391) are different ids; swapping
			/// one for the other selects a different string resource.
			/// </summary>
			public const int ApplicationName = 2131427370;
			
			public const int ApplicationTitle = 2131427393;
			
			/// <summary>
			/// The BaseModel* ids fill 2131427739 through 2131427783. Within that block
			/// BaseModelUndertenderingNotAllowedError, declared last, has the lowest value,
			/// 2131427739, and BaseModelCouldNotFinishSession, sixth in the list, the highest,
			/// 2131427783.
			/// </summary>
			public const int BaseModelBatteryTooLow = 2131427774;
			
			public const int BaseModelConfigurationError = 2131427775;
			
			/// <summary>
			/// Values inside one prefix jump about: BaseModelBatteryTooLow 2131427774 and
			/// BaseModelConfigurationError 2131427775 are consecutive, but BaseModelConnectionLost,
			/// on the next line, falls back to 2131427768.
			/// </summary>
			public const int BaseModelConnectionLost = 2131427768;
			
			public const int BaseModelContactSearchError = 2131427744;
			
			public const int BaseModelCouldNotConnect = 2131427771;
			
			public const int BaseModelCouldNotFinishSession = 2131427783;
			
			public const int BaseModelCouldNotParseData = 2131427776;
			
			public const int BaseModelCouldNotStartSession = 2131427782;
			
			public const int BaseModelCustomerSearchError = 2131427758;
			
			public const int BaseModelDeviceIsBusy = 2131427769;
			
			public const int BaseModelDeviceNotPaired = 2131427770;
			
			public const int BaseModelEmailReceiptError = 2131427745;
			
			public const int BaseModelGenericError = 2131427746;
			
			public const int BaseModelGetExceptionsError = 2131427762;
			
			public const int BaseModelGetItemByBarcodeError = 2131427763;
			
			public const int BaseModelGetItemImageError = 2131427747;
			
			public const int BaseModelGetItemPriceError = 2131427748;
			
			public const int BaseModelGetItemsByItemSearchError = 2131427764;
			
			public const int BaseModelGetItemsError = 2131427765;
			
			public const int BaseModelGetItemsInStockError = 2131427749;
			
			public const int BaseModelGetLoyaltyContactError = 2131427750;
			
			public const int BaseModelGetPLUMenuItemsError = 2131427766;
			
			public const int BaseModelGetSavedTransactionError = 2131427753;
			
			public const int BaseModelGetTaxSetupError = 2131427767;
			
			public const int BaseModelGetTenderError = 2131427761;
			
			public const int BaseModelGetTerminalOrStoreError = 2131427760;
			
			public const int BaseModelIncorrectPin = 2131427772;
			
			public const int BaseModelInvalidArguments = 2131427779;
			
			public const int BaseModelLoginUserError = 2131427759;
			
			public const int BaseModelNetworkCommunicationError = 2131427742;
			
			public const int BaseModelNoSession = 2131427778;
			
			public const int BaseModelNotSupported = 2131427781;
			
			public const int BaseModelOvertenderingExceedsAllowedLimitError = 2131427741;
			
			public const int BaseModelOvertenderingNotAllowedError = 2131427740;
			
			public const int BaseModelPairingError = 2131427773;
			
			public const int BaseModelPostTransactionError = 2131427751;
			
			public const int BaseModelPrintReceiptError = 2131427752;
			
			public const int BaseModelRegistrationError = 2131427754;
			
			public const int BaseModelSessionInOProgress = 2131427777;
			
			public const int BaseModelSuspendTransactionError = 2131427755;
			
			public const int BaseModelSuspendedTransactionNotFoundError = 2131427743;
			
			public const int BaseModelTransactionCalcError = 2131427756;
			
			public const int BaseModelTransactionNotFound = 2131427780;
			
			public const int BaseModelTransactionSearchError = 2131427757;
			
			public const int BaseModelUndertenderingNotAllowedError = 2131427739;
			
			/// <summary>
			/// Cancel belongs to the block of short shared words from Settings at 2131427394 to
			/// NotConnected at 2131427420, which also holds Ok 2131427398, Yes 2131427402 and No
			/// 2131427403; these sit apart from the screen-prefixed groups.
			/// </summary>
			public const int Cancel = 2131427399;
			
			public const int CashBackCashBack = 2131427710;
			
			/// <summary>
			/// The Customer screen ids run from CustomerSearchTitle 2131427620 to
			/// CustomerClearFromTransaction 2131427626, while the two CustomerModel* ids below are
			/// 2131427824 and 2131427825, the highest values in the class.
			/// </summary>
			public const int CustomerClearFromTransaction = 2131427626;
			
			public const int CustomerModelLoadingCustomers = 2131427824;
			
			public const int CustomerModelSearchingCustomers = 2131427825;
			
			public const int CustomerSearchCustomerId = 2131427624;
			
			public const int CustomerSearchEmail = 2131427622;
			
			public const int CustomerSearchName = 2131427623;
			
			public const int CustomerSearchPhone = 2131427621;
			
			public const int CustomerSearchTitle = 2131427620;
			
			public const int CustomerTitle = 2131427625;
			
			public const int Done = 2131427400;
			
			/// <summary>
			/// Error (2131427404) and Warning (2131427405) are the plain words; each specific
			/// failure text has its own id under a prefix such as BaseModel or TransactionModel.
			/// </summary>
			public const int Error = 2131427404;
			
			public const int ErrorLogSaved = 2131427469;
			
			/// <summary>
			/// C# names are case-sensitive, so Hello (2131427369) and hello (2131427390) are two
			/// constants with different values, as are Ok (2131427398) and ok (2131427367). A wrong
			/// capital still compiles and picks the other resource.
			/// </summary>
			public const int Hello = 2131427369;
			
			/// <summary>
			/// Like every member here this is the id of a string resource, not the text it names;
			/// the text has to be fetched through an Android resource lookup with this int.
			/// </summary>
			public const int HockeyAppId = 2131427392;
			
			public const int Info = 2131427406;
			
			public const int Item = 2131427396;
			
			/// <summary>
			/// JournalNoCardReceiptsToPrint, 2131427560, lies inside the RetailHome* values,
			/// between RetailHomeJournalNumberOfItems 2131427559 and RetailHomeFunctionsTitle
			/// 2131427561, even though its name sorts it far from them.
			/// </summary>
			public const int JournalNoCardReceiptsToPrint = 2131427560;
			
			/// <summary>
			/// The Log* ids here run from LogExternalAccessory 2131427470 to LogApp 2131427473,
			/// right after ErrorLogSaved 2131427469, but LogOut, which sorts among them, is
			/// 2131427417 in the shared-word block.
			/// </summary>
			public const int LogApp = 2131427473;
			
			public const int LogCouldNotLoad = 2131427471;
			
			public const int LogCouldNotSend = 2131427472;
			
			public const int LogExternalAccessory = 2131427470;
			
			public const int LogOut = 2131427417;
			
			/// <summary>
			/// The 33 Login* ids take every value from LoginUsername 2131427436 to
			/// LoginEnterPassword 2131427468, one id each.
			/// </summary>
			public const int LoginBarcode = 2131427463;
			
			public const int LoginCheckingDB = 2131427444;
			
			public const int LoginCurrency = 2131427449;
			
			public const int LoginCustomer = 2131427450;
			
			public const int LoginDiscount = 2131427451;
			
			public const int LoginEnterPassword = 2131427468;
			
			public const int LoginExtendedVariantValue = 2131427461;
			
			public const int LoginItem = 2131427464;
			
			public const int LoginItemCategory = 2131427452;
			
			public const int LoginItemVariantRegistration = 2131427462;
			
			public const int LoginLicenceInvalid = 2131427443;
			
			public const int LoginLicenceOnAnotherDevice = 2131427442;
			
			public const int LoginLicenceValidFor = 2131427440;
			
			public const int LoginLoggingIn = 2131427447;
			
			public const int LoginLogin = 2131427438;
			
			public const int LoginPassword = 2131427437;
			
			public const int LoginPlu = 2131427460;
			
			public const int LoginPrice = 2131427465;
			
			public const int LoginProductGroup = 2131427453;
			
			public const int LoginReplicationError = 2131427446;
			
			public const int LoginStaff = 2131427454;
			
			public const int LoginStore = 2131427455;
			
			public const int LoginStoreTenderType = 2131427456;
			
			public const int LoginStoreTerminalMismatch = 2131427445;
			
			public const int LoginSynchronizing = 2131427448;
			
			public const int LoginSystemSettings = 2131427466;
			
			public const int LoginTaxSetup = 2131427457;
			
			public const int LoginTenderType = 2131427458;
			
			public const int LoginTerminal = 2131427467;
			
			public const int LoginTrialLicenceExpired = 2131427441;
			
			public const int LoginUnitOfMeasure = 2131427459;
			
			public const int LoginUsername = 2131427436;
			
			public const int LoginVerifyingLicense = 2131427439;
			
			/// <summary>
			/// The LoyaltyContact* screen ids span 2131427627 (LoyaltyContactTitle) to 2131427657
			/// (LoyaltyContactSearchCardId); the LoyaltyTransactionDetail* ids continue the run at
			/// 2131427658 to 2131427666.
			/// </summary>
			public const int LoyaltyContactAddToTransaction = 2131427637;
			
			public const int LoyaltyContactClubOffers = 2131427633;
			
			public const int LoyaltyContactContact = 2131427628;
			
			public const int LoyaltyContactCoupons = 2131427631;
			
			/// <summary>
			/// Among the create ids, the field labels run 2131427641 to 2131427646, and the *Empty
			/// and PasswordMustMatch ids follow at 2131427648 to 2131427652, after
			/// LoyaltyContactCreateCreatingContact at 2131427647.
			/// </summary>
			public const int LoyaltyContactCreateConfirmPassword = 2131427644;
			
			public const int LoyaltyContactCreateCreatingContact = 2131427647;
			
			public const int LoyaltyContactCreateEmail = 2131427642;
			
			public const int LoyaltyContactCreateEmailEmpty = 2131427649;
			
			public const int LoyaltyContactCreateFirstName = 2131427646;
			
			public const int LoyaltyContactCreateFirstNameEmpty = 2131427652;
			
			public const int LoyaltyContactCreatePassword = 2131427643;
			
			public const int LoyaltyContactCreatePasswordEmpty = 2131427650;
			
			public const int LoyaltyContactCreatePasswordMustMatch = 2131427651;
			
			public const int LoyaltyContactCreatePasswordPolicy = 2131427645;
			
			public const int LoyaltyContactCreateTitle = 2131427640;
			
			public const int LoyaltyContactCreateUsername = 2131427641;
			
			public const int LoyaltyContactCreateUsernameEmpty = 2131427648;
			
			public const int LoyaltyContactGeneralOffers = 2131427635;
			
			public const int LoyaltyContactGeneralPoints = 2131427636;
			
			public const int LoyaltyContactLoadingTransaction = 2131427639;
			
			public const int LoyaltyContactMemberOffers = 2131427634;
			
			/// <summary>
			/// The three LoyaltyContactModel* ids, 2131427821 to 2131427823, sit between UserModel*
			/// (2131427819, 2131427820) and CustomerModel* (2131427824, 2131427825), far from the
			/// LoyaltyContact screen ids.
			/// </summary>
			public const int LoyaltyContactModelLoadingLoyaltyContact = 2131427821;
			
			public const int LoyaltyContactModelLoyaltyContactInQRCodeNotFound = 2131427823;
			
			public const int LoyaltyContactModelSearchingLoyaltyContacts = 2131427822;
			
			public const int LoyaltyContactOffersAndCoupons = 2131427629;
			
			public const int LoyaltyContactPointOffers = 2131427632;
			
			public const int LoyaltyContactRemoveFromTransaction = 2131427638;
			
			public const int LoyaltyContactSearchCardId = 2131427657;
			
			public const int LoyaltyContactSearchEmail = 2131427655;
			
			public const int LoyaltyContactSearchName = 2131427656;
			
			public const int LoyaltyContactSearchPhone = 2131427654;
			
			public const int LoyaltyContactSearchTitle = 2131427653;
			
			public const int LoyaltyContactTitle = 2131427627;
			
			public const int LoyaltyContactTransactions = 2131427630;
			
			/// <summary>
			/// Values here run opposite to name order: LoyaltyOrCustomerFindLoyaltyContact is
			/// 2131427618 and LoyaltyOrCustomerFindCustomer 2131427619, just before
			/// CustomerSearchTitle at 2131427620.
			/// </summary>
			public const int LoyaltyOrCustomerFindCustomer = 2131427619;
			
			public const int LoyaltyOrCustomerFindLoyaltyContact = 2131427618;
			
			public const int LoyaltyTransactionDetailItemDiscount = 2131427661;
			
			public const int LoyaltyTransactionDetailItemQty = 2131427659;
			
			public const int LoyaltyTransactionDetailItemTitle = 2131427658;
			
			public const int LoyaltyTransactionDetailItemTotal = 2131427660;
			
			public const int LoyaltyTransactionDetailTotalItemDiscount = 2131427665;
			
			public const int LoyaltyTransactionDetailTotalItemTotal = 2131427664;
			
			public const int LoyaltyTransactionDetailTotalItemTotalWithoughVat = 2131427662;
			
			public const int LoyaltyTransactionDetailTotalItemUnknownTenderType = 2131427666;
			
			public const int LoyaltyTransactionDetailTotalItemVat = 2131427663;
			
			/// <summary>
			/// ManagerPermissionNeeded is 2131427728 and the ten specific ManagerPermission* ids
			/// follow it up to ManagerPermissionDiscountPermission at 2131427738, one below the
			/// first BaseModel* value.
			/// </summary>
			public const int ManagerPermissionAddPaymentPermission = 2131427731;
			
			public const int ManagerPermissionDiscountPermission = 2131427738;
			
			public const int ManagerPermissionFloatDeclerationPermission = 2131427736;
			
			public const int ManagerPermissionNeeded = 2131427728;
			
			public const int ManagerPermissionPriceOverridePermission = 2131427737;
			
			public const int ManagerPermissionReturnInTransactionPermission = 2131427733;
			
			public const int ManagerPermissionSuspendTransactionPermission = 2131427732;
			
			public const int ManagerPermissionTenderDeclerationPermission = 2131427735;
			
			public const int ManagerPermissionVoidLinePermission = 2131427730;
			
			public const int ManagerPermissionVoidTransactionPermission = 2131427729;
			
			public const int ManagerPermissionXYZReportPermission = 2131427734;
			
			/// <summary>
			/// The Menu* string ids, 2131427717 to 2131427727, are text ids, not the ids in
			/// Resource.Menu, which start at 2131623936; passing one where the other is expected
			/// refers to a different kind of resource.
			/// </summary>
			public const int MenuCreateLoyaltyContact = 2131427722;
			
			public const int MenuCustomer = 2131427720;
			
			public const int MenuEmailReceipt = 2131427727;
			
			public const int MenuErrorLog = 2131427718;
			
			public const int MenuPluMenu = 2131427721;
			
			public const int MenuPrintCustomerReceipts = 2131427725;
			
			public const int MenuPrintMerchantReceipts = 2131427726;
			
			public const int MenuScan = 2131427717;
			
			public const int MenuSearch = 2131427719;
			
			public const int MenuSendDatabase = 2131427724;
			
			public const int MenuSendLog = 2131427723;
			
			public const int No = 2131427403;
			
			public const int NotConnected = 2131427420;
			
			/// <summary>
			/// The OfflineTransactions* ids are 2131427574 to 2131427577;
			/// RetailHomeFunctionsOfflineTransactions is a separate id at 2131427563 inside the
			/// RetailHome* range.
			/// </summary>
			public const int OfflineTransactionsEmailNotSent = 2131427577;
			
			public const int OfflineTransactionsSendTransactions = 2131427574;
			
			public const int OfflineTransactionsTransactionHasBeenPosted = 2131427575;
			
			public const int OfflineTransactionsTransactionHasNotBeenPosted = 2131427576;
			
			public const int Ok = 2131427398;
			
			public const int OpenInventory = 2131427415;
			
			/// <summary>
			/// Payment (2131427397) and PaymentPayment (2131427670) are distinct ids even though
			/// the names overlap.
			/// </summary>
			public const int Payment = 2131427397;
			
			/// <summary>
			/// The 41 Payment* ids fill every value from PaymentSubtotal 2131427667 to
			/// PaymentZeroPoints 2131427707; the Signature*, CashBack, SuspendedTransactionsTitle,
			/// Tender* and Menu* ids follow from 2131427708.
			/// </summary>
			public const int PaymentApproved = 2131427689;
			
			public const int PaymentAuthenticatingPayment = 2131427692;
			
			public const int PaymentAuthenticatingRefund = 2131427693;
			
			public const int PaymentBalance = 2131427671;
			
			public const int PaymentCancelled = 2131427690;
			
			public const int PaymentCouldNotConnectToPed = 2131427702;
			
			public const int PaymentDeclined = 2131427691;
			
			public const int PaymentDiscount = 2131427668;
			
			public const int PaymentDontSent = 2131427685;
			
			public const int PaymentEmailCannotCalculate = 2131427679;
			
			public const int PaymentEmailReceiptPromptMessage = 2131427687;
			
			public const int PaymentEmailReceiptPromptTitle = 2131427686;
			
			public const int PaymentEmailReceiptTryAgain = 2131427688;
			
			public const int PaymentEnterAmount = 2131427672;
			
			public const int PaymentGetTransactionFailed = 2131427701;
			
			public const int PaymentGettingTransaction = 2131427695;
			
			public const int PaymentLostConnectionToPedMidPayment = 2131427703;
			
			public const int PaymentLostConnectionToPedMidVoid = 2131427704;
			
			public const int PaymentLowestAcceptedDenominator = 2131427680;
			
			public const int PaymentLowestAcceptedOvertenderingDenominator = 2131427681;
			
			public const int PaymentPayCard = 2131427675;
			
			public const int PaymentPayCash = 2131427673;
			
			public const int PaymentPayPoints = 2131427674;
			
			public const int PaymentPayment = 2131427670;
			
			public const int PaymentPaymentFailed = 2131427696;
			
			public const int PaymentPrintCustomerReceipt = 2131427698;
			
			public const int PaymentPrintReceiptPromptMessage = 2131427683;
			
			public const int PaymentPrintReceiptPromptTitle = 2131427682;
			
			public const int PaymentPrintReceiptTryAgain = 2131427684;
			
			public const int PaymentPrintingPaymentReceipts = 2131427699;
			
			public const int PaymentPrintingReceiptRetry = 2131427700;
			
			public const int PaymentProblemWithLastPedTransaction = 2131427705;
			
			public const int PaymentRecoveringTransaction = 2131427706;
			
			public const int PaymentRefundCard = 2131427678;
			
			public const int PaymentRefundCash = 2131427677;
			
			public const int PaymentSendToRefister = 2131427676;
			
			public const int PaymentSubtotal = 2131427667;
			
			public const int PaymentTax = 2131427669;
			
			public const int PaymentVoidPaymentFailed = 2131427697;
			
			public const int PaymentVoidingPayment = 2131427694;
			
			public const int PaymentZeroPoints = 2131427707;
			
			/// <summary>
			/// PluMenuTitle (2131427582) is a string id; the PluMenuScreen constant in
			/// Resource.Layout (2130903134) names a layout, and the two are not interchangeable.
			/// </summary>
			public const int PluMenuTitle = 2131427582;
			
			/// <summary>
			/// The PosTotal* ids, 2131427599 to 2131427603, continue straight after the RetailPos*
			/// run and come before RetailItemDetailVoid at 2131427604.
			/// </summary>
			public const int PosTotalAllVoided = 2131427603;
			
			public const int PosTotalApprox = 2131427602;
			
			public const int PosTotalDiscount = 2131427600;
			
			public const int PosTotalItems = 2131427599;
			
			public const int PosTotalTax = 2131427601;
			
			public const int Print = 2131427408;
			
			public const int QtyN = 2131427401;
			
			public const int Refresh = 2131427413;
			
			public const int Remove = 2131427412;
			
			/// <summary>
			/// RetailConnectingToPed (2131427422) and RetailHomeLogoff (2131427421) lie next to
			/// NotConnected 2131427420, not with the other RetailHome* ids at 2131427551 to
			/// 2131427568.
			/// </summary>
			public const int RetailConnectingToPed = 2131427422;
			
			public const int RetailHomeCouldNotRecover = 2131427558;
			
			public const int RetailHomeFunctions = 2131427555;
			
			public const int RetailHomeFunctionsFloatEntry = 2131427566;
			
			public const int RetailHomeFunctionsMustBeANumber = 2131427568;
			
			public const int RetailHomeFunctionsOfflineTransactions = 2131427563;
			
			public const int RetailHomeFunctionsReturnItems = 2131427562;
			
			public const int RetailHomeFunctionsTenderDeclaration = 2131427567;
			
			public const int RetailHomeFunctionsTitle = 2131427561;
			
			public const int RetailHomeFunctionsXReport = 2131427564;
			
			public const int RetailHomeFunctionsZReport = 2131427565;
			
			public const int RetailHomeJournal = 2131427554;
			
			public const int RetailHomeJournalNumberOfItems = 2131427559;
			
			public const int RetailHomeLogoff = 2131427421;
			
			public const int RetailHomeRecallTransaction = 2131427553;
			
			public const int RetailHomeRecoveringTransaction = 2131427556;
			
			public const int RetailHomeSale = 2131427551;
			
			public const int RetailHomeScanLookup = 2131427552;
			
			public const int RetailHomeXReportButtonClicked = 2131427557;
			
			/// <summary>
			/// The RetailItemDetail* ids run from RetailItemDetailVoid 2131427604 to
			/// RetailItemDetailEnterDiscountAmount 2131427617, and the LoyaltyOrCustomer* ids take
			/// the next two values.
			/// </summary>
			public const int RetailItemDetailDiscount = 2131427606;
			
			public const int RetailItemDetailEnterDiscountAmount = 2131427617;
			
			public const int RetailItemDetailEnterDiscountPercentige = 2131427616;
			
			public const int RetailItemDetailEnterNewPrice = 2131427613;
			
			public const int RetailItemDetailEnterNewQty = 2131427611;
			
			public const int RetailItemDetailLineDiscountAmount = 2131427615;
			
			public const int RetailItemDetailLineDiscountPercentige = 2131427614;
			
			public const int RetailItemDetailOutOfStock = 2131427609;
			
			public const int RetailItemDetailOverridePrice = 2131427612;
			
			public const int RetailItemDetailOverrideQty = 2131427610;
			
			public const int RetailItemDetailPricePerUnit = 2131427607;
			
			public const int RetailItemDetailStock = 2131427608;
			
			public const int RetailItemDetailUnvoid = 2131427605;
			
			public const int RetailItemDetailVoid = 2131427604;
			
			/// <summary>
			/// RetailItemLookupAddItemToTransaction is 2131427581, but RetailItemLookupTitle and
			/// RetailItemSearchTitle sit low at 2131427433 and 2131427432, next to the UserHint*
			/// ids.
			/// </summary>
			public const int RetailItemLookupAddItemToTransaction = 2131427581;
			
			public const int RetailItemLookupTitle = 2131427433;
			
			public const int RetailItemSearchTitle = 2131427432;
			
			/// <summary>
			/// The RetailPos* ids fill 2131427583 to 2131427598, from RetailPosDiscount to
			/// RetailPosCouponCount.
			/// </summary>
			public const int RetailPosCalculating = 2131427585;
			
			public const int RetailPosClickToRefreshContact = 2131427596;
			
			public const int RetailPosClickToRefreshCustomer = 2131427597;
			
			public const int RetailPosCouponCount = 2131427598;
			
			public const int RetailPosCurrentDiscountAmount = 2131427589;
			
			public const int RetailPosCurrentDiscountPercent = 2131427590;
			
			public const int RetailPosDiscount = 2131427583;
			
			public const int RetailPosEnterDiscountAmount = 2131427594;
			
			public const int RetailPosEnterDiscountPercent = 2131427595;
			
			public const int RetailPosItemLookup = 2131427592;
			
			public const int RetailPosReturnItem = 2131427593;
			
			public const int RetailPosSuspendTransaction = 2131427591;
			
			public const int RetailPosTotalDiscountAmount = 2131427588;
			
			public const int RetailPosTotalDiscountPercent = 2131427587;
			
			public const int RetailPosVoidTransaction = 2131427586;
			
			public const int RetailPosVoided = 2131427584;
			
			/// <summary>
			/// RetailScanLookupTitle, RetailScanLookupFindLoyaltyContact and
			/// RetailScanLookupItemLookup are 2131427578 to 2131427580, right after the
			/// OfflineTransactions* ids.
			/// </summary>
			public const int RetailScanLookupFindLoyaltyContact = 2131427579;
			
			public const int RetailScanLookupItemLookup = 2131427580;
			
			public const int RetailScanLookupTitle = 2131427578;
			
			/// <summary>
			/// Five ReturnByReceipt* ids, Title first at 2131427569, run to 2131427573, but
			/// ReturnByReceiptTransactionNotFound is 2131427800, between TransactionModel
			/// 2131427799 and TransactionModelStartingTransaction 2131427801.
			/// </summary>
			public const int ReturnByReceiptLoadingTransaction = 2131427572;
			
			public const int ReturnByReceiptNoItemsToReturn = 2131427573;
			
			public const int ReturnByReceiptScanOrEnterNumber = 2131427570;
			
			public const int ReturnByReceiptSearch = 2131427571;
			
			public const int ReturnByReceiptTitle = 2131427569;
			
			public const int ReturnByReceiptTransactionNotFound = 2131427800;
			
			/// <summary>
			/// Settings (2131427394) is a shared word; the Settings* ids proper start at
			/// SettingsGeneralSettings 2131427474 and end at SettingsPrintWidthMustBeANumber
			/// 2131427550, directly before RetailHomeSale 2131427551.
			/// </summary>
			public const int Settings = 2131427394;
			
			public const int SettingsApiKey = 2131427520;
			
			public const int SettingsAppDecimalFormat = 2131427496;
			
			public const int SettingsAppLanguage = 2131427495;
			
			public const int SettingsBatchSize = 2131427484;
			
			public const int SettingsBixilonSppSeries = 2131427543;
			
			public const int SettingsBuild = 2131427549;
			
			public const int SettingsCheckChangeError = 2131427537;
			
			public const int SettingsClearDB = 2131427491;
			
			public const int SettingsClearingDB = 2131427492;
			
			public const int SettingsConnection = 2131427522;
			
			public const int SettingsContinuousScanning = 2131427479;
			
			public const int SettingsDemo = 2131427503;
			
			public const int SettingsDeviceVersion = 2131427524;
			
			public const int SettingsDevices = 2131427475;
			
			public const int SettingsEnterPin = 2131427528;
			
			public const int SettingsEnvironment = 2131427519;
			
			public const int SettingsFullReplication = 2131427485;
			
			public const int SettingsGeneralSettings = 2131427474;
			
			public const int SettingsHostAddress = 2131427518;
			
			public const int SettingsIPAddress = 2131427506;
			
			public const int SettingsInvalidInput = 2131427525;
			
			public const int SettingsKeyIdentifier = 2131427523;
			
			public const int SettingsLocaleSettings = 2131427494;
			
			public const int SettingsLogLevel = 2131427500;
			
			public const int SettingsMerchantId = 2131427510;
			
			public const int SettingsNavPrintingStation = 2131427541;
			
			public const int SettingsOtherSettings = 2131427498;
			
			public const int SettingsPassword = 2131427517;
			
			public const int SettingsPedPrinter = 2131427542;
			
			public const int SettingsPedSettings = 2131427501;
			
			public const int SettingsPing = 2131427489;
			
			public const int SettingsPingingServer = 2131427490;
			
			public const int SettingsPort = 2131427507;
			
			public const int SettingsPrintReceiptsAfterPost = 2131427546;
			
			public const int SettingsPrintWidth = 2131427547;
			
			public const int SettingsPrintWidthMustBeANumber = 2131427550;
			
			/// <summary>
			/// The printer ids run from SettingsPrinterSettings 2131427538 up through
			/// SettingsPrintWidth 2131427547, and SettingsPrintWidthMustBeANumber closes the
			/// Settings block at 2131427550, after SettingsVersion and SettingsBuild.
			/// </summary>
			public const int SettingsPrinterSettings = 2131427538;
			
			public const int SettingsReceiptLineWidth = 2131427511;
			
			public const int SettingsRegister = 2131427526;
			
			public const int SettingsRegisterSuccess = 2131427529;
			
			public const int SettingsRegisterUnsuccessful = 2131427530;
			
			public const int SettingsReplicationsSettings = 2131427480;
			
			public const int SettingsRestartAppForChanges = 2131427497;
			
			public const int SettingsSaleId = 2131427521;
			
			public const int SettingsScanning = 2131427478;
			
			public const int SettingsSecondaryPort = 2131427508;
			
			public const int SettingsSelectPedDevice = 2131427502;
			
			public const int SettingsSelectPrinter = 2131427539;
			
			public const int SettingsSelectPrinterBluetooth = 2131427540;
			
			public const int SettingsSerialNumber = 2131427516;
			
			public const int SettingsServerSettings = 2131427486;
			
			public const int SettingsSoftwareManufacturer = 2131427515;
			
			public const int SettingsSoftwareName = 2131427514;
			
			public const int SettingsSoftwareVersion = 2131427513;
			
			public const int SettingsStoreId = 2131427481;
			
			public const int SettingsTerminalId = 2131427482;
			
			public const int SettingsTestConnection = 2131427534;
			
			public const int SettingsTestConnectionFailure = 2131427536;
			
			public const int SettingsTestConnectionSuccessful = 2131427535;
			
			public const int SettingsTimeout = 2131427488;
			
			public const int SettingsTraining = 2131427476;
			
			public const int SettingsTrainingMode = 2131427477;
			
			public const int SettingsUnintegrated = 2131427504;
			
			public const int SettingsUnregister = 2131427527;
			
			public const int SettingsUnregisterSuccess = 2131427532;
			
			public const int SettingsUnregisterUnsuccessful = 2131427533;
			
			public const int SettingsUnregisteringDevice = 2131427531;
			
			public const int SettingsUpdateFrequency = 2131427483;
			
			public const int SettingsUrl = 2131427487;
			
			public const int SettingsUrlChanged = 2131427493;
			
			public const int SettingsUseEcryption = 2131427509;
			
			public const int SettingsUseLandscape = 2131427499;
			
			public const int SettingsUserFieldOnReceipt = 2131427512;
			
			public const int SettingsVerifonePoint = 2131427505;
			
			public const int SettingsVersion = 2131427548;
			
			public const int SettingsZebraLinkOS = 2131427545;
			
			public const int SettingsZq110 = 2131427544;
			
			/// <summary>
			/// SignatureAccept and SignatureAuthorizationSignature are 2131427708 and 2131427709,
			/// immediately after the last Payment* id.
			/// </summary>
			public const int SignatureAccept = 2131427708;
			
			public const int SignatureAuthorizationSignature = 2131427709;
			
			/// <summary>
			/// The Splash* ids, 2131427434 and 2131427435, come just before LoginUsername at
			/// 2131427436.
			/// </summary>
			public const int SplashAppCanotRunWithoutPermissions = 2131427434;
			
			public const int SplashPleaseEnablePermissions = 2131427435;
			
			public const int StartingBarcodeScanner = 2131427419;
			
			public const int Status = 2131427409;
			
			public const int SuspendedTransactionsTitle = 2131427711;
			
			/// <summary>
			/// The Tender* ids here are 2131427712 to 2131427716, starting with
			/// TenderLinesNoTenderLines; TenderLines itself is 2131427414 in the shared-word block.
			/// </summary>
			public const int TenderCouldNotVoid = 2131427716;
			
			public const int TenderLines = 2131427414;
			
			public const int TenderLinesNoTenderLines = 2131427712;
			
			public const int TenderPrintReversalReceipt = 2131427715;
			
			public const int TenderPrintTenderLine = 2131427714;
			
			public const int TenderVoidTenderLine = 2131427713;
			
			/// <summary>
			/// Transaction (2131427395) is a shared word; TransactionModel (2131427799) is a
			/// separate id that sits in the middle of the TransactionModel* run.
			/// </summary>
			public const int Transaction = 2131427395;
			
			/// <summary>
			/// TransactionModel* ids span 2131427784 (TransactionModelItemsInQRCodeNotFound) to
			/// 2131427818 (TransactionModelCouldNotPrintReport), with 2131427800 taken by
			/// ReturnByReceiptTransactionNotFound.
			/// </summary>
			public const int TransactionModel = 2131427799;
			
			public const int TransactionModelCalculatingTransaction = 2131427805;
			
			public const int TransactionModelCouldNotPrintReport = 2131427818;
			
			public const int TransactionModelDiscountExceedsTransactionBalance = 2131427792;
			
			public const int TransactionModelEmailingReceipt = 2131427811;
			
			public const int TransactionModelEmptyIdentifier = 2131427809;
			
			public const int TransactionModelEnterIdentifier = 2131427808;
			
			public const int TransactionModelFloatEntry = 2131427815;
			
			public const int TransactionModelItemBlocked = 2131427787;
			
			public const int TransactionModelItemNotFound = 2131427785;
			
			public const int TransactionModelItemWithBarcodeNotFound = 2131427786;
			
			public const int TransactionModelItemsInQRCodeNotFound = 2131427784;
			
			public const int TransactionModelLineDiscountExceedsSaleLineAmount = 2131427789;
			
			public const int TransactionModelLineDiscountToHigh = 2131427788;
			
			public const int TransactionModelNoItemsToDiscount = 2131427791;
			
			public const int TransactionModelPostingTransaction = 2131427804;
			
			public const int TransactionModelPrintXReport = 2131427812;
			
			public const int TransactionModelPrintZReport = 2131427813;
			
			public const int TransactionModelPrintingReceipt = 2131427810;
			
			public const int TransactionModelPrintingXReport = 2131427816;
			
			public const int TransactionModelPrintingZReport = 2131427817;
			
			public const int TransactionModelRetrievingTransaction = 2131427807;
			
			public const int TransactionModelStartingTransaction = 2131427801;
			
			public const int TransactionModelSuspendEmptyTransactionMessage = 2131427797;
			
			public const int TransactionModelSuspendNullTransactionMessage = 2131427796;
			
			public const int TransactionModelSuspendedTransactionNotFound = 2131427795;
			
			public const int TransactionModelSuspendingTransaction = 2131427806;
			
			public const int TransactionModelTenderDeclaration = 2131427814;
			
			public const int TransactionModelTotalDiscountToHigh = 2131427790;
			
			public const int TransactionModelTransactionCannotBePosted = 2131427798;
			
			public const int TransactionModelVoidConfirmation = 2131427803;
			
			public const int TransactionModelVoidTransactionErrorActiveTenderlines = 2131427794;
			
			public const int TransactionModelVoidTransactionFailed = 2131427793;
			
			public const int TransactionModelVoidingTransaction = 2131427802;
			
			public const int TryAgain = 2131427418;
			
			/// <summary>
			/// The UserHint* ids are 2131427423 to 2131427431, starting with UserHintGotIt, so
			/// UserHintCheckoutMessage at 2131427427 comes after UserHintCheckoutTitle at
			/// 2131427426 although it is declared first.
			/// </summary>
			public const int UserHintCheckoutMessage = 2131427427;
			
			public const int UserHintCheckoutTitle = 2131427426;
			
			public const int UserHintClear = 2131427424;
			
			public const int UserHintGotIt = 2131427423;
			
			public const int UserHintOtherStoreStockMessage = 2131427429;
			
			public const int UserHintOtherStoreStockTitle = 2131427428;
			
			public const int UserHintQtyMessage = 2131427431;
			
			public const int UserHintQtyTitle = 2131427430;
			
			public const int UserHintReset = 2131427425;
			
			/// <summary>
			/// UserModelUsernamePasswordInvalid is 2131427819, one below
			/// UserModelUsernameNotManager at 2131427820, the reverse of their order here.
			/// </summary>
			public const int UserModelUsernameNotManager = 2131427820;
			
			public const int UserModelUsernamePasswordInvalid = 2131427819;
			
			/// <summary>
			/// Void (2131427410) and Voided (2131427411) are distinct from RetailItemDetailVoid
			/// (2131427604) and RetailPosVoided (2131427584); each id picks its own string.
			/// </summary>
			public const int Void = 2131427410;
			
			public const int Voided = 2131427411;
			
			public const int WantToLogOut = 2131427416;
			
			public const int Warning = 2131427405;
			
			public const int Yes = 2131427402;
			
			/// <summary>
			/// The lowercase names follow all capitalized ones because the order is ordinal, where
			/// uppercase letters come first; abc_action_bar_home_description, 2131427328, is the
			/// smallest value in the class.
			/// </summary>
			public const int abc_action_bar_home_description = 2131427328;
			
			public const int abc_action_bar_up_description = 2131427329;
			
			public const int abc_action_menu_overflow_description = 2131427330;
			
			public const int abc_action_mode_done = 2131427331;
			
			public const int abc_activity_chooser_view_see_all = 2131427332;
			
			public const int abc_activitychooserview_choose_application = 2131427333;
			
			public const int abc_capital_off = 2131427334;
			
			public const int abc_capital_on = 2131427335;
			
			/// <summary>
			/// The abc_font_family_* ids are 2131427346 to 2131427357, above abc_search_hint at
			/// 2131427336 although they sort before it.
			/// </summary>
			public const int abc_font_family_body_1_material = 2131427346;
			
			public const int abc_font_family_body_2_material = 2131427347;
			
			public const int abc_font_family_button_material = 2131427348;
			
			public const int abc_font_family_caption_material = 2131427349;
			
			public const int abc_font_family_display_1_material = 2131427350;
			
			public const int abc_font_family_display_2_material = 2131427351;
			
			public const int abc_font_family_display_3_material = 2131427352;
			
			public const int abc_font_family_display_4_material = 2131427353;
			
			public const int abc_font_family_headline_material = 2131427354;
			
			public const int abc_font_family_menu_material = 2131427355;
			
			public const int abc_font_family_subhead_material = 2131427356;
			
			public const int abc_font_family_title_material = 2131427357;
			
			public const int abc_search_hint = 2131427336;
			
			public const int abc_searchview_description_clear = 2131427337;
			
			public const int abc_searchview_description_query = 2131427338;
			
			public const int abc_searchview_description_search = 2131427339;
			
			public const int abc_searchview_description_submit = 2131427340;
			
			public const int abc_searchview_description_voice = 2131427341;
			
			public const int abc_shareactionprovider_share_with = 2131427342;
			
			public const int abc_shareactionprovider_share_with_application = 2131427343;
			
			public const int abc_toolbar_collapse_description = 2131427344;
			
			public const int app_name = 2131427391;
			
			public const int appbar_scrolling_view_behavior = 2131427358;
			
			/// <summary>
			/// The 19 appcenter_distribute_* ids fill 2131427371 to 2131427389, directly after
			/// ApplicationName at 2131427370.
			/// </summary>
			public const int appcenter_distribute_dialog_actioned_on_disabled_toast = 2131427371;
			
			public const int appcenter_distribute_download_progress_number_format = 2131427372;
			
			public const int appcenter_distribute_downloading_mandatory_update = 2131427373;
			
			public const int appcenter_distribute_install = 2131427374;
			
			public const int appcenter_distribute_install_ready_message = 2131427375;
			
			public const int appcenter_distribute_install_ready_title = 2131427376;
			
			public const int appcenter_distribute_notification_category = 2131427377;
			
			public const int appcenter_distribute_unknown_sources_dialog_message = 2131427378;
			
			public const int appcenter_distribute_unknown_sources_dialog_settings = 2131427379;
			
			public const int appcenter_distribute_update_dialog_download = 2131427380;
			
			public const int appcenter_distribute_update_dialog_message_mandatory = 2131427381;
			
			public const int appcenter_distribute_update_dialog_message_optional = 2131427382;
			
			public const int appcenter_distribute_update_dialog_postpone = 2131427383;
			
			public const int appcenter_distribute_update_dialog_title = 2131427384;
			
			public const int appcenter_distribute_update_dialog_view_release_notes = 2131427385;
			
			public const int appcenter_distribute_update_failed_dialog_ignore = 2131427386;
			
			public const int appcenter_distribute_update_failed_dialog_message = 2131427387;
			
			public const int appcenter_distribute_update_failed_dialog_reinstall = 2131427388;
			
			public const int appcenter_distribute_update_failed_dialog_title = 2131427389;
			
			/// <summary>
			/// bottom_sheet_behavior is 2131427359, within a short run from
			/// appbar_scrolling_view_behavior 2131427358 to library_name 2131427368 that includes
			/// the password_* and path_password_* ids.
			/// </summary>
			public const int bottom_sheet_behavior = 2131427359;
			
			public const int character_counter_pattern = 2131427360;
			
			/// <summary>
			/// hello is 2131427390, one below app_name at 2131427391; it is not the same id as
			/// Hello.
			/// </summary>
			public const int hello = 2131427390;
			
			public const int library_name = 2131427368;
			
			/// <summary>
			/// ok is 2131427367, lower than Ok at 2131427398.
			/// </summary>
			public const int ok = 2131427367;
			
			public const int password_toggle_content_description = 2131427361;
			
			public const int path_password_eye = 2131427362;
			
			public const int path_password_eye_mask_strike_through = 2131427363;
			
			public const int path_password_eye_mask_visible = 2131427364;
			
			public const int path_password_strike_through = 2131427365;
			
			/// <summary>
			/// search_menu_title, 2131427345, falls between abc_toolbar_collapse_description
			/// 2131427344 and abc_font_family_body_1_material 2131427346 in value.
			/// </summary>
			public const int search_menu_title = 2131427345;
			
			public const int status_bar_notification_info_overflow = 2131427366;
			
			/// <summary>
			/// Being private, this constructor lets no code outside Resource.String create an
			/// instance, so the class is used only through its type name. Its place after the
			/// constants has no effect on behaviour.
			/// </summary>
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
