/*
 * Defines the numeric style and theme identifiers that screens pass to Android wherever a style
 * resource id is expected, so that code can name a style, such as Resource.Style.ApplicationTheme,
 * instead of writing its raw number. The nested Style class holds nothing but public int
 * constants: it has no state, no methods and no required call order. Values run from 2131296256
 * (CardView) up to 2131296683 (CustomShowcaseTheme), and all of them fit well inside int.MaxValue.
 * The members are listed alphabetically by name, not by value, so position in the list says
 * nothing about the number.
 */
namespace Presentation
{
	public partial class Resource
	{
		public partial class Style
		{
			
			/// <summary>
			/// Adjacent names do not mean adjacent values. AlertDialog_AppCompat (2131296409) and
			/// AlertDialog_AppCompat_Light (2131296410) differ by one, but
			/// Animation_Design_BottomSheetDialog further down jumps to 2131296611. Always look up
			/// a style by its name and never compute one id from another.
			/// </summary>
			public const int AlertDialog_AppCompat = 2131296409;
			
			public const int AlertDialog_AppCompat_Light = 2131296410;
			
			/// <summary>
			/// The three Animation_AppCompat entries take the consecutive values 2131296411 to
			/// 2131296413. The Design entry below them breaks that run, so no pattern holds across
			/// naming groups.
			/// </summary>
			public const int Animation_AppCompat_Dialog = 2131296411;
			
			public const int Animation_AppCompat_DropDownUp = 2131296412;
			
			public const int Animation_AppCompat_Tooltip = 2131296413;
			
			public const int Animation_Design_BottomSheetDialog = 2131296611;
			
			/// <summary>
			/// ApplicationTheme (2131296657) and ApplicationThemeNoActionBar (2131296658) are two
			/// separate ids with nothing in the code linking them. Android applies a theme only to
			/// views created after it has been set, so any screen that switches between these two
			/// must do so before it inflates its layout.
			/// </summary>
			public const int ApplicationTheme = 2131296657;
			
			public const int ApplicationThemeNoActionBar = 2131296658;
			
			/// <summary>
			/// A Base_ entry and its unprefixed partner are distinct styles with distinct ids. For
			/// example, Base_AlertDialog_AppCompat is 2131296414 while AlertDialog_AppCompat is
			/// 2131296409. Every member is a plain int, so the compiler will not flag it if one is
			/// used where the other was meant.
			/// </summary>
			public const int Base_AlertDialog_AppCompat = 2131296414;
			
			public const int Base_AlertDialog_AppCompat_Light = 2131296415;
			
			public const int Base_Animation_AppCompat_Dialog = 2131296416;
			
			public const int Base_Animation_AppCompat_DropDownUp = 2131296417;
			
			public const int Base_Animation_AppCompat_Tooltip = 2131296418;
			
			/// <summary>
			/// Base_CardView is 2131296257, one above CardView (2131296256), which is the lowest
			/// value in the class. The other two CardView entries, CardView_Dark and
			/// CardView_Light, take 2131296258 and 2131296259.
			/// </summary>
			public const int Base_CardView = 2131296257;
			
			public const int Base_DialogWindowTitle_AppCompat = 2131296419;
			
			public const int Base_DialogWindowTitleBackground_AppCompat = 2131296420;
			
			/// <summary>
			/// The Base_TextAppearance entries identify text-appearance styles, not themes. Theme
			/// ids and text-appearance ids share the int type, so passing a text-appearance id
			/// where a theme id is expected still compiles, and the mistake shows up only at run
			/// time.
			/// </summary>
			public const int Base_TextAppearance_AppCompat = 2131296317;
			
			public const int Base_TextAppearance_AppCompat_Body1 = 2131296318;
			
			public const int Base_TextAppearance_AppCompat_Body2 = 2131296319;
			
			public const int Base_TextAppearance_AppCompat_Button = 2131296299;
			
			public const int Base_TextAppearance_AppCompat_Caption = 2131296320;
			
			public const int Base_TextAppearance_AppCompat_Display1 = 2131296321;
			
			public const int Base_TextAppearance_AppCompat_Display2 = 2131296322;
			
			public const int Base_TextAppearance_AppCompat_Display3 = 2131296323;
			
			public const int Base_TextAppearance_AppCompat_Display4 = 2131296324;
			
			public const int Base_TextAppearance_AppCompat_Headline = 2131296325;
			
			/// <summary>
			/// Each Inverse entry has its own id that is unrelated to the id of its plain partner.
			/// Base_TextAppearance_AppCompat_Inverse is 2131296271, while
			/// Base_TextAppearance_AppCompat is 2131296317. Choosing the inverse variant therefore
			/// means naming it directly.
			/// </summary>
			public const int Base_TextAppearance_AppCompat_Inverse = 2131296271;
			
			public const int Base_TextAppearance_AppCompat_Large = 2131296326;
			
			public const int Base_TextAppearance_AppCompat_Large_Inverse = 2131296272;
			
			public const int Base_TextAppearance_AppCompat_Light_Widget_PopupMenu_Large = 2131296327;
			
			public const int Base_TextAppearance_AppCompat_Light_Widget_PopupMenu_Small = 2131296328;
			
			public const int Base_TextAppearance_AppCompat_Medium = 2131296329;
			
			public const int Base_TextAppearance_AppCompat_Medium_Inverse = 2131296273;
			
			public const int Base_TextAppearance_AppCompat_Menu = 2131296330;
			
			public const int Base_TextAppearance_AppCompat_SearchResult = 2131296421;
			
			public const int Base_TextAppearance_AppCompat_SearchResult_Subtitle = 2131296331;
			
			public const int Base_TextAppearance_AppCompat_SearchResult_Title = 2131296332;
			
			public const int Base_TextAppearance_AppCompat_Small = 2131296333;
			
