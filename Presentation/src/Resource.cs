/*
 * Maps Android resource names to the integer identifiers that Android APIs take at runtime, in
 * five nested tables: animations, animators, theme attributes, boolean values and colours. Each
 * table is a class that cannot be instantiated and holds only public const ints. Each value
 * follows the Android 0xPPTTEEEE layout, so every value in one table shares its upper 16 bits.
 * Callers pass a constant such as Resource.Color.accent to a resource lookup. Each table's static
 * constructor calls the Xamarin.Android ResourceIdManager. Warning CS1591 (missing XML doc on
 * public members) is suppressed here and restored after the last table.
 */
#pragma warning disable 1591

namespace Presentation
{
	public partial class Resource
	{
		/// <summary>
		/// Animation identifiers, all of the form 0x7F04xxxx, so the type byte is 0x04. In this
		/// table, name order and numeric order agree. The sixteen entries run without gaps from
		/// abc_fade_in = 2130968576 (0x7F040000) to tooltip_exit = 2130968591 (0x7F04000F). Because
		/// the fields are const, any caller compiled against the table embeds the number in its own
		/// code. A changed value therefore reaches only code that is rebuilt against it.
		/// </summary>
		public partial class Animation
		{
			
			/// <summary>
			/// Worked split: 0x7F000000 is 2130706432 and 0x040000 is 262144, and their sum is
			/// 2130968576. That gives package 0x7F, type 0x04 and entry 0x0000, the first animation
			/// entry.
			/// </summary>
			public const int abc_fade_in = 2130968576;
			
			/// <summary>
			/// Entry 0x0001, one above abc_fade_in. Every next name in this table adds exactly one,
			/// which makes a gap or a repeated value easy to spot when reading down the list.
			/// </summary>
			public const int abc_fade_out = 2130968577;
			
			public const int abc_grow_fade_in_from_bottom = 2130968578;
			
			public const int abc_popup_enter = 2130968579;
			
			public const int abc_popup_exit = 2130968580;
			
			public const int abc_shrink_fade_out_from_bottom = 2130968581;
			
			public const int abc_slide_in_bottom = 2130968582;
			
			public const int abc_slide_in_top = 2130968583;
			
			public const int abc_slide_out_bottom = 2130968584;
			
			public const int abc_slide_out_top = 2130968585;
			
			public const int design_bottom_sheet_slide_in = 2130968586;
			
			public const int design_bottom_sheet_slide_out = 2130968587;
			
			public const int design_snackbar_in = 2130968588;
			
			public const int design_snackbar_out = 2130968589;
			
			public const int tooltip_enter = 2130968590;
			
			/// <summary>
			/// Highest animation entry: 2130968591 minus 2130968576 is 15 (0x0F). Sixteen names
			/// therefore use entries 0 through 15 with nothing left out.
			/// </summary>
			public const int tooltip_exit = 2130968591;
			
			/// <summary>
			/// Static constructor. The CLR runs it at most once per application domain, on the
			/// first initialization of Animation, so the runtime call below is never repeated for
			/// this table.
			/// </summary>
			static Animation() {
				// Takes no arguments, so this table does not choose what gets updated or from
				// where; the Xamarin.Android runtime decides. If the call throws, the CLR wraps
				// the failure in a TypeInitializationException, and Animation then stays
				// uninitialized for the rest of the process.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			/// <summary>
			/// Private and empty, so code outside the class cannot create an Animation. The class
			/// serves only as a named holder for its constants, and Resource.Animation.abc_fade_in
			/// is the intended way to reach a value.
			/// </summary>
			private Animation() {
			}
		}
		
		/// <summary>
		/// Animator identifiers use type byte 0x05. This table holds a single entry, so its one
		/// value is also both the lowest and the highest in the type.
		/// </summary>
		public partial class Animator
		{
			
			/// <summary>
			/// 2131034112 minus 2130706432 is 327680, which is 0x050000. The value is therefore
			/// 0x7F050000: package 0x7F, type 0x05, entry 0.
			/// </summary>
			public const int design_appbar_state_list_animator = 2131034112;
			
			/// <summary>
			/// Same single-run initialization as the other tables, applied to Animator. Static
			/// constructors run independently per nested class, so initializing Animation does not
			/// initialize Animator.
			/// </summary>
			static Animator() {
				// Same parameterless runtime call as in Animation. A failure here affects only
				// Animator's type initialization, not the other tables.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			/// <summary>
			/// Blocks construction from outside the class, as in every table here.
			/// </summary>
			private Animator() {
			}
		}
		
		/// <summary>
		/// Theme and style attribute identifiers of the form 0x7F01xxxx. Entries span from
		/// layoutManager = 2130771968 (0x7F010000) to roundCorners = 2130772389 (0x7F0101A5). Names
		/// are sorted by ordinal string order, but values are not, so neighbours in the list can be
		/// far apart numerically. Inside Resource, the bare name Attribute binds to this nested
		/// class rather than System.Attribute. A custom attribute type declared within Resource
		/// would need to write System.Attribute explicitly.
		/// </summary>
		public partial class Attribute
		{
			
			/// <summary>
			/// 2130772075 minus the table base 2130771968 is 107, which is 0x6B, so the value is
			/// 0x7F01006B.
			/// </summary>
			public const int actionBarDivider = 2130772075;
			
			public const int actionBarItemBackground = 2130772076;
			
			/// <summary>
			/// Entry 101 (0x65) is lower than the 107 of actionBarDivider above it. This is a first
			/// example that values in this table do not follow name order.
			/// </summary>
			public const int actionBarPopupTheme = 2130772069;
			
