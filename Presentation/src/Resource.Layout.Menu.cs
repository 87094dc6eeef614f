#pragma warning disable 1591

namespace Presentation
{
	public partial class Resource
	{
		public partial class Layout
		{
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
			
			// aapt resource value: 0x7f030000
			public const int abc_action_bar_title_item = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int abc_action_bar_up_container = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int abc_action_menu_item_layout = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int abc_action_menu_layout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int abc_action_mode_bar = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int abc_action_mode_close_item_material = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int abc_activity_chooser_view = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int abc_activity_chooser_view_list_item = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int abc_alert_dialog_button_bar_material = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int abc_alert_dialog_material = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int abc_alert_dialog_title_material = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int abc_dialog_title_material = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int abc_expanded_menu_layout = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int abc_list_menu_item_checkbox = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int abc_list_menu_item_icon = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int abc_list_menu_item_layout = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int abc_list_menu_item_radio = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int abc_popup_menu_header_item_layout = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int abc_popup_menu_item_layout = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int abc_screen_content_include = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int abc_screen_simple = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int abc_screen_simple_overlay_action_mode = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int abc_screen_toolbar = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int abc_search_dropdown_item_icons_2line = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int abc_search_view = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int abc_select_dialog_material = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int BaseDrawerMasterDetailScreen = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int BaseDrawerScreen = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int BaseScreen = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int CashBackScreen = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int CustomerScreen = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int CustomerSearchItem = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int CustomerSearchScreen = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int design_bottom_navigation_item = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int design_bottom_sheet_dialog = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int design_layout_snackbar = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int design_layout_snackbar_include = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int design_layout_tab_icon = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int design_layout_tab_text = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int design_menu_item_action_area = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int design_navigation_item = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int design_navigation_item_header = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int design_navigation_item_separator = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int design_navigation_item_subheader = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int design_navigation_menu = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int design_navigation_menu_item = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int design_text_input_password_icon = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int DeviceConnectionView = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int EditTextDialog = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int ErrorLogItem = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int ErrorLogScreen = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int handy = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int JournalItem = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int JournalScreen = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int ListHeaderItem = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int LoginScreen = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int LogListItem = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int LogListScreen = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int LogScreen = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int LoyaltyContactCreateScreen = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int LoyaltyContactDetailScreen = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int LoyaltyContactOfferAndCouponItem = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int LoyaltyContactOfferAndCouponScreen = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int LoyaltyContactScreen = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int LoyaltyContactSearchItem = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int LoyaltyContactSearchScreen = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int LoyaltyContactTransactionDetailItem = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int LoyaltyContactTransactionDetailScreen = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int LoyaltyContactTransactionDetailTotalItem = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int LoyaltyContactTransactionItem = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int LoyaltyContactTransactionScreen = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int LoyaltyOrCustomerScreen = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int ManagerPermissionDialog = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int notification_action = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int notification_action_tombstone = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int notification_media_action = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int notification_media_cancel_action = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int notification_template_big_media = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int notification_template_big_media_custom = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int notification_template_big_media_narrow = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int notification_template_big_media_narrow_custom = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int notification_template_custom_big = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int notification_template_icon_group = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int notification_template_lines_media = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int notification_template_media = 2130903124;
			
			// aapt resource value: 0x7f030055
			public const int notification_template_media_custom = 2130903125;
			
			// aapt resource value: 0x7f030056
			public const int notification_template_part_chronometer = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int notification_template_part_time = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int NumpadScreen = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int OfflineTransactionItem = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int OfflineTransactionScreen = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int OfflineTransactionStatusView = 2130903131;
			
			// aapt resource value: 0x7f03005c
			public const int PaymentScreen = 2130903132;
			
			// aapt resource value: 0x7f03005d
			public const int PluMenuItemScreen = 2130903133;
			
			// aapt resource value: 0x7f03005e
			public const int PluMenuScreen = 2130903134;
			
			// aapt resource value: 0x7f03005f
			public const int PosTotal = 2130903135;
			
			// aapt resource value: 0x7f030060
			public const int RetailHomeFunctionsScreen = 2130903136;
			
			// aapt resource value: 0x7f030061
			public const int RetailHomeScreen = 2130903137;
			
			// aapt resource value: 0x7f030062
			public const int RetailItemCrossSellScreen = 2130903138;
			
			// aapt resource value: 0x7f030063
			public const int RetailItemDetailScreen = 2130903139;
			
			// aapt resource value: 0x7f030064
			public const int RetailItemLookupDetailScreen = 2130903140;
			
			// aapt resource value: 0x7f030065
			public const int RetailItemSearchItem = 2130903141;
			
			// aapt resource value: 0x7f030066
			public const int RetailItemSearchScreen = 2130903142;
			
			// aapt resource value: 0x7f030067
			public const int RetailItemStockItem = 2130903143;
			