			public const int Base_TextAppearance_AppCompat_Small_Inverse = 2131296274;
			
			public const int Base_TextAppearance_AppCompat_Subhead = 2131296334;
			
			public const int Base_TextAppearance_AppCompat_Subhead_Inverse = 2131296275;
			
			public const int Base_TextAppearance_AppCompat_Title = 2131296335;
			
			public const int Base_TextAppearance_AppCompat_Title_Inverse = 2131296276;
			
			public const int Base_TextAppearance_AppCompat_Tooltip = 2131296422;
			
			/// <summary>
			/// The ActionBar and ActionMode text-appearance ids are scattered: ActionBar_Menu is
			/// 2131296394, while ActionBar_Subtitle is 2131296336. This is another reason to take
			/// every value from its name rather than from its neighbours.
			/// </summary>
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Menu = 2131296394;
			
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Subtitle = 2131296336;
			
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Subtitle_Inverse = 2131296337;
			
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Title = 2131296338;
			
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Title_Inverse = 2131296339;
			
			public const int Base_TextAppearance_AppCompat_Widget_ActionMode_Subtitle = 2131296340;
			
			public const int Base_TextAppearance_AppCompat_Widget_ActionMode_Title = 2131296341;
			
			public const int Base_TextAppearance_AppCompat_Widget_Button = 2131296342;
			
			/// <summary>
			/// The Button variants are three separate ids, 2131296401, 2131296402 and 2131296395.
			/// The Borderless_Colored and Colored entries sit next to each other in value, but
			/// Inverse does not follow them.
			/// </summary>
			public const int Base_TextAppearance_AppCompat_Widget_Button_Borderless_Colored = 2131296401;
			
			public const int Base_TextAppearance_AppCompat_Widget_Button_Colored = 2131296402;
			
			public const int Base_TextAppearance_AppCompat_Widget_Button_Inverse = 2131296395;
			
			public const int Base_TextAppearance_AppCompat_Widget_DropDownItem = 2131296423;
			
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Header = 2131296343;
			
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Large = 2131296344;
			
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Small = 2131296345;
			
			public const int Base_TextAppearance_AppCompat_Widget_Switch = 2131296346;
			
			public const int Base_TextAppearance_AppCompat_Widget_TextView_SpinnerItem = 2131296347;
			
			public const int Base_TextAppearance_Widget_AppCompat_ExpandedMenu_Item = 2131296424;
			
			public const int Base_TextAppearance_Widget_AppCompat_Toolbar_Subtitle = 2131296348;
			
			public const int Base_TextAppearance_Widget_AppCompat_Toolbar_Title = 2131296349;
			
			/// <summary>
			/// The Base_Theme_AppCompat ids mark the start of the theme entries, as opposed to the
			/// text-appearance entries above. Dialog, Light and FixedSize variants each have their
			/// own id, with no offset tying them to the base entry (2131296350).
			/// </summary>
			public const int Base_Theme_AppCompat = 2131296350;
			
			public const int Base_Theme_AppCompat_CompactMenu = 2131296425;
			
			public const int Base_Theme_AppCompat_Dialog = 2131296277;
			
			public const int Base_Theme_AppCompat_Dialog_Alert = 2131296278;
			
			public const int Base_Theme_AppCompat_Dialog_FixedSize = 2131296426;
			
			public const int Base_Theme_AppCompat_Dialog_MinWidth = 2131296279;
			
			/// <summary>
			/// Base_Theme_AppCompat_DialogWhenLarge (2131296261) and its Light partner (2131296262)
			/// sit near the bottom of the value range, far from the other Base_Theme entries in the
			/// 2131296277 to 2131296428 range.
			/// </summary>
			public const int Base_Theme_AppCompat_DialogWhenLarge = 2131296261;
			
			public const int Base_Theme_AppCompat_Light = 2131296351;
			
			public const int Base_Theme_AppCompat_Light_DarkActionBar = 2131296427;
			
			public const int Base_Theme_AppCompat_Light_Dialog = 2131296280;
			
			public const int Base_Theme_AppCompat_Light_Dialog_Alert = 2131296281;
			
			public const int Base_Theme_AppCompat_Light_Dialog_FixedSize = 2131296428;
			
			public const int Base_Theme_AppCompat_Light_Dialog_MinWidth = 2131296282;
			
			public const int Base_Theme_AppCompat_Light_DialogWhenLarge = 2131296262;
			
			/// <summary>
			/// The ThemeOverlay ids refer to overlay styles, which are kept separate from the full
			/// themes above. Dark and ActionBar variants take the consecutive values 2131296429 to
			/// 2131296433, apart from the two Dialog overlays, which are 2131296283 and 2131296284.
			/// </summary>
			public const int Base_ThemeOverlay_AppCompat = 2131296429;
			
			public const int Base_ThemeOverlay_AppCompat_ActionBar = 2131296430;
			
			public const int Base_ThemeOverlay_AppCompat_Dark = 2131296431;
			
			public const int Base_ThemeOverlay_AppCompat_Dark_ActionBar = 2131296432;
			
			public const int Base_ThemeOverlay_AppCompat_Dialog = 2131296283;
			
			public const int Base_ThemeOverlay_AppCompat_Dialog_Alert = 2131296284;
			
			public const int Base_ThemeOverlay_AppCompat_Light = 2131296433;
			
			/// <summary>
			/// The V11 in these names is simply part of the name as it stands. Each such entry is
			/// its own style with its own id, separate from the entry without the number:
			/// Base_V11_Theme_AppCompat_Dialog is 2131296285, while Base_Theme_AppCompat_Dialog is
			/// 2131296277.
			/// </summary>
			public const int Base_V11_Theme_AppCompat_Dialog = 2131296285;
			
			public const int Base_V11_Theme_AppCompat_Light_Dialog = 2131296286;
			
			public const int Base_V11_ThemeOverlay_AppCompat_Dialog = 2131296287;
			