			public const int actionBarSize = 2130772074;
			
			public const int actionBarSplitStyle = 2130772071;
			
			public const int actionBarStyle = 2130772070;
			
			public const int actionBarTabBarStyle = 2130772065;
			
			public const int actionBarTabStyle = 2130772064;
			
			public const int actionBarTabTextStyle = 2130772066;
			
			public const int actionBarTheme = 2130772072;
			
			public const int actionBarWidgetTheme = 2130772073;
			
			public const int actionButtonStyle = 2130772102;
			
			public const int actionDropDownStyle = 2130772098;
			
			public const int actionLayout = 2130772189;
			
			public const int actionMenuTextAppearance = 2130772077;
			
			public const int actionMenuTextColor = 2130772078;
			
			public const int actionModeBackground = 2130772081;
			
			public const int actionModeCloseButtonStyle = 2130772080;
			
			public const int actionModeCloseDrawable = 2130772083;
			
			public const int actionModeCopyDrawable = 2130772085;
			
			public const int actionModeCutDrawable = 2130772084;
			
			public const int actionModeFindDrawable = 2130772089;
			
			public const int actionModePasteDrawable = 2130772086;
			
			public const int actionModePopupWindowStyle = 2130772091;
			
			public const int actionModeSelectAllDrawable = 2130772087;
			
			public const int actionModeShareDrawable = 2130772088;
			
			public const int actionModeSplitBackground = 2130772082;
			
			public const int actionModeStyle = 2130772079;
			
			public const int actionModeWebSearchDrawable = 2130772090;
			
			public const int actionOverflowButtonStyle = 2130772067;
			
			public const int actionOverflowMenuStyle = 2130772068;
			
			public const int actionProviderClass = 2130772191;
			
			public const int actionViewClass = 2130772190;
			
			public const int activityChooserViewStyle = 2130772110;
			
			public const int alertDialogButtonGroupStyle = 2130772147;
			
			public const int alertDialogCenterButtons = 2130772148;
			
			public const int alertDialogStyle = 2130772146;
			
			public const int alertDialogTheme = 2130772149;
			
			/// <summary>
			/// 2130771981 is base plus 13, entry 0x0D. This places it among the lowest attribute
			/// entries, even though it sorts in the "a" names.
			/// </summary>
			public const int alignmentMode = 2130771981;
			
			public const int allowStacking = 2130772171;
			
			public const int alpha = 2130772172;
			
			public const int alphabeticModifiers = 2130772186;
			
			public const int arrowHeadLength = 2130772179;
			
			public const int arrowShaftLength = 2130772180;
			
			public const int autoCompleteTextViewStyle = 2130772154;
			
			public const int autoSizeMaxTextSize = 2130772052;
			
			public const int autoSizeMinTextSize = 2130772051;
			
			public const int autoSizePresetSizes = 2130772050;
			
			public const int autoSizeStepGranularity = 2130772049;
			
			public const int autoSizeTextType = 2130772048;
			
			public const int background = 2130772014;
			
			public const int backgroundSplit = 2130772016;
			
			public const int backgroundStacked = 2130772015;
			
			public const int backgroundTint = 2130772246;
			
			public const int backgroundTintMode = 2130772247;
			
			public const int barLength = 2130772181;
			
			public const int behavior_autoHide = 2130772289;
			
			public const int behavior_hideable = 2130772254;
			
			public const int behavior_overlapTop = 2130772298;
			
			public const int behavior_peekHeight = 2130772253;
			
			public const int behavior_skipCollapsed = 2130772255;
			
			public const int borderWidth = 2130772287;
			
			public const int borderlessButtonStyle = 2130772107;
			
			public const int bottomSheetDialogTheme = 2130772281;
			
			public const int bottomSheetStyle = 2130772282;
			
			public const int buttonBarButtonStyle = 2130772104;
			
			public const int buttonBarNegativeButtonStyle = 2130772152;
			
			public const int buttonBarNeutralButtonStyle = 2130772153;
			
			public const int buttonBarPositiveButtonStyle = 2130772151;
			
			public const int buttonBarStyle = 2130772103;
			
			/// <summary>
			/// 2130772383 is base plus 415 (0x19F), close to the top of the range, while
			/// buttonStyle further down sits at entry 187. Nearby names give no hint of nearby
			/// values.
			/// </summary>
			public const int buttonColor = 2130772383;
			
			public const int buttonColorPressed = 2130772384;
			
			public const int buttonGravity = 2130772235;
			
			public const int buttonPanelSideLayout = 2130772035;
			
			public const int buttonStyle = 2130772155;
			
			public const int buttonStyleSmall = 2130772156;
			
			public const int buttonTint = 2130772173;
			
			public const int buttonTintMode = 2130772174;
			
			public const int cardBackgroundColor = 2130771991;
			
			public const int cardCornerRadius = 2130771992;
			
			public const int cardElevation = 2130771993;
			
			public const int cardMaxElevation = 2130771994;
			
			public const int cardPreventCornerOverlap = 2130771996;
			
			public const int cardUseCompatPadding = 2130771995;
			
			public const int centered = 2130772345;
			
			public const int checkboxStyle = 2130772157;
			
			public const int checkedTextViewStyle = 2130772158;
			
			public const int clipPadding = 2130772356;
			
			public const int closeIcon = 2130772206;
			
			public const int closeItemLayout = 2130772032;
			
			public const int collapseContentDescription = 2130772237;
			
			public const int collapseIcon = 2130772236;
			
			public const int collapsedTitleGravity = 2130772268;
			
			public const int collapsedTitleTextAppearance = 2130772262;
			