			// aapt resource value: 0x7f030068
			public const int RetailItemStockScreen = 2130903144;
			
			// aapt resource value: 0x7f030069
			public const int RetailPosDrawerItem = 2130903145;
			
			// aapt resource value: 0x7f03006a
			public const int RetailPosLoyaltyContactItem = 2130903146;
			
			// aapt resource value: 0x7f03006b
			public const int RetailPosReturnItem = 2130903147;
			
			// aapt resource value: 0x7f03006c
			public const int RetailPosReturnScreen = 2130903148;
			
			// aapt resource value: 0x7f03006d
			public const int RetailPosScreen = 2130903149;
			
			// aapt resource value: 0x7f03006e
			public const int RetailPosScreenItem = 2130903150;
			
			// aapt resource value: 0x7f03006f
			public const int RetailScanLookupScreen = 2130903151;
			
			// aapt resource value: 0x7f030070
			public const int ReturnByReceiptScreen = 2130903152;
			
			// aapt resource value: 0x7f030071
			public const int select_dialog_item_material = 2130903153;
			
			// aapt resource value: 0x7f030072
			public const int select_dialog_multichoice_material = 2130903154;
			
			// aapt resource value: 0x7f030073
			public const int select_dialog_singlechoice_material = 2130903155;
			
			// aapt resource value: 0x7f030074
			public const int SelectItemUnitOfMeasureItem = 2130903156;
			
			// aapt resource value: 0x7f030075
			public const int SelectItemUnitOfMeasureScreen = 2130903157;
			
			// aapt resource value: 0x7f030076
			public const int SelectVariantItem = 2130903158;
			
			// aapt resource value: 0x7f030077
			public const int SelectVariantScreen = 2130903159;
			
			// aapt resource value: 0x7f030078
			public const int SettingsExternalAccessoryScreen = 2130903160;
			
			// aapt resource value: 0x7f030079
			public const int SettingsGeneralScreen = 2130903161;
			
			// aapt resource value: 0x7f03007a
			public const int SettingsScreen = 2130903162;
			
			// aapt resource value: 0x7f03007b
			public const int showcase_button = 2130903163;
			
			// aapt resource value: 0x7f03007c
			public const int SignaturePadScreen = 2130903164;
			
			// aapt resource value: 0x7f03007d
			public const int support_simple_spinner_dropdown_item = 2130903165;
			
			// aapt resource value: 0x7f03007e
			public const int SuspendedTransactionItem = 2130903166;
			
			// aapt resource value: 0x7f03007f
			public const int SuspendedTransactionsScreen = 2130903167;
			
			// aapt resource value: 0x7f030080
			public const int Tablet_BaseScreen = 2130903168;
			
			// aapt resource value: 0x7f030081
			public const int TabletBaseDrawerMasterDetailScreen = 2130903169;
			
			// aapt resource value: 0x7f030082
			public const int TenderLineItem = 2130903170;
			
			// aapt resource value: 0x7f030083
			public const int TenderLineScreen = 2130903171;
			
			// aapt resource value: 0x7f030084
			public const int tooltip = 2130903172;
			
			// aapt resource value: 0x7f030085
			public const int zxingscanneractivitylayout = 2130903173;
			
			// aapt resource value: 0x7f030086
			public const int zxingscannerfragmentlayout = 2130903174;
		}
		
		public partial class Menu
		{
			
			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu()
			{
			}
			
			// aapt resource value: 0x7f0c0000
			public const int CreateLoyaltyContactMenu = 2131623936;
			
			// aapt resource value: 0x7f0c0001
			public const int CurrencyMenu = 2131623937;
			
			// aapt resource value: 0x7f0c0002
			public const int JournalTransactionActionMenu = 2131623938;
			
			// aapt resource value: 0x7f0c0003
			public const int LineDiscountMenu = 2131623939;
			
			// aapt resource value: 0x7f0c0004
			public const int LoginMenu = 2131623940;
			
			// aapt resource value: 0x7f0c0005
			public const int LogLevelMenu = 2131623941;
			
			// aapt resource value: 0x7f0c0006
			public const int OpenInventoryMenu = 2131623942;
			
			// aapt resource value: 0x7f0c0007
			public const int RetailHomeMenu = 2131623943;
			
			// aapt resource value: 0x7f0c0008
			public const int RetailItemSearchMenu = 2131623944;
			
			// aapt resource value: 0x7f0c0009
			public const int RetailPosMenu = 2131623945;
			
			// aapt resource value: 0x7f0c000a
			public const int ScanBarcodeMenu = 2131623946;
			
			// aapt resource value: 0x7f0c000b
			public const int SendLogMenu = 2131623947;
			
			// aapt resource value: 0x7f0c000c
			public const int TenderLineActionMenu = 2131623948;
			
			// aapt resource value: 0x7f0c000d
			public const int TenderLineMenu = 2131623949;
		}
	}
}
#pragma warning restore 1591