			public const int Base_V12_Widget_AppCompat_AutoCompleteTextView = 2131296295;
			
			public const int Base_V12_Widget_AppCompat_EditText = 2131296296;
			
			public const int Base_V14_Widget_Design_AppBarLayout = 2131296612;
			
			/// <summary>
			/// Each numbered variant has its own id, apart from the entry without a number. For
			/// example, Base_V21_Theme_AppCompat is 2131296352, while Base_Theme_AppCompat is
			/// 2131296350. Code that needs one particular variant must name it exactly, because the
			/// ids are unrelated.
			/// </summary>
			public const int Base_V21_Theme_AppCompat = 2131296352;
			
			public const int Base_V21_Theme_AppCompat_Dialog = 2131296353;
			
			public const int Base_V21_Theme_AppCompat_Light = 2131296354;
			
			public const int Base_V21_Theme_AppCompat_Light_Dialog = 2131296355;
			
			public const int Base_V21_ThemeOverlay_AppCompat_Dialog = 2131296356;
			
			/// <summary>
			/// The Design AppBarLayout entries with V14, V21 and V26 in their names take
			/// 2131296612, 2131296608 and 2131296610. The plain Base_Widget_Design_AppBarLayout
			/// takes 2131296609, so their values do not follow the order of those numbers.
			/// </summary>
			public const int Base_V21_Widget_Design_AppBarLayout = 2131296608;
			
			public const int Base_V22_Theme_AppCompat = 2131296392;
			
			public const int Base_V22_Theme_AppCompat_Light = 2131296393;
			
			public const int Base_V23_Theme_AppCompat = 2131296396;
			
			public const int Base_V23_Theme_AppCompat_Light = 2131296397;
			
			public const int Base_V26_Theme_AppCompat = 2131296405;
			
			public const int Base_V26_Theme_AppCompat_Light = 2131296406;
			
			public const int Base_V26_Widget_AppCompat_Toolbar = 2131296407;
			
			public const int Base_V26_Widget_Design_AppBarLayout = 2131296610;
			
			/// <summary>
			/// The V7 entries run consecutively from 2131296434 to 2131296441 in the same order as
			/// their names. Like every other group here, that run is not enforced anywhere in the
			/// code.
			/// </summary>
			public const int Base_V7_Theme_AppCompat = 2131296434;
			
			public const int Base_V7_Theme_AppCompat_Dialog = 2131296435;
			
			public const int Base_V7_Theme_AppCompat_Light = 2131296436;
			
			public const int Base_V7_Theme_AppCompat_Light_Dialog = 2131296437;
			
			public const int Base_V7_ThemeOverlay_AppCompat_Dialog = 2131296438;
			
			public const int Base_V7_Widget_AppCompat_AutoCompleteTextView = 2131296439;
			
			public const int Base_V7_Widget_AppCompat_EditText = 2131296440;
			
			public const int Base_V7_Widget_AppCompat_Toolbar = 2131296441;
			
			/// <summary>
			/// The Base_Widget_AppCompat block gives ids for widget styles. These are meant for
			/// individual views, not for whole screens, even though the int type does not
			/// distinguish between them.
			/// </summary>
			public const int Base_Widget_AppCompat_ActionBar = 2131296442;
			
			public const int Base_Widget_AppCompat_ActionBar_Solid = 2131296443;
			
			public const int Base_Widget_AppCompat_ActionBar_TabBar = 2131296444;
			
			public const int Base_Widget_AppCompat_ActionBar_TabText = 2131296357;
			
			public const int Base_Widget_AppCompat_ActionBar_TabView = 2131296358;
			
			public const int Base_Widget_AppCompat_ActionButton = 2131296359;
			
			public const int Base_Widget_AppCompat_ActionButton_CloseMode = 2131296360;
			
			public const int Base_Widget_AppCompat_ActionButton_Overflow = 2131296361;
			
			public const int Base_Widget_AppCompat_ActionMode = 2131296445;
			
			public const int Base_Widget_AppCompat_ActivityChooserView = 2131296446;
			
			public const int Base_Widget_AppCompat_AutoCompleteTextView = 2131296297;
			
			public const int Base_Widget_AppCompat_Button = 2131296362;
			
			public const int Base_Widget_AppCompat_Button_Borderless = 2131296363;
			
			public const int Base_Widget_AppCompat_Button_Borderless_Colored = 2131296364;
			
			public const int Base_Widget_AppCompat_Button_ButtonBar_AlertDialog = 2131296447;
			
			public const int Base_Widget_AppCompat_Button_Colored = 2131296398;
			
			public const int Base_Widget_AppCompat_Button_Small = 2131296365;
			
			public const int Base_Widget_AppCompat_ButtonBar = 2131296366;
			
			public const int Base_Widget_AppCompat_ButtonBar_AlertDialog = 2131296448;
			
			public const int Base_Widget_AppCompat_CompoundButton_CheckBox = 2131296367;
			
			public const int Base_Widget_AppCompat_CompoundButton_RadioButton = 2131296368;
			
			public const int Base_Widget_AppCompat_CompoundButton_Switch = 2131296449;
			
			/// <summary>
			/// Base_Widget_AppCompat_DrawerArrowToggle is 2131296260, one of the lowest values in
			/// the class. Its _Common entry, by contrast, is 2131296450, which shows that related
			/// names can lie far apart in value.
			/// </summary>
			public const int Base_Widget_AppCompat_DrawerArrowToggle = 2131296260;
			
			public const int Base_Widget_AppCompat_DrawerArrowToggle_Common = 2131296450;
			
			public const int Base_Widget_AppCompat_DropDownItem_Spinner = 2131296369;
			
			public const int Base_Widget_AppCompat_EditText = 2131296298;
			
			public const int Base_Widget_AppCompat_ImageButton = 2131296370;
			