			/// <summary>
			/// Despite the name, this is an attribute identifier of type 0x01 (2130772175), not a
			/// colour. Colour identifiers live in Resource.Color and carry type byte 0x0A.
			/// </summary>
			public const int color = 2130772175;
			
			public const int colorAccent = 2130772138;
			
			public const int colorBackgroundFloating = 2130772145;
			
			public const int colorButtonNormal = 2130772142;
			
			public const int colorControlActivated = 2130772140;
			
			public const int colorControlHighlight = 2130772141;
			
			public const int colorControlNormal = 2130772139;
			
			public const int colorError = 2130772170;
			
			public const int colorPrimary = 2130772136;
			
			public const int colorPrimaryDark = 2130772137;
			
			public const int colorSwitchThumbNormal = 2130772143;
			
			public const int columnCount = 2130771979;
			
			public const int columnOrderPreserved = 2130771983;
			
			public const int commitIcon = 2130772211;
			
			public const int contentDescription = 2130772192;
			
			public const int contentInsetEnd = 2130772025;
			
			public const int contentInsetEndWithActions = 2130772029;
			
			public const int contentInsetLeft = 2130772026;
			
			public const int contentInsetRight = 2130772027;
			
			public const int contentInsetStart = 2130772024;
			
			public const int contentInsetStartWithNavigation = 2130772028;
			
			public const int contentPadding = 2130771997;
			
			public const int contentPaddingBottom = 2130772001;
			
			public const int contentPaddingLeft = 2130771998;
			
			public const int contentPaddingRight = 2130771999;
			
			public const int contentPaddingTop = 2130772000;
			
			public const int contentScrim = 2130772263;
			
			public const int controlBackground = 2130772144;
			
			public const int counterEnabled = 2130772320;
			
			public const int counterMaxLength = 2130772321;
			
			public const int counterOverflowTextAppearance = 2130772323;
			
			public const int counterTextAppearance = 2130772322;
			
			public const int customNavigationLayout = 2130772017;
			
			public const int defaultQueryHint = 2130772205;
			
			public const int dialogPreferredPadding = 2130772096;
			
			public const int dialogTheme = 2130772095;
			
			public const int displayOptions = 2130772007;
			
			public const int divider = 2130772013;
			
			public const int dividerHorizontal = 2130772109;
			
			public const int dividerPadding = 2130772185;
			
			public const int dividerVertical = 2130772108;
			
			public const int doneText = 2130772382;
			
			public const int drawableSize = 2130772177;
			
			public const int drawerArrowStyle = 2130772002;
			
			public const int dropDownListViewStyle = 2130772127;
			
			public const int dropdownListPreferredItemHeight = 2130772099;
			
			public const int editTextBackground = 2130772116;
			
			public const int editTextColor = 2130772115;
			
			public const int editTextStyle = 2130772159;
			
			public const int elevation = 2130772030;
			
			public const int errorEnabled = 2130772318;
			
			public const int errorTextAppearance = 2130772319;
			
			public const int expandActivityOverflowButtonDrawable = 2130772034;
			
			public const int expanded = 2130772248;
			
			public const int expandedTitleGravity = 2130772269;
			
			public const int expandedTitleMargin = 2130772256;
			
			public const int expandedTitleMarginBottom = 2130772260;
			
			public const int expandedTitleMarginEnd = 2130772259;
			
			public const int expandedTitleMarginStart = 2130772257;
			
			public const int expandedTitleMarginTop = 2130772258;
			
			public const int expandedTitleTextAppearance = 2130772261;
			
			public const int fabSize = 2130772285;
			
			public const int fadeDelay = 2130772368;
			
			public const int fadeLength = 2130772369;
			
			public const int fades = 2130772367;
			
			public const int fastScrollEnabled = 2130771972;
			
			public const int fastScrollHorizontalThumbDrawable = 2130771975;
			
			public const int fastScrollHorizontalTrackDrawable = 2130771976;
			
			public const int fastScrollVerticalThumbDrawable = 2130771973;
			
			public const int fastScrollVerticalTrackDrawable = 2130771974;
			
			public const int fillColor = 2130772349;
			
			public const int font = 2130772337;
			
			public const int fontFamily = 2130772053;
			
			public const int fontProviderAuthority = 2130772330;
			
			public const int fontProviderCerts = 2130772333;
			
			public const int fontProviderFetchStrategy = 2130772334;
			
			public const int fontProviderFetchTimeout = 2130772335;
			
			public const int fontProviderPackage = 2130772331;
			
			public const int fontProviderQuery = 2130772332;
			
			public const int fontStyle = 2130772336;
			
			public const int fontWeight = 2130772338;
			
			public const int footerColor = 2130772357;
			
			public const int footerIndicatorHeight = 2130772360;
			
			public const int footerIndicatorStyle = 2130772359;
			
			public const int footerIndicatorUnderlinePadding = 2130772361;
			
			public const int footerLineHeight = 2130772358;
			
			public const int footerPadding = 2130772362;
			
			public const int foregroundInsidePadding = 2130772290;
			
			public const int gapBetweenBars = 2130772178;
			
			public const int gapWidth = 2130772355;
			
			public const int goIcon = 2130772207;
			
			public const int headerLayout = 2130772296;
			
			public const int height = 2130772003;
			
			public const int hideOnContentScroll = 2130772023;
			
			public const int hintAnimationEnabled = 2130772324;
			
			public const int hintEnabled = 2130772317;
			
			public const int hintTextAppearance = 2130772316;
			
			public const int homeAsUpIndicator = 2130772101;
			
			public const int homeLayout = 2130772018;
			
			public const int icon = 2130772011;
			
			public const int iconTint = 2130772194;
			
			public const int iconTintMode = 2130772195;
			
			public const int iconifiedByDefault = 2130772203;
			
			public const int imageButtonStyle = 2130772117;
			
			public const int indeterminateProgressStyle = 2130772020;
			
			public const int initialActivityCount = 2130772033;
			
			public const int insetBottom = 2130772386;
			
			public const int insetForeground = 2130772297;
			
			public const int insetLeft = 2130772387;
			
			public const int insetRight = 2130772388;
			
			public const int insetTop = 2130772385;
			
			public const int isLightTheme = 2130772004;
			
			public const int itemBackground = 2130772294;
			
			public const int itemIconTint = 2130772292;
			
			public const int itemPadding = 2130772022;
			
			public const int itemTextAppearance = 2130772295;
			
			public const int itemTextColor = 2130772293;
			
			public const int keylines = 2130772273;
			
			public const int layout = 2130772202;
			
			/// <summary>
			/// 2130771968 is exactly 0x7F010000, entry 0, the lowest value in the attribute table
			/// and the base for the other offsets worked out here.
			/// </summary>
			public const int layoutManager = 2130771968;
			
			public const int layout_anchor = 2130772276;
			
			public const int layout_anchorGravity = 2130772278;
			
			public const int layout_behavior = 2130772275;
			
			public const int layout_collapseMode = 2130772271;
			
			public const int layout_collapseParallaxMultiplier = 2130772272;
			
			public const int layout_column = 2130771987;
			
			public const int layout_columnSpan = 2130771988;
			
			public const int layout_columnWeight = 2130771989;
			
			public const int layout_dodgeInsetEdges = 2130772280;
			
			public const int layout_gravity = 2130771990;
			
			public const int layout_insetEdge = 2130772279;
			
			public const int layout_keyline = 2130772277;
			
			public const int layout_row = 2130771984;
			
			public const int layout_rowSpan = 2130771985;
			
			public const int layout_rowWeight = 2130771986;
			
			public const int layout_scrollFlags = 2130772251;
			
			public const int layout_scrollInterpolator = 2130772252;
			
			public const int linePosition = 2130772363;
			
			public const int lineWidth = 2130772354;
			
			public const int listChoiceBackgroundIndicator = 2130772135;
			
			public const int listDividerAlertDialog = 2130772097;
			
			public const int listItemLayout = 2130772039;
			
			public const int listLayout = 2130772036;
			
			public const int listMenuViewStyle = 2130772167;
			
			public const int listPopupWindowStyle = 2130772128;
			
			public const int listPreferredItemHeight = 2130772122;
			
			public const int listPreferredItemHeightLarge = 2130772124;
			
			public const int listPreferredItemHeightSmall = 2130772123;
			
			public const int listPreferredItemPaddingLeft = 2130772125;
			
			public const int listPreferredItemPaddingRight = 2130772126;
			
			public const int logo = 2130772012;
			
			public const int logoDescription = 2130772240;
			
			public const int maxActionInlineWidth = 2130772299;
			
			public const int maxButtonHeight = 2130772234;
			
			public const int measureWithLargestChild = 2130772183;
			
			public const int menu = 2130772291;
			
			public const int multiChoiceItemLayout = 2130772037;
			
			public const int navigationContentDescription = 2130772239;
			
			public const int navigationIcon = 2130772238;
			
			public const int navigationMode = 2130772006;
			
			public const int normalText = 2130772381;
			
			public const int numericModifiers = 2130772187;
			
			public const int orientation = 2130771977;
			
			public const int overlapAnchor = 2130772198;
			
			public const int paddingBottomNoButtons = 2130772200;
			
			public const int paddingEnd = 2130772244;
			
			public const int paddingStart = 2130772243;
			
			public const int paddingTopNoTitle = 2130772201;
			
			public const int pageColor = 2130772350;
			
			public const int panelBackground = 2130772132;
			
			public const int panelMenuListTheme = 2130772134;
			
			public const int panelMenuListWidth = 2130772133;
			
			public const int passwordToggleContentDescription = 2130772327;
			
			public const int passwordToggleDrawable = 2130772326;
			
			public const int passwordToggleEnabled = 2130772325;
			
			public const int passwordToggleTint = 2130772328;
			
			public const int passwordToggleTintMode = 2130772329;
			
			public const int popupMenuStyle = 2130772113;
			
			public const int popupTheme = 2130772031;
			
			public const int popupWindowStyle = 2130772114;
			
			public const int preserveIconSpacing = 2130772196;
			
			public const int pressedTranslationZ = 2130772286;
			
			public const int progressBarPadding = 2130772021;
			
			public const int progressBarStyle = 2130772019;
			
			public const int queryBackground = 2130772213;
			
			public const int queryHint = 2130772204;
			
			public const int radioButtonStyle = 2130772160;
			
			public const int radius = 2130772351;
			
			public const int ratingBarStyle = 2130772161;
			
			public const int ratingBarStyleIndicator = 2130772162;
			
			public const int ratingBarStyleSmall = 2130772163;
			
			public const int reverseLayout = 2130771970;
			
			public const int rippleColor = 2130772284;
			
			/// <summary>
			/// 2130772389 minus 2130771968 is 421, which is 0x1A5. It is the highest attribute
			/// entry, so every attribute value lies between 0x7F010000 and 0x7F0101A5.
			/// </summary>
			public const int roundCorners = 2130772389;
			
			public const int rowCount = 2130771978;
			