			public const int Base_Widget_AppCompat_Light_ActionBar = 2131296451;
			
			public const int Base_Widget_AppCompat_Light_ActionBar_Solid = 2131296452;
			
			public const int Base_Widget_AppCompat_Light_ActionBar_TabBar = 2131296453;
			
			public const int Base_Widget_AppCompat_Light_ActionBar_TabText = 2131296371;
			
			public const int Base_Widget_AppCompat_Light_ActionBar_TabText_Inverse = 2131296372;
			
			public const int Base_Widget_AppCompat_Light_ActionBar_TabView = 2131296373;
			
			public const int Base_Widget_AppCompat_Light_PopupMenu = 2131296374;
			
			public const int Base_Widget_AppCompat_Light_PopupMenu_Overflow = 2131296375;
			
			public const int Base_Widget_AppCompat_ListMenuView = 2131296454;
			
			public const int Base_Widget_AppCompat_ListPopupWindow = 2131296376;
			
			public const int Base_Widget_AppCompat_ListView = 2131296377;
			
			public const int Base_Widget_AppCompat_ListView_DropDown = 2131296378;
			
			public const int Base_Widget_AppCompat_ListView_Menu = 2131296379;
			
			public const int Base_Widget_AppCompat_PopupMenu = 2131296380;
			
			public const int Base_Widget_AppCompat_PopupMenu_Overflow = 2131296381;
			
			public const int Base_Widget_AppCompat_PopupWindow = 2131296455;

			/// <summary>
			/// The ProgressBar pair, 2131296288 and 2131296289, comes in value before the Button
			/// and ButtonBar entries listed above it. This is one more case where list order and
			/// value order disagree.
			/// </summary>
			public const int Base_Widget_AppCompat_ProgressBar = 2131296288;
			
			public const int Base_Widget_AppCompat_ProgressBar_Horizontal = 2131296289;
			
			public const int Base_Widget_AppCompat_RatingBar = 2131296382;
			
			public const int Base_Widget_AppCompat_RatingBar_Indicator = 2131296399;
			
			public const int Base_Widget_AppCompat_RatingBar_Small = 2131296400;
			
			public const int Base_Widget_AppCompat_SearchView = 2131296456;
			
			public const int Base_Widget_AppCompat_SearchView_ActionBar = 2131296457;
			
			public const int Base_Widget_AppCompat_SeekBar = 2131296383;
			
			public const int Base_Widget_AppCompat_SeekBar_Discrete = 2131296458;
			
			public const int Base_Widget_AppCompat_Spinner = 2131296384;
			
			public const int Base_Widget_AppCompat_Spinner_Underlined = 2131296263;
			
			public const int Base_Widget_AppCompat_TextView_SpinnerItem = 2131296385;
			
			public const int Base_Widget_AppCompat_Toolbar = 2131296408;
			
			public const int Base_Widget_AppCompat_Toolbar_Button_Navigation = 2131296386;
			
			/// <summary>
			/// The Design entries inside the Base_Widget block, AppBarLayout (2131296609) and
			/// TabLayout (2131296613), lie in the 2131296607 to 2131296636 range along with the
			/// other Design ids.
			/// </summary>
			public const int Base_Widget_Design_AppBarLayout = 2131296609;
			
			public const int Base_Widget_Design_TabLayout = 2131296613;
			
			/// <summary>
			/// BaseApplicationTheme is 2131296656, just below ApplicationTheme (2131296657) and
			/// ApplicationThemeNoActionBar (2131296658). Unlike the AppCompat and Design entries,
			/// these three names carry no library prefix.
			/// </summary>
			public const int BaseApplicationTheme = 2131296656;
			
			/// <summary>
			/// Each style in the unprefixed typography set has a Light partner whose value happens
			/// to be 12 higher: Body1 is 2131296667 and Body1Light is 2131296679, while Button is
			/// 2131296670 and ButtonLight is 2131296682. No code enforces that gap, so always pick
			/// the Light variant by its name.
			/// </summary>
			public const int Body1 = 2131296667;
			
			public const int Body1Light = 2131296679;
			
			public const int Body2 = 2131296666;
			
			public const int Body2Light = 2131296678;
			
			public const int Button = 2131296670;
			
			public const int ButtonLight = 2131296682;
			
			public const int Caption = 2131296668;
			
			public const int CaptionLight = 2131296680;
			
			/// <summary>
			/// The three CardView entries take 2131296256, 2131296258 and 2131296259. The value
			/// 2131296257 in between belongs to Base_CardView.
			/// </summary>
			public const int CardView = 2131296256;
			
			public const int CardView_Dark = 2131296258;
			
			public const int CardView_Light = 2131296259;
			
			/// <summary>
			/// CustomShowcaseTheme, at 2131296683, is the highest value in the class.
			/// </summary>
			public const int CustomShowcaseTheme = 2131296683;
			
			/// <summary>
			/// In the Display set the values fall as the number in the name rises: Display1 is
			/// 2131296662 and Display4 is 2131296659. Code that counts through display sizes must
			/// therefore use the names and cannot step the id.
			/// </summary>
			public const int Display1 = 2131296662;
			
			public const int Display1Light = 2131296674;
			
			public const int Display2 = 2131296661;
			
			public const int Display2Light = 2131296673;
			
			public const int Display3 = 2131296660;
			
			public const int Display3Light = 2131296672;
			
			public const int Display4 = 2131296659;
			
			public const int Display4Light = 2131296671;
			
			/// <summary>
			/// This name is spelled HeadLine, with a capital L, and its partner is HeadLineLight.
			/// It is a different constant from TextAppearance_AppCompat_Headline, so both spellings
			/// have to be matched exactly.
			/// </summary>
			public const int HeadLine = 2131296663;
			
			public const int HeadLineLight = 2131296675;
			
			public const int Menu = 2131296669;
			