			public const int rowOrderPreserved = 2130771982;
			
			public const int scrimAnimationDuration = 2130772267;
			
			public const int scrimVisibleHeightTrigger = 2130772266;
			
			public const int searchHintIcon = 2130772209;
			
			public const int searchIcon = 2130772208;
			
			public const int searchViewStyle = 2130772121;
			
			public const int seekBarStyle = 2130772164;
			
			public const int selectableItemBackground = 2130772105;
			
			public const int selectableItemBackgroundBorderless = 2130772106;
			
			public const int selectedBold = 2130772364;
			
			public const int selectedColor = 2130772346;
			
			public const int showAsAction = 2130772188;
			
			public const int showDividers = 2130772184;
			
			public const int showText = 2130772225;
			
			public const int showTitle = 2130772040;
			
			/// <summary>
			/// 2130772370 is entry 402 (0x192). The sv_ names that follow sit directly after it,
			/// starting at entry 403.
			/// </summary>
			public const int showcaseViewStyle = 2130772370;
			
			public const int singleChoiceItemLayout = 2130772038;
			
			public const int snap = 2130772352;
			
			public const int spanCount = 2130771969;
			
			public const int spinBars = 2130772176;
			
			public const int spinnerDropDownItemStyle = 2130772100;
			
			public const int spinnerStyle = 2130772165;
			
			public const int splitTrack = 2130772224;
			
			public const int srcCompat = 2130772041;
			
			public const int stackFromEnd = 2130771971;
			
			public const int state_above_anchor = 2130772199;
			
			public const int state_collapsed = 2130772249;
			
			public const int state_collapsible = 2130772250;
			
			public const int statusBarBackground = 2130772274;
			
			public const int statusBarScrim = 2130772264;
			
			public const int strokeColor = 2130772353;
			
			public const int strokeWidth = 2130772347;
			
			public const int subMenuArrow = 2130772197;
			
			public const int submitBackground = 2130772214;
			
			public const int subtitle = 2130772008;
			
			public const int subtitleTextAppearance = 2130772227;
			
			public const int subtitleTextColor = 2130772242;
			
			public const int subtitleTextStyle = 2130772010;
			
			public const int suggestionRowLayout = 2130772212;
			
			/// <summary>
			/// The ten sv_ attributes fill entries 403 to 412 (2130772371 to 2130772380) with no
			/// gaps, but not in name order. sv_detailTextColor is 2130772372 while
			/// sv_buttonBackgroundColor, listed earlier, is 2130772374.
			/// </summary>
			public const int sv_backgroundColor = 2130772371;
			
			public const int sv_buttonBackgroundColor = 2130772374;
			
			public const int sv_buttonForegroundColor = 2130772375;
			
			public const int sv_buttonText = 2130772376;
			
			public const int sv_detailTextAppearance = 2130772377;
			
			public const int sv_detailTextColor = 2130772372;
			
			public const int sv_showcaseColor = 2130772379;
			
			public const int sv_tintButtonColor = 2130772380;
			
			public const int sv_titleTextAppearance = 2130772378;
			
			public const int sv_titleTextColor = 2130772373;
			
			public const int switchMinWidth = 2130772222;
			
			public const int switchPadding = 2130772223;
			
			public const int switchStyle = 2130772166;
			
			public const int switchTextAppearance = 2130772221;
			
			public const int tabBackground = 2130772303;
			
			public const int tabContentStart = 2130772302;
			
			public const int tabGravity = 2130772305;
			
			public const int tabIndicatorColor = 2130772300;
			
			public const int tabIndicatorHeight = 2130772301;
			
			public const int tabMaxWidth = 2130772307;
			
			public const int tabMinWidth = 2130772306;
			
			public const int tabMode = 2130772304;
			
			public const int tabPadding = 2130772315;
			
			public const int tabPaddingBottom = 2130772314;
			
			public const int tabPaddingEnd = 2130772313;
			
			public const int tabPaddingStart = 2130772311;
			
			public const int tabPaddingTop = 2130772312;
			
			public const int tabSelectedTextColor = 2130772310;
			
			public const int tabTextAppearance = 2130772308;
			
			public const int tabTextColor = 2130772309;
			
			public const int textAllCaps = 2130772047;
			
			public const int textAppearanceLargePopupMenu = 2130772092;
			
			public const int textAppearanceListItem = 2130772129;
			
			public const int textAppearanceListItemSecondary = 2130772130;
			
			public const int textAppearanceListItemSmall = 2130772131;
			
			public const int textAppearancePopupMenuHeader = 2130772094;
			
			public const int textAppearanceSearchResultSubtitle = 2130772119;
			
			public const int textAppearanceSearchResultTitle = 2130772118;
			
			public const int textAppearanceSmallPopupMenu = 2130772093;
			
			public const int textColorAlertDialogListItem = 2130772150;
			
			public const int textColorError = 2130772283;
			
			public const int textColorSearchUrl = 2130772120;
			
			/// <summary>
			/// An attribute identifier (entry 0x115) like every other field in this class. Themes
			/// themselves are not listed in any of these five tables.
			/// </summary>
			public const int theme = 2130772245;
			
			public const int thickness = 2130772182;
			
			public const int thumbTextPadding = 2130772220;
			
			public const int thumbTint = 2130772215;
			
			public const int thumbTintMode = 2130772216;
			
			public const int tickMark = 2130772044;
			
			public const int tickMarkTint = 2130772045;
			
			public const int tickMarkTintMode = 2130772046;
			
			public const int tint = 2130772042;
			
			public const int tintMode = 2130772043;
			
			public const int title = 2130772005;
			