			public const int MenuLight = 2131296681;
			
			/// <summary>
			/// The Platform_ entries are separate ids from the Base_ and unprefixed styles with
			/// similar names. Platform_AppCompat is 2131296290, which is unrelated to
			/// Theme_AppCompat at 2131296509.
			/// </summary>
			public const int Platform_AppCompat = 2131296290;
			
			public const int Platform_AppCompat_Light = 2131296291;
			
			public const int Platform_ThemeOverlay_AppCompat = 2131296387;
			
			public const int Platform_ThemeOverlay_AppCompat_Dark = 2131296388;
			
			public const int Platform_ThemeOverlay_AppCompat_Light = 2131296389;
			
			public const int Platform_V11_AppCompat = 2131296292;
			
			public const int Platform_V11_AppCompat_Light = 2131296293;
			
			public const int Platform_V14_AppCompat = 2131296300;
			
			public const int Platform_V14_AppCompat_Light = 2131296301;
			
			public const int Platform_V21_AppCompat = 2131296390;
			
			public const int Platform_V21_AppCompat_Light = 2131296391;
			
			public const int Platform_V25_AppCompat = 2131296403;
			
			public const int Platform_V25_AppCompat_Light = 2131296404;
			
			public const int Platform_Widget_AppCompat_Spinner = 2131296294;

			/// <summary>
			/// The RtlOverlay block takes the consecutive values 2131296303 to 2131296314, in name
			/// order. The two RtlUnderlay entries below it continue the run at 2131296315 and
			/// 2131296316.
			/// </summary>
			public const int RtlOverlay_DialogWindowTitle_AppCompat = 2131296303;
			
			public const int RtlOverlay_Widget_AppCompat_ActionBar_TitleItem = 2131296304;
			
			public const int RtlOverlay_Widget_AppCompat_DialogTitle_Icon = 2131296305;
			
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem = 2131296306;
			
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem_InternalGroup = 2131296307;
			
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem_Text = 2131296308;
			
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown = 2131296309;
			
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Icon1 = 2131296310;
			
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Icon2 = 2131296311;
			
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Query = 2131296312;
			
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Text = 2131296313;
			
			public const int RtlOverlay_Widget_AppCompat_SearchView_MagIcon = 2131296314;
			
			public const int RtlUnderlay_Widget_AppCompat_ActionButton = 2131296315;
			
			public const int RtlUnderlay_Widget_AppCompat_ActionButton_Overflow = 2131296316;
			
			/// <summary>
			/// The three Showcase entries take the consecutive values 2131296649 to 2131296651.
			/// ShowcaseView and ShowcaseView_Light are two different ids, so code that switches
			/// between them must name each one.
			/// </summary>
			public const int ShowcaseButton = 2131296649;
			
			public const int ShowcaseView = 2131296650;
			
			public const int ShowcaseView_Light = 2131296651;
			
			/// <summary>
			/// Subhead (2131296665) and SubheadLight (2131296677) follow the same plus-12 pairing
			/// as the rest of the unprefixed typography set.
			/// </summary>
			public const int Subhead = 2131296665;
			
			public const int SubheadLight = 2131296677;
			
			/// <summary>
			/// Every TextAppearance_AppCompat entry has an id that differs from its Base_
			/// counterpart. For example, TextAppearance_AppCompat_Body1 is 2131296460 while
			/// Base_TextAppearance_AppCompat_Body1 is 2131296318. Passing the wrong one of the two
			/// still compiles.
			/// </summary>
			public const int TextAppearance_AppCompat = 2131296459;
			
			public const int TextAppearance_AppCompat_Body1 = 2131296460;
			
			public const int TextAppearance_AppCompat_Body2 = 2131296461;
			
			public const int TextAppearance_AppCompat_Button = 2131296462;
			
			public const int TextAppearance_AppCompat_Caption = 2131296463;
			
			public const int TextAppearance_AppCompat_Display1 = 2131296464;
			
			public const int TextAppearance_AppCompat_Display2 = 2131296465;
			
			public const int TextAppearance_AppCompat_Display3 = 2131296466;
			
			public const int TextAppearance_AppCompat_Display4 = 2131296467;
			
			public const int TextAppearance_AppCompat_Headline = 2131296468;
			
			public const int TextAppearance_AppCompat_Inverse = 2131296469;
			
			public const int TextAppearance_AppCompat_Large = 2131296470;
			
			public const int TextAppearance_AppCompat_Large_Inverse = 2131296471;
			
			public const int TextAppearance_AppCompat_Light_SearchResult_Subtitle = 2131296472;
			
			public const int TextAppearance_AppCompat_Light_SearchResult_Title = 2131296473;
			
			public const int TextAppearance_AppCompat_Light_Widget_PopupMenu_Large = 2131296474;
			
			public const int TextAppearance_AppCompat_Light_Widget_PopupMenu_Small = 2131296475;
			
			public const int TextAppearance_AppCompat_Medium = 2131296476;
			
			public const int TextAppearance_AppCompat_Medium_Inverse = 2131296477;
			
			public const int TextAppearance_AppCompat_Menu = 2131296478;
			
			public const int TextAppearance_AppCompat_SearchResult_Subtitle = 2131296479;
			
			public const int TextAppearance_AppCompat_SearchResult_Title = 2131296480;
			
			public const int TextAppearance_AppCompat_Small = 2131296481;
			
			public const int TextAppearance_AppCompat_Small_Inverse = 2131296482;
			
			public const int TextAppearance_AppCompat_Subhead = 2131296483;
			
			public const int TextAppearance_AppCompat_Subhead_Inverse = 2131296484;
			
			public const int TextAppearance_AppCompat_Title = 2131296485;
			
			public const int TextAppearance_AppCompat_Title_Inverse = 2131296486;
			