			public const int titleEnabled = 2130772270;
			
			public const int titleMargin = 2130772228;
			
			public const int titleMarginBottom = 2130772232;
			
			public const int titleMarginEnd = 2130772230;
			
			public const int titleMarginStart = 2130772229;
			
			public const int titleMarginTop = 2130772231;
			
			public const int titleMargins = 2130772233;
			
			public const int titlePadding = 2130772365;
			
			public const int titleTextAppearance = 2130772226;
			
			public const int titleTextColor = 2130772241;
			
			public const int titleTextStyle = 2130772009;
			
			public const int toolbarId = 2130772265;
			
			public const int toolbarNavigationButtonStyle = 2130772112;
			
			public const int toolbarStyle = 2130772111;
			
			public const int tooltipForegroundColor = 2130772169;
			
			public const int tooltipFrameBackground = 2130772168;
			
			public const int tooltipText = 2130772193;
			
			public const int topPadding = 2130772366;
			
			public const int track = 2130772217;
			
			public const int trackTint = 2130772218;
			
			public const int trackTintMode = 2130772219;
			
			public const int unselectedColor = 2130772348;
			
			public const int useCompatPadding = 2130772288;
			
			public const int useDefaultMargins = 2130771980;
			
			public const int voiceIcon = 2130772210;
			
			/// <summary>
			/// The six vpi attributes fill entries 371 to 376 (2130772339 to 2130772344).
			/// vpiTabPageIndicatorStyle, 343, is listed before vpiTitlePageIndicatorStyle, 342,
			/// because "Tab" sorts before "Tit".
			/// </summary>
			public const int vpiCirclePageIndicatorStyle = 2130772339;
			
			public const int vpiIconPageIndicatorStyle = 2130772340;
			
			public const int vpiLinePageIndicatorStyle = 2130772341;
			
			public const int vpiTabPageIndicatorStyle = 2130772343;
			
			public const int vpiTitlePageIndicatorStyle = 2130772342;
			
			public const int vpiUnderlinePageIndicatorStyle = 2130772344;
			
			public const int windowActionBar = 2130772054;
			
			public const int windowActionBarOverlay = 2130772056;
			
			public const int windowActionModeOverlay = 2130772057;
			
			public const int windowFixedHeightMajor = 2130772061;
			
			public const int windowFixedHeightMinor = 2130772059;
			
			public const int windowFixedWidthMajor = 2130772058;
			
			public const int windowFixedWidthMinor = 2130772060;
			
			public const int windowMinWidthMajor = 2130772062;
			
			public const int windowMinWidthMinor = 2130772063;
			
			public const int windowNoTitle = 2130772055;
			
			/// <summary>
			/// Runs the runtime call once for Attribute. This is independent of the identical
			/// constructors in the other nested classes.
			/// </summary>
			static Attribute() {
				// Same parameterless call as in the other tables, so the runtime, not this table,
				// decides which values are updated.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			/// <summary>
			/// Private, so Attribute cannot be instantiated. Together with the const fields, that
			/// leaves the class with no state and nothing to construct.
			/// </summary>
			private Attribute() {
			}
		}
		
		/// <summary>
		/// Identifiers for boolean resources, type byte 0x0C, with eleven consecutive entries 0
		/// through 10. Within Resource, the bare name Boolean refers to this class, not
		/// System.Boolean. The bool keyword is unaffected and still means the system type. The true
		/// or false value lives in the packaged resources and is read with Resources.GetBoolean and
		/// the identifier.
		/// </summary>
		public partial class Boolean
		{
			
			/// <summary>
			/// Listed first because ordinal sorting puts uppercase 'T' (0x54) before lowercase 'a'
			/// (0x61). 2131492874 minus 2130706432 is 786442, which is 0xC000A. That makes it entry
			/// 10, numerically the last in this table.
			/// </summary>
			public const int Tablet = 2131492874;
			
			/// <summary>
			/// 2131492864 is exactly 0x7F0C0000, entry 0 and the lowest boolean. The other abc_ and
			/// default_ names continue one by one up to entry 9.
			/// </summary>
			public const int abc_action_bar_embed_tabs = 2131492864;
			
			public const int abc_allow_stacked_button_bar = 2131492865;
			
			public const int abc_config_actionMenuItemAllCaps = 2131492866;
			
			public const int abc_config_closeDialogWhenTouchOutside = 2131492867;
			
			public const int abc_config_showMenuShortcutsWhenKeyboardPresent = 2131492868;
			
			public const int default_circle_indicator_centered = 2131492869;
			
			public const int default_circle_indicator_snap = 2131492870;
			
			public const int default_line_indicator_centered = 2131492871;
			
			public const int default_title_indicator_selected_bold = 2131492872;
			
			/// <summary>
			/// Entry 9 (2131492873), the last of the lowercase names. Only Tablet, at entry 10,
			/// lies above it.
			/// </summary>
			public const int default_underline_indicator_fades = 2131492873;
			
			/// <summary>
			/// Single-run static initialization for Boolean. It is separate from the other tables'
			/// constructors, so each table triggers the runtime call on its own.
			/// </summary>
			static Boolean() {
				// Same runtime call. Any exception here surfaces as a TypeInitializationException
				// for Boolean only.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			/// <summary>
			/// Keeps Boolean from being instantiated. This matters because its name otherwise reads
			/// like the system value type.
			/// </summary>
			private Boolean() {
			}
		}
		