			/// <summary>
			/// TextAppearance_AppCompat_Tooltip is 2131296302, well outside the 2131296459 to
			/// 2131296508 run that holds the other TextAppearance_AppCompat entries.
			/// </summary>
			public const int TextAppearance_AppCompat_Tooltip = 2131296302;
			
			public const int TextAppearance_AppCompat_Widget_ActionBar_Menu = 2131296487;
			
			public const int TextAppearance_AppCompat_Widget_ActionBar_Subtitle = 2131296488;
			
			public const int TextAppearance_AppCompat_Widget_ActionBar_Subtitle_Inverse = 2131296489;
			
			public const int TextAppearance_AppCompat_Widget_ActionBar_Title = 2131296490;
			
			public const int TextAppearance_AppCompat_Widget_ActionBar_Title_Inverse = 2131296491;
			
			public const int TextAppearance_AppCompat_Widget_ActionMode_Subtitle = 2131296492;
			
			public const int TextAppearance_AppCompat_Widget_ActionMode_Subtitle_Inverse = 2131296493;
			
			public const int TextAppearance_AppCompat_Widget_ActionMode_Title = 2131296494;
			
			public const int TextAppearance_AppCompat_Widget_ActionMode_Title_Inverse = 2131296495;
			
			public const int TextAppearance_AppCompat_Widget_Button = 2131296496;
			
			public const int TextAppearance_AppCompat_Widget_Button_Borderless_Colored = 2131296497;
			
			public const int TextAppearance_AppCompat_Widget_Button_Colored = 2131296498;
			
			public const int TextAppearance_AppCompat_Widget_Button_Inverse = 2131296499;
			
			public const int TextAppearance_AppCompat_Widget_DropDownItem = 2131296500;
			
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Header = 2131296501;
			
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Large = 2131296502;
			
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Small = 2131296503;
			
			public const int TextAppearance_AppCompat_Widget_Switch = 2131296504;
			
			public const int TextAppearance_AppCompat_Widget_TextView_SpinnerItem = 2131296505;
			
			/// <summary>
			/// The Compat Notification entries come in plain and _Media forms with separate ids.
			/// For example, Notification_Info is 2131296638 while Notification_Info_Media is
			/// 2131296602.
			/// </summary>
			public const int TextAppearance_Compat_Notification = 2131296637;
			
			public const int TextAppearance_Compat_Notification_Info = 2131296638;
			
			public const int TextAppearance_Compat_Notification_Info_Media = 2131296602;
			
			public const int TextAppearance_Compat_Notification_Line2 = 2131296643;
			
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131296606;
			
			public const int TextAppearance_Compat_Notification_Media = 2131296603;
			
			public const int TextAppearance_Compat_Notification_Time = 2131296639;
			
			public const int TextAppearance_Compat_Notification_Time_Media = 2131296604;
			
			public const int TextAppearance_Compat_Notification_Title = 2131296640;
			
			public const int TextAppearance_Compat_Notification_Title_Media = 2131296605;
			
			/// <summary>
			/// The Design text appearances run consecutively from 2131296614 to 2131296620. Counter
			/// and Counter_Overflow are distinct ids, 2131296615 and 2131296616.
			/// </summary>
			public const int TextAppearance_Design_CollapsingToolbar_Expanded = 2131296614;
			
			public const int TextAppearance_Design_Counter = 2131296615;
			
			public const int TextAppearance_Design_Counter_Overflow = 2131296616;
			
			public const int TextAppearance_Design_Error = 2131296617;
			
			public const int TextAppearance_Design_Hint = 2131296618;
			
			public const int TextAppearance_Design_Snackbar_Message = 2131296619;
			
			public const int TextAppearance_Design_Tab = 2131296620;
			
			/// <summary>
			/// The ShowcaseView text appearances come in plain and _Light forms with adjacent
			/// values, 2131296652 to 2131296655, while the unprefixed typography set pairs its
			/// entries 12 apart. So the gap between a style and its light variant is not the same
			/// from one group to the next.
			/// </summary>
			public const int TextAppearance_ShowcaseView_Detail = 2131296652;
			
			public const int TextAppearance_ShowcaseView_Detail_Light = 2131296653;
			
			public const int TextAppearance_ShowcaseView_Title = 2131296654;
			
			public const int TextAppearance_ShowcaseView_Title_Light = 2131296655;
			
			/// <summary>
			/// TextAppearance_TabPageIndicator (2131296647) lies in the same small cluster as
			/// Widget_TabPageIndicator and Widget_IconPageIndicator at the end of the class.
			/// </summary>
			public const int TextAppearance_TabPageIndicator = 2131296647;
			
			public const int TextAppearance_Widget_AppCompat_ExpandedMenu_Item = 2131296506;
			
			public const int TextAppearance_Widget_AppCompat_Toolbar_Subtitle = 2131296507;
			
			public const int TextAppearance_Widget_AppCompat_Toolbar_Title = 2131296508;
			
			/// <summary>
			/// Theme_AppCompat is 2131296509. The DayNight variants below it take much lower
			/// values, 2131296264 to 2131296270, so they cannot be found by an offset from the base
			/// theme.
			/// </summary>
			public const int Theme_AppCompat = 2131296509;
			
			public const int Theme_AppCompat_CompactMenu = 2131296510;
			
			public const int Theme_AppCompat_DayNight = 2131296264;
			
			public const int Theme_AppCompat_DayNight_DarkActionBar = 2131296265;
			
			public const int Theme_AppCompat_DayNight_Dialog = 2131296266;
			
			public const int Theme_AppCompat_DayNight_Dialog_Alert = 2131296267;
			
			public const int Theme_AppCompat_DayNight_Dialog_MinWidth = 2131296268;
			
			public const int Theme_AppCompat_DayNight_DialogWhenLarge = 2131296269;
			
			public const int Theme_AppCompat_DayNight_NoActionBar = 2131296270;
			