		/// <summary>
		/// Colour resource identifiers with type byte 0x0A. They range from
		/// cardview_dark_background = 2131361792 (0x7F0A0000) to vpi__light_theme = 2131361934
		/// (0x7F0A008E). These are identifiers to resolve through a colour lookup, not packed ARGB
		/// values. Passed where a colour is expected, the identifier's own bits would be read as
		/// alpha, red, green and blue. Inside Resource, the bare name Color binds to this class
		/// rather than Android.Graphics.Color.
		/// </summary>
		public partial class Color
		{
			
			/// <summary>
			/// 2131361909 minus 2130706432 is 655477. Subtracting the type part 0xA0000 (655360)
			/// leaves entry 117, which is 0x75.
			/// </summary>
			public const int abc_background_cache_hint_selector_material_dark = 2131361909;
			
			public const int abc_background_cache_hint_selector_material_light = 2131361910;
			
			public const int abc_btn_colored_borderless_text_material = 2131361911;
			
			public const int abc_btn_colored_text_material = 2131361912;
			
			public const int abc_color_highlight_material = 2131361913;
			
			public const int abc_hint_foreground_material_dark = 2131361914;
			
			public const int abc_hint_foreground_material_light = 2131361915;
			
			/// <summary>
			/// Entry 4 (2131361796), far below the other abc_ colours around entry 117. A shared
			/// name prefix does not imply neighbouring identifiers.
			/// </summary>
			public const int abc_input_method_navigation_guard = 2131361796;
			
			public const int abc_primary_text_disable_only_material_dark = 2131361916;
			
			public const int abc_primary_text_disable_only_material_light = 2131361917;
			
			public const int abc_primary_text_material_dark = 2131361918;
			
			public const int abc_primary_text_material_light = 2131361919;
			
			public const int abc_search_url_text = 2131361920;
			
			public const int abc_search_url_text_normal = 2131361797;
			
			public const int abc_search_url_text_pressed = 2131361798;
			
			public const int abc_search_url_text_selected = 2131361799;
			
			public const int abc_secondary_text_material_dark = 2131361921;
			
			public const int abc_secondary_text_material_light = 2131361922;
			
			public const int abc_tint_btn_checkable = 2131361923;
			
			public const int abc_tint_default = 2131361924;
			
			public const int abc_tint_edittext = 2131361925;
			
			public const int abc_tint_seek_thumb = 2131361926;
			
			public const int abc_tint_spinner = 2131361927;
			
			public const int abc_tint_switch_track = 2131361928;
			
			/// <summary>
			/// accent is entry 92 (2131361884). With accentdark, accentlight, accentpressed,
			/// accentnormal, accentactivated and accenthighlight, it fills entries 92 to 98 in that
			/// numeric order, which differs from the listed name order.
			/// </summary>
			public const int accent = 2131361884;
			
			public const int accent_material_dark = 2131361800;
			
			public const int accent_material_light = 2131361801;
			
			public const int accentactivated = 2131361889;
			
			public const int accentdark = 2131361885;
			
			public const int accenthighlight = 2131361890;
			
			public const int accentlight = 2131361886;
			
			public const int accentnormal = 2131361888;
			
			public const int accentpressed = 2131361887;
			
			public const int background_floating_material_dark = 2131361802;
			
			public const int background_floating_material_light = 2131361803;
			
			public const int background_material_dark = 2131361804;
			
			public const int background_material_light = 2131361805;
			
			public const int background_pressed = 2131361908;
			
			public const int backgroundcolor = 2131361893;
			
			/// <summary>
			/// black54 is 2131361905 while black87, listed after it, is 2131361904. The same
			/// reversal holds for white54 (907) and white87 (906) further down.
			/// </summary>
			public const int black54 = 2131361905;
			
			public const int black87 = 2131361904;
			
			public const int bright_foreground_disabled_material_dark = 2131361806;
			
			public const int bright_foreground_disabled_material_light = 2131361807;
			
			public const int bright_foreground_inverse_material_dark = 2131361808;
			
			public const int bright_foreground_inverse_material_light = 2131361809;
			
			public const int bright_foreground_material_dark = 2131361810;
			
			public const int bright_foreground_material_light = 2131361811;
			
			public const int button_material_dark = 2131361812;
			
			public const int button_material_light = 2131361813;
			
			public const int buttonbackground = 2131361895;
			
			/// <summary>
			/// 2131361792 is exactly 0x7F0A0000, entry 0, the lowest colour identifier and the base
			/// for the offsets worked out in this class.
			/// </summary>
			public const int cardview_dark_background = 2131361792;
			
			public const int cardview_light_background = 2131361793;
			
			public const int cardview_shadow_end_color = 2131361794;
			
			public const int cardview_shadow_start_color = 2131361795;
			
			public const int default_circle_indicator_fill_color = 2131361875;
			
			public const int default_circle_indicator_page_color = 2131361876;
			
			public const int default_circle_indicator_stroke_color = 2131361877;
			
			public const int default_line_indicator_selected_color = 2131361878;
			
			public const int default_line_indicator_unselected_color = 2131361879;
			
			public const int default_title_indicator_footer_color = 2131361880;
			
			public const int default_title_indicator_selected_color = 2131361881;
			
			public const int default_title_indicator_text_color = 2131361882;
			
			public const int default_underline_indicator_selected_color = 2131361883;
			
			public const int design_bottom_navigation_shadow_color = 2131361856;
			
			public const int design_error = 2131361929;
			
			public const int design_fab_shadow_end_color = 2131361857;
			
			public const int design_fab_shadow_mid_color = 2131361858;
			
			public const int design_fab_shadow_start_color = 2131361859;
			
			public const int design_fab_stroke_end_inner_color = 2131361860;
			
			public const int design_fab_stroke_end_outer_color = 2131361861;
			
			public const int design_fab_stroke_top_inner_color = 2131361862;
			
			public const int design_fab_stroke_top_outer_color = 2131361863;
			
			public const int design_snackbar_background_color = 2131361864;
			
			public const int design_tint_password_toggle = 2131361930;
			
			public const int dim_foreground_disabled_material_dark = 2131361814;
			
			public const int dim_foreground_disabled_material_light = 2131361815;
			
			public const int dim_foreground_material_dark = 2131361816;
			
			public const int dim_foreground_material_light = 2131361817;
			
			public const int disabled = 2131361896;
			
			public const int discount = 2131361897;
			
			public const int error_color_material = 2131361818;
			
			public const int foreground_material_dark = 2131361819;
			
			public const int foreground_material_light = 2131361820;
			
			public const int highlighted_text_material_dark = 2131361821;
			
			public const int highlighted_text_material_light = 2131361822;
			
			public const int hinthighlight = 2131361892;
			
			public const int hinthighlighttransparent = 2131361891;
			
			public const int material_blue_grey_800 = 2131361823;
			
			public const int material_blue_grey_900 = 2131361824;
			
			public const int material_blue_grey_950 = 2131361825;
			
			public const int material_deep_teal_200 = 2131361826;
			
			public const int material_deep_teal_500 = 2131361827;
			
			public const int material_grey_100 = 2131361828;
			
			public const int material_grey_300 = 2131361829;
			
			/// <summary>
			/// Listed after material_grey_300 because names are compared as strings, and '5' sorts
			/// after '3'. Its value, 2131361830, sits between grey_300 (829) and grey_600 (831).
			/// </summary>
			public const int material_grey_50 = 2131361830;
			
			public const int material_grey_600 = 2131361831;
			
			public const int material_grey_800 = 2131361832;
			
			public const int material_grey_850 = 2131361833;
			
			public const int material_grey_900 = 2131361834;
			
			public const int negative = 2131361899;
			
			public const int notification_action_color_filter = 2131361865;
			
			public const int notification_icon_bg_color = 2131361866;
			
			public const int notification_material_background_media_default_color = 2131361855;
			
			public const int popupbackground = 2131361901;
			
			public const int positive = 2131361898;
			
			public const int postotalbackground = 2131361894;
			
			public const int primary_dark_material_dark = 2131361835;
			
			public const int primary_dark_material_light = 2131361836;
			
			public const int primary_material_dark = 2131361837;
			
			public const int primary_material_light = 2131361838;
			
			public const int primary_text_default_material_dark = 2131361839;
			
			public const int primary_text_default_material_light = 2131361840;
			
			public const int primary_text_disabled_material_dark = 2131361841;
			
			public const int primary_text_disabled_material_light = 2131361842;
			
			public const int ripple_material_dark = 2131361843;
			
			public const int ripple_material_light = 2131361844;
			
			public const int secondary_text_default_material_dark = 2131361845;
			
			public const int secondary_text_default_material_light = 2131361846;
			
			public const int secondary_text_disabled_material_dark = 2131361847;
			
			public const int secondary_text_disabled_material_light = 2131361848;
			
			public const int switch_thumb_disabled_material_dark = 2131361849;
			
			public const int switch_thumb_disabled_material_light = 2131361850;
			
			public const int switch_thumb_material_dark = 2131361931;
			
			public const int switch_thumb_material_light = 2131361932;
			
			public const int switch_thumb_normal_material_dark = 2131361851;
			
			public const int switch_thumb_normal_material_light = 2131361852;
			
			public const int tooltip_background_dark = 2131361853;
			
			public const int tooltip_background_light = 2131361854;
			
			/// <summary>
			/// Entry 110 (2131361902), a resource identifier like the rest. Code that wants a fully
			/// transparent colour still has to resolve it rather than use the number.
			/// </summary>
			public const int transparent = 2131361902;
			
			public const int vpi__background_holo_dark = 2131361867;
			
			public const int vpi__background_holo_light = 2131361868;
			
			public const int vpi__bright_foreground_disabled_holo_dark = 2131361871;
			
			public const int vpi__bright_foreground_disabled_holo_light = 2131361872;
			
			public const int vpi__bright_foreground_holo_dark = 2131361869;
			
			public const int vpi__bright_foreground_holo_light = 2131361870;
			
			public const int vpi__bright_foreground_inverse_holo_dark = 2131361873;
			
			public const int vpi__bright_foreground_inverse_holo_light = 2131361874;
			
			/// <summary>
			/// vpi__dark_theme (2131361933, entry 0x8D) and vpi__light_theme (2131361934, entry
			/// 0x8E) are the two highest colour identifiers. The double underscore is part of the
			/// resource name and must match it exactly.
			/// </summary>
			public const int vpi__dark_theme = 2131361933;
			
			public const int vpi__light_theme = 2131361934;
			
			public const int warning = 2131361900;
			
			/// <summary>
			/// white is 2131361903, entry 111, one below white87 and two below white54.
			/// </summary>
			public const int white = 2131361903;
			
			public const int white54 = 2131361907;
			
			public const int white87 = 2131361906;
			
			/// <summary>
			/// Single-run static initialization for Color, independent of the four other tables.
			/// </summary>
			static Color() {
				// The same parameterless runtime call closes every table. A failure here leaves
				// only Color uninitialized.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			/// <summary>
			/// Private so Color cannot be instantiated; like the other tables, it is a holder for
			/// its constants and nothing else.
			/// </summary>
			private Color() {
			}
		}
	}
}
#pragma warning restore 1591