			/// <summary>
			/// Dialog, Alert, MinWidth and DialogWhenLarge each get their own theme id. A screen
			/// that needs a dialog look must name one of these entries, because nothing here
			/// derives one from the full-screen themes.
			/// </summary>
			public const int Theme_AppCompat_Dialog = 2131296511;
			
			public const int Theme_AppCompat_Dialog_Alert = 2131296512;
			
			public const int Theme_AppCompat_Dialog_MinWidth = 2131296513;
			
			public const int Theme_AppCompat_DialogWhenLarge = 2131296514;
			
			public const int Theme_AppCompat_Light = 2131296515;
			
			public const int Theme_AppCompat_Light_DarkActionBar = 2131296516;
			
			public const int Theme_AppCompat_Light_Dialog = 2131296517;
			
			public const int Theme_AppCompat_Light_Dialog_Alert = 2131296518;
			
			public const int Theme_AppCompat_Light_Dialog_MinWidth = 2131296519;
			
			public const int Theme_AppCompat_Light_DialogWhenLarge = 2131296520;
			
			public const int Theme_AppCompat_Light_NoActionBar = 2131296521;
			
			public const int Theme_AppCompat_NoActionBar = 2131296522;
			
			/// <summary>
			/// The Theme_Design entries take the consecutive values 2131296621 to 2131296626. Their
			/// NoActionBar and BottomSheetDialog variants are separate ids from the AppCompat
			/// themes with similar names.
			/// </summary>
			public const int Theme_Design = 2131296621;
			
			public const int Theme_Design_BottomSheetDialog = 2131296622;
			
			public const int Theme_Design_Light = 2131296623;
			
			public const int Theme_Design_Light_BottomSheetDialog = 2131296624;
			
			public const int Theme_Design_Light_NoActionBar = 2131296625;
			
			public const int Theme_Design_NoActionBar = 2131296626;
			
			/// <summary>
			/// Theme_PageIndicatorDefaults is 2131296644, next to the value of the bare Widget
			/// entry (2131296645).
			/// </summary>
			public const int Theme_PageIndicatorDefaults = 2131296644;
			
			/// <summary>
			/// The ThemeOverlay entries take the consecutive values 2131296523 to 2131296529. Each
			/// is distinct from its Base_ThemeOverlay counterpart, for example 2131296523 compared
			/// with 2131296429.
			/// </summary>
			public const int ThemeOverlay_AppCompat = 2131296523;
			
			public const int ThemeOverlay_AppCompat_ActionBar = 2131296524;
			
			public const int ThemeOverlay_AppCompat_Dark = 2131296525;
			
			public const int ThemeOverlay_AppCompat_Dark_ActionBar = 2131296526;
			
			public const int ThemeOverlay_AppCompat_Dialog = 2131296527;
			
			public const int ThemeOverlay_AppCompat_Dialog_Alert = 2131296528;
			
			public const int ThemeOverlay_AppCompat_Light = 2131296529;
			
			/// <summary>
			/// Title (2131296664) and TitleLight (2131296676) are unrelated to
			/// TextAppearance_AppCompat_Title (2131296485), even though the names look alike.
			/// </summary>
			public const int Title = 2131296664;
			
			public const int TitleLight = 2131296676;
			
			/// <summary>
			/// Widget is an entry in its own right with the value 2131296645. It is not a prefix or
			/// a container for the Widget_ entries that follow.
			/// </summary>
			public const int Widget = 2131296645;
			
			/// <summary>
			/// The Widget_AppCompat entries run consecutively from 2131296530 to 2131296601 in name
			/// order, so within this block each next name is one higher. That holds only inside
			/// this block and is not guaranteed.
			/// </summary>
			public const int Widget_AppCompat_ActionBar = 2131296530;
			
			public const int Widget_AppCompat_ActionBar_Solid = 2131296531;
			
			public const int Widget_AppCompat_ActionBar_TabBar = 2131296532;
			
			public const int Widget_AppCompat_ActionBar_TabText = 2131296533;
			
			public const int Widget_AppCompat_ActionBar_TabView = 2131296534;
			
			public const int Widget_AppCompat_ActionButton = 2131296535;
			
			public const int Widget_AppCompat_ActionButton_CloseMode = 2131296536;
			
			public const int Widget_AppCompat_ActionButton_Overflow = 2131296537;
			
			public const int Widget_AppCompat_ActionMode = 2131296538;
			
			public const int Widget_AppCompat_ActivityChooserView = 2131296539;
			
			public const int Widget_AppCompat_AutoCompleteTextView = 2131296540;
			
			public const int Widget_AppCompat_Button = 2131296541;
			
			public const int Widget_AppCompat_Button_Borderless = 2131296542;
			
			public const int Widget_AppCompat_Button_Borderless_Colored = 2131296543;
			
			public const int Widget_AppCompat_Button_ButtonBar_AlertDialog = 2131296544;
			
			public const int Widget_AppCompat_Button_Colored = 2131296545;
			
			public const int Widget_AppCompat_Button_Small = 2131296546;
			
			public const int Widget_AppCompat_ButtonBar = 2131296547;
			
			public const int Widget_AppCompat_ButtonBar_AlertDialog = 2131296548;
			
			public const int Widget_AppCompat_CompoundButton_CheckBox = 2131296549;
			
			public const int Widget_AppCompat_CompoundButton_RadioButton = 2131296550;
			
			public const int Widget_AppCompat_CompoundButton_Switch = 2131296551;
			
			public const int Widget_AppCompat_DrawerArrowToggle = 2131296552;
			
			public const int Widget_AppCompat_DropDownItem_Spinner = 2131296553;
			
			public const int Widget_AppCompat_EditText = 2131296554;
			
			public const int Widget_AppCompat_ImageButton = 2131296555;
			
			public const int Widget_AppCompat_Light_ActionBar = 2131296556;
			
			public const int Widget_AppCompat_Light_ActionBar_Solid = 2131296557;
			
			/// <summary>
			/// The Light variants with _Inverse in their names have their own ids that follow on
			/// from their non-inverse partners. Solid is 2131296557 and Solid_Inverse is
			/// 2131296558.
			/// </summary>
			public const int Widget_AppCompat_Light_ActionBar_Solid_Inverse = 2131296558;
			
			public const int Widget_AppCompat_Light_ActionBar_TabBar = 2131296559;
			
			public const int Widget_AppCompat_Light_ActionBar_TabBar_Inverse = 2131296560;
			
			public const int Widget_AppCompat_Light_ActionBar_TabText = 2131296561;
			
			public const int Widget_AppCompat_Light_ActionBar_TabText_Inverse = 2131296562;
			
			public const int Widget_AppCompat_Light_ActionBar_TabView = 2131296563;
			
			public const int Widget_AppCompat_Light_ActionBar_TabView_Inverse = 2131296564;
			
			public const int Widget_AppCompat_Light_ActionButton = 2131296565;
			
			public const int Widget_AppCompat_Light_ActionButton_CloseMode = 2131296566;
			
			public const int Widget_AppCompat_Light_ActionButton_Overflow = 2131296567;
			
			public const int Widget_AppCompat_Light_ActionMode_Inverse = 2131296568;
			
			public const int Widget_AppCompat_Light_ActivityChooserView = 2131296569;
			
			public const int Widget_AppCompat_Light_AutoCompleteTextView = 2131296570;
			
			public const int Widget_AppCompat_Light_DropDownItem_Spinner = 2131296571;
			
			public const int Widget_AppCompat_Light_ListPopupWindow = 2131296572;
			
			public const int Widget_AppCompat_Light_ListView_DropDown = 2131296573;
			
			public const int Widget_AppCompat_Light_PopupMenu = 2131296574;
			
			public const int Widget_AppCompat_Light_PopupMenu_Overflow = 2131296575;
			
			public const int Widget_AppCompat_Light_SearchView = 2131296576;
			
			public const int Widget_AppCompat_Light_Spinner_DropDown_ActionBar = 2131296577;
			
			public const int Widget_AppCompat_ListMenuView = 2131296578;
			
			public const int Widget_AppCompat_ListPopupWindow = 2131296579;
			
			public const int Widget_AppCompat_ListView = 2131296580;
			
			public const int Widget_AppCompat_ListView_DropDown = 2131296581;
			
			public const int Widget_AppCompat_ListView_Menu = 2131296582;
			
			public const int Widget_AppCompat_PopupMenu = 2131296583;
			
			public const int Widget_AppCompat_PopupMenu_Overflow = 2131296584;
			
			public const int Widget_AppCompat_PopupWindow = 2131296585;
			
			public const int Widget_AppCompat_ProgressBar = 2131296586;
			
			public const int Widget_AppCompat_ProgressBar_Horizontal = 2131296587;
			
			public const int Widget_AppCompat_RatingBar = 2131296588;
			
			public const int Widget_AppCompat_RatingBar_Indicator = 2131296589;
			
			public const int Widget_AppCompat_RatingBar_Small = 2131296590;
			
			public const int Widget_AppCompat_SearchView = 2131296591;
			
			public const int Widget_AppCompat_SearchView_ActionBar = 2131296592;
			
			public const int Widget_AppCompat_SeekBar = 2131296593;
			
			public const int Widget_AppCompat_SeekBar_Discrete = 2131296594;
			
			public const int Widget_AppCompat_Spinner = 2131296595;
			
			public const int Widget_AppCompat_Spinner_DropDown = 2131296596;
			
			public const int Widget_AppCompat_Spinner_DropDown_ActionBar = 2131296597;
			
			public const int Widget_AppCompat_Spinner_Underlined = 2131296598;
			
			public const int Widget_AppCompat_TextView_SpinnerItem = 2131296599;
			
			public const int Widget_AppCompat_Toolbar = 2131296600;
			
			public const int Widget_AppCompat_Toolbar_Button_Navigation = 2131296601;
			
			/// <summary>
			/// The two Compat notification widget entries, 2131296641 and 2131296642, sit next to
			/// the Notification text appearances in value.
			/// </summary>
			public const int Widget_Compat_NotificationActionContainer = 2131296641;
			
			public const int Widget_Compat_NotificationActionText = 2131296642;
			
			/// <summary>
			/// The Widget_Design entries run from 2131296627 to 2131296636.
			/// Widget_Design_TabLayout, at 2131296607, is the one exception, so it too must be
			/// taken by name.
			/// </summary>
			public const int Widget_Design_AppBarLayout = 2131296627;
			
			public const int Widget_Design_BottomNavigationView = 2131296628;
			
			public const int Widget_Design_BottomSheet_Modal = 2131296629;
			
			public const int Widget_Design_CollapsingToolbar = 2131296630;
			
			public const int Widget_Design_CoordinatorLayout = 2131296631;
			
			public const int Widget_Design_FloatingActionButton = 2131296632;
			
			public const int Widget_Design_NavigationView = 2131296633;
			
			public const int Widget_Design_ScrimInsetsFrameLayout = 2131296634;
			
			public const int Widget_Design_Snackbar = 2131296635;
			
			public const int Widget_Design_TabLayout = 2131296607;
			
			public const int Widget_Design_TextInputLayout = 2131296636;
			
			/// <summary>
			/// Widget_IconPageIndicator (2131296648) and Widget_TabPageIndicator (2131296646) lie
			/// in the same small cluster as Theme_PageIndicatorDefaults and
			/// TextAppearance_TabPageIndicator.
			/// </summary>
			public const int Widget_IconPageIndicator = 2131296648;
			
			public const int Widget_TabPageIndicator = 2131296646;
		}
	}
}
