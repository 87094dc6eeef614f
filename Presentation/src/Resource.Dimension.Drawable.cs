#pragma warning disable 1591

namespace Presentation
{
	public partial class Resource
	{
		
		public partial class Dimension
		{
			
			// aapt resource value: 0x7f0500b7
			public const int ActionBarHeight = 2131165367;
			
			// aapt resource value: 0x7f0500c1
			public const int BaseListPadding = 2131165377;
			
			// aapt resource value: 0x7f0500bd
			public const int BasePadding = 2131165373;
			
			// aapt resource value: 0x7f0500d9
			public const int ButtonHeight = 2131165401;
			
			// aapt resource value: 0x7f0500b4
			public const int CardElevation = 2131165364;
			
			// aapt resource value: 0x7f0500cb
			public const int CardHalfMargin = 2131165387;
			
			// aapt resource value: 0x7f0500ca
			public const int CardMargin = 2131165386;
			
			// aapt resource value: 0x7f0500d1
			public const int CardOneLineTextHeight = 2131165393;
			
			// aapt resource value: 0x7f0500d2
			public const int CardTwoLineTextHeight = 2131165394;
			
			// aapt resource value: 0x7f0500c8
			public const int DialogButtonHeight = 2131165384;
			
			// aapt resource value: 0x7f0500c9
			public const int DialogButtonMinWidth = 2131165385;
			
			// aapt resource value: 0x7f0500c7
			public const int DialogContentPadding = 2131165383;
			
			// aapt resource value: 0x7f0500ce
			public const int ExtraSmallCardHeight = 2131165390;
			
			// aapt resource value: 0x7f0500be
			public const int HalfBasePadding = 2131165374;
			
			// aapt resource value: 0x7f0500d3
			public const int HalfMiniFab = 2131165395;
			
			// aapt resource value: 0x7f0500d4
			public const int HalfMiniFabPadding = 2131165396;
			
			// aapt resource value: 0x7f0500da
			public const int InsetButtonHeight = 2131165402;
			
			// aapt resource value: 0x7f0500c6
			public const int ListDividerHeight = 2131165382;
			
			// aapt resource value: 0x7f0500c3
			public const int ListIconHeight = 2131165379;
			
			// aapt resource value: 0x7f0500c5
			public const int ListIconPaddingRight = 2131165381;
			
			// aapt resource value: 0x7f0500c4
			public const int ListIconPaddingTop = 2131165380;
			
			// aapt resource value: 0x7f0500bc
			public const int ListImageHeight = 2131165372;
			
			// aapt resource value: 0x7f0500b8
			public const int MaxDrawerHeaderHeight = 2131165368;
			
			// aapt resource value: 0x7f0500b6
			public const int MaxDrawerWidth = 2131165366;
			
			// aapt resource value: 0x7f0500d0
			public const int MediumCardHeight = 2131165392;
			
			// aapt resource value: 0x7f0500cd
			public const int MediumCardWidth = 2131165389;
			
			// aapt resource value: 0x7f0500c2
			public const int MinTouchSize = 2131165378;
			
			// aapt resource value: 0x7f0500d7
			public const int OneDP = 2131165399;
			
			// aapt resource value: 0x7f0500b9
			public const int OneLineListItemHeight = 2131165369;
			
			// aapt resource value: 0x7f0500d5
			public const int RetailItemActionBarBottomPadding = 2131165397;
			
			// aapt resource value: 0x7f0500bf
			public const int SecondaryBasePadding = 2131165375;
			
			// aapt resource value: 0x7f0500c0
			public const int SecondaryTotalPadding = 2131165376;
			
			// aapt resource value: 0x7f0500cf
			public const int SmallCardHeight = 2131165391;
			
			// aapt resource value: 0x7f0500cc
			public const int SmallSmallCardWidth = 2131165388;
			
			// aapt resource value: 0x7f0500b5
			public const int StatusbarHeight = 2131165365;
			
			// aapt resource value: 0x7f0500bb
			public const int ThreeLineListItemHeight = 2131165371;
			
			// aapt resource value: 0x7f0500b3
			public const int ThumbnailImageSize = 2131165363;
			
			// aapt resource value: 0x7f0500d8
			public const int TwoDP = 2131165400;
			
			// aapt resource value: 0x7f0500ba
			public const int TwoLineListItemHeight = 2131165370;
			
			// aapt resource value: 0x7f0500d6
			public const int ViewInset = 2131165398;
			
			// aapt resource value: 0x7f050016
			public const int abc_action_bar_content_inset_material = 2131165206;
			
			// aapt resource value: 0x7f050017
			public const int abc_action_bar_content_inset_with_nav = 2131165207;
			
			// aapt resource value: 0x7f05000b
			public const int abc_action_bar_default_height_material = 2131165195;
			
			// aapt resource value: 0x7f050018
			public const int abc_action_bar_default_padding_end_material = 2131165208;
			
			// aapt resource value: 0x7f050019
			public const int abc_action_bar_default_padding_start_material = 2131165209;
			
			// aapt resource value: 0x7f05001b
			public const int abc_action_bar_elevation_material = 2131165211;
			
			// aapt resource value: 0x7f05001c
			public const int abc_action_bar_icon_vertical_padding_material = 2131165212;
			
			// aapt resource value: 0x7f05001d
			public const int abc_action_bar_overflow_padding_end_material = 2131165213;
			
			// aapt resource value: 0x7f05001e
			public const int abc_action_bar_overflow_padding_start_material = 2131165214;
			
			// aapt resource value: 0x7f05000c
			public const int abc_action_bar_progress_bar_size = 2131165196;
			
			// aapt resource value: 0x7f05001f
			public const int abc_action_bar_stacked_max_height = 2131165215;
			
			// aapt resource value: 0x7f050020
			public const int abc_action_bar_stacked_tab_max_width = 2131165216;
			
			// aapt resource value: 0x7f050021
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131165217;
			
			// aapt resource value: 0x7f050022
			public const int abc_action_bar_subtitle_top_margin_material = 2131165218;
			
			// aapt resource value: 0x7f050023
			public const int abc_action_button_min_height_material = 2131165219;
			
			// aapt resource value: 0x7f050024
			public const int abc_action_button_min_width_material = 2131165220;
			
			// aapt resource value: 0x7f050025
			public const int abc_action_button_min_width_overflow_material = 2131165221;
			
			// aapt resource value: 0x7f05000a
			public const int abc_alert_dialog_button_bar_height = 2131165194;
			
			// aapt resource value: 0x7f050026
			public const int abc_button_inset_horizontal_material = 2131165222;
			
			// aapt resource value: 0x7f050027
			public const int abc_button_inset_vertical_material = 2131165223;
			
			// aapt resource value: 0x7f050028
			public const int abc_button_padding_horizontal_material = 2131165224;
			
			// aapt resource value: 0x7f050029
			public const int abc_button_padding_vertical_material = 2131165225;
			
			// aapt resource value: 0x7f05002a
			public const int abc_cascading_menus_min_smallest_width = 2131165226;
			
			// aapt resource value: 0x7f05000f
			public const int abc_config_prefDialogWidth = 2131165199;
			
			// aapt resource value: 0x7f05002b
			public const int abc_control_corner_material = 2131165227;
			
			// aapt resource value: 0x7f05002c
			public const int abc_control_inset_material = 2131165228;
			
			// aapt resource value: 0x7f05002d
			public const int abc_control_padding_material = 2131165229;
			
			// aapt resource value: 0x7f050010
			public const int abc_dialog_fixed_height_major = 2131165200;
			
			// aapt resource value: 0x7f050011
			public const int abc_dialog_fixed_height_minor = 2131165201;
			
			// aapt resource value: 0x7f050012
			public const int abc_dialog_fixed_width_major = 2131165202;
			
			// aapt resource value: 0x7f050013
			public const int abc_dialog_fixed_width_minor = 2131165203;
			
			// aapt resource value: 0x7f05002e
			public const int abc_dialog_list_padding_bottom_no_buttons = 2131165230;
			
			// aapt resource value: 0x7f05002f
			public const int abc_dialog_list_padding_top_no_title = 2131165231;
			
			// aapt resource value: 0x7f050014
			public const int abc_dialog_min_width_major = 2131165204;
			
			// aapt resource value: 0x7f050015
			public const int abc_dialog_min_width_minor = 2131165205;
			
			// aapt resource value: 0x7f050030
			public const int abc_dialog_padding_material = 2131165232;
			
			// aapt resource value: 0x7f050031
			public const int abc_dialog_padding_top_material = 2131165233;
			
			// aapt resource value: 0x7f050032
			public const int abc_dialog_title_divider_material = 2131165234;
			
			// aapt resource value: 0x7f050033
			public const int abc_disabled_alpha_material_dark = 2131165235;
			
			// aapt resource value: 0x7f050034
			public const int abc_disabled_alpha_material_light = 2131165236;
			
			// aapt resource value: 0x7f050035
			public const int abc_dropdownitem_icon_width = 2131165237;
			
			// aapt resource value: 0x7f050036
			public const int abc_dropdownitem_text_padding_left = 2131165238;
			
			// aapt resource value: 0x7f050037
			public const int abc_dropdownitem_text_padding_right = 2131165239;
			
			// aapt resource value: 0x7f050038
			public const int abc_edit_text_inset_bottom_material = 2131165240;
			
			// aapt resource value: 0x7f050039
			public const int abc_edit_text_inset_horizontal_material = 2131165241;
			
			// aapt resource value: 0x7f05003a
			public const int abc_edit_text_inset_top_material = 2131165242;
			
			// aapt resource value: 0x7f05003b
			public const int abc_floating_window_z = 2131165243;
			
			// aapt resource value: 0x7f05003c
			public const int abc_list_item_padding_horizontal_material = 2131165244;
			
			// aapt resource value: 0x7f05003d
			public const int abc_panel_menu_list_width = 2131165245;
			
			// aapt resource value: 0x7f05003e
			public const int abc_progress_bar_height_material = 2131165246;
			
			// aapt resource value: 0x7f05003f
			public const int abc_search_view_preferred_height = 2131165247;
			
			// aapt resource value: 0x7f050040
			public const int abc_search_view_preferred_width = 2131165248;
			
			// aapt resource value: 0x7f050041
			public const int abc_seekbar_track_background_height_material = 2131165249;
			
			// aapt resource value: 0x7f050042
			public const int abc_seekbar_track_progress_height_material = 2131165250;
			
			// aapt resource value: 0x7f050043
			public const int abc_select_dialog_padding_start_material = 2131165251;
			
			// aapt resource value: 0x7f05001a
			public const int abc_switch_padding = 2131165210;
			
			// aapt resource value: 0x7f050044
			public const int abc_text_size_body_1_material = 2131165252;
			
			// aapt resource value: 0x7f050045
			public const int abc_text_size_body_2_material = 2131165253;
			
			// aapt resource value: 0x7f050046
			public const int abc_text_size_button_material = 2131165254;
			
			// aapt resource value: 0x7f050047
			public const int abc_text_size_caption_material = 2131165255;
			
			// aapt resource value: 0x7f050048
			public const int abc_text_size_display_1_material = 2131165256;
			
			// aapt resource value: 0x7f050049
			public const int abc_text_size_display_2_material = 2131165257;
			
			// aapt resource value: 0x7f05004a
			public const int abc_text_size_display_3_material = 2131165258;
			
			// aapt resource value: 0x7f05004b
			public const int abc_text_size_display_4_material = 2131165259;
			
			// aapt resource value: 0x7f05004c
			public const int abc_text_size_headline_material = 2131165260;
			
			// aapt resource value: 0x7f05004d
			public const int abc_text_size_large_material = 2131165261;
			
			// aapt resource value: 0x7f05004e
			public const int abc_text_size_medium_material = 2131165262;
			
			// aapt resource value: 0x7f05004f
			public const int abc_text_size_menu_header_material = 2131165263;
			
			// aapt resource value: 0x7f050050
			public const int abc_text_size_menu_material = 2131165264;
			
			// aapt resource value: 0x7f050051
			public const int abc_text_size_small_material = 2131165265;
			
			// aapt resource value: 0x7f050052
			public const int abc_text_size_subhead_material = 2131165266;
			
			// aapt resource value: 0x7f05000d
			public const int abc_text_size_subtitle_material_toolbar = 2131165197;
			
			// aapt resource value: 0x7f050053
			public const int abc_text_size_title_material = 2131165267;
			
			// aapt resource value: 0x7f05000e
			public const int abc_text_size_title_material_toolbar = 2131165198;
			
			// aapt resource value: 0x7f0500ac
			public const int action_bar_offset = 2131165356;
			
			// aapt resource value: 0x7f0500ad
			public const int button_margin = 2131165357;
			
			// aapt resource value: 0x7f050007
			public const int cardview_compat_inset_shadow = 2131165191;
			
			// aapt resource value: 0x7f050008
			public const int cardview_default_elevation = 2131165192;
			
			// aapt resource value: 0x7f050009
			public const int cardview_default_radius = 2131165193;
			
			// aapt resource value: 0x7f05008f
			public const int compat_button_inset_horizontal_material = 2131165327;
			
			// aapt resource value: 0x7f050090
			public const int compat_button_inset_vertical_material = 2131165328;
			
			// aapt resource value: 0x7f050091
			public const int compat_button_padding_horizontal_material = 2131165329;
			
			// aapt resource value: 0x7f050092
			public const int compat_button_padding_vertical_material = 2131165330;
			
			// aapt resource value: 0x7f050093
			public const int compat_control_corner_material = 2131165331;
			
			// aapt resource value: 0x7f05009f
			public const int default_circle_indicator_radius = 2131165343;
			
			// aapt resource value: 0x7f0500a0
			public const int default_circle_indicator_stroke_width = 2131165344;
			
			// aapt resource value: 0x7f050006
			public const int default_gap = 2131165190;
			
			// aapt resource value: 0x7f0500a2
			public const int default_line_indicator_gap_width = 2131165346;
			
			// aapt resource value: 0x7f0500a1
			public const int default_line_indicator_line_width = 2131165345;
			
			// aapt resource value: 0x7f0500a3
			public const int default_line_indicator_stroke_width = 2131165347;
			
			// aapt resource value: 0x7f0500a4
			public const int default_title_indicator_clip_padding = 2131165348;
			
			// aapt resource value: 0x7f0500a6
			public const int default_title_indicator_footer_indicator_height = 2131165350;
			
			// aapt resource value: 0x7f0500a7
			public const int default_title_indicator_footer_indicator_underline_padding = 2131165351;
			
			// aapt resource value: 0x7f0500a5
			public const int default_title_indicator_footer_line_height = 2131165349;
			
			// aapt resource value: 0x7f0500a8
			public const int default_title_indicator_footer_padding = 2131165352;
			
			// aapt resource value: 0x7f0500a9
			public const int default_title_indicator_text_size = 2131165353;
			
			// aapt resource value: 0x7f0500aa
			public const int default_title_indicator_title_padding = 2131165354;
			
			// aapt resource value: 0x7f0500ab
			public const int default_title_indicator_top_padding = 2131165355;
			
			// aapt resource value: 0x7f05006d
			public const int design_appbar_elevation = 2131165293;
			
			// aapt resource value: 0x7f05006e
			public const int design_bottom_navigation_active_item_max_width = 2131165294;
			
			// aapt resource value: 0x7f05006f
			public const int design_bottom_navigation_active_text_size = 2131165295;
			
			// aapt resource value: 0x7f050070
			public const int design_bottom_navigation_elevation = 2131165296;
			
			// aapt resource value: 0x7f050071
			public const int design_bottom_navigation_height = 2131165297;
			
			// aapt resource value: 0x7f050072
			public const int design_bottom_navigation_item_max_width = 2131165298;
			
			// aapt resource value: 0x7f050073
			public const int design_bottom_navigation_item_min_width = 2131165299;
			
			// aapt resource value: 0x7f050074
			public const int design_bottom_navigation_margin = 2131165300;
			
			// aapt resource value: 0x7f050075
			public const int design_bottom_navigation_shadow_height = 2131165301;
			
			// aapt resource value: 0x7f050076
			public const int design_bottom_navigation_text_size = 2131165302;
			
			// aapt resource value: 0x7f050077
			public const int design_bottom_sheet_modal_elevation = 2131165303;
			
			// aapt resource value: 0x7f050078
			public const int design_bottom_sheet_peek_height_min = 2131165304;
			
			// aapt resource value: 0x7f050079
			public const int design_fab_border_width = 2131165305;
			
			// aapt resource value: 0x7f05007a
			public const int design_fab_elevation = 2131165306;
			
			// aapt resource value: 0x7f05007b
			public const int design_fab_image_size = 2131165307;
			
			// aapt resource value: 0x7f05007c
			public const int design_fab_size_mini = 2131165308;
			
			// aapt resource value: 0x7f05007d
			public const int design_fab_size_normal = 2131165309;
			
			// aapt resource value: 0x7f05007e
			public const int design_fab_translation_z_pressed = 2131165310;
			
			// aapt resource value: 0x7f05007f
			public const int design_navigation_elevation = 2131165311;
			
			// aapt resource value: 0x7f050080
			public const int design_navigation_icon_padding = 2131165312;
			
			// aapt resource value: 0x7f050081
			public const int design_navigation_icon_size = 2131165313;
			
			// aapt resource value: 0x7f050065
			public const int design_navigation_max_width = 2131165285;
			
			// aapt resource value: 0x7f050082
			public const int design_navigation_padding_bottom = 2131165314;
			
			// aapt resource value: 0x7f050083
			public const int design_navigation_separator_vertical_padding = 2131165315;
			
			// aapt resource value: 0x7f050066
			public const int design_snackbar_action_inline_max_width = 2131165286;
			
			// aapt resource value: 0x7f050067
			public const int design_snackbar_background_corner_radius = 2131165287;
			
			// aapt resource value: 0x7f050084
			public const int design_snackbar_elevation = 2131165316;
			
			// aapt resource value: 0x7f050068
			public const int design_snackbar_extra_spacing_horizontal = 2131165288;
			
			// aapt resource value: 0x7f050069
			public const int design_snackbar_max_width = 2131165289;
			
			// aapt resource value: 0x7f05006a
			public const int design_snackbar_min_width = 2131165290;
			
			// aapt resource value: 0x7f050085
			public const int design_snackbar_padding_horizontal = 2131165317;
			
			// aapt resource value: 0x7f050086
			public const int design_snackbar_padding_vertical = 2131165318;
			
			// aapt resource value: 0x7f05006b
			public const int design_snackbar_padding_vertical_2lines = 2131165291;
			
			// aapt resource value: 0x7f050087
			public const int design_snackbar_text_size = 2131165319;
			
			// aapt resource value: 0x7f050088
			public const int design_tab_max_width = 2131165320;
			
			// aapt resource value: 0x7f05006c
			public const int design_tab_scrollable_min_width = 2131165292;
			
			// aapt resource value: 0x7f050089
			public const int design_tab_text_size = 2131165321;
			
			// aapt resource value: 0x7f05008a
			public const int design_tab_text_size_2line = 2131165322;
			
			// aapt resource value: 0x7f050054
			public const int disabled_alpha_material_dark = 2131165268;
			
			// aapt resource value: 0x7f050055
			public const int disabled_alpha_material_light = 2131165269;
			
			// aapt resource value: 0x7f050000
			public const int fastscroll_default_thickness = 2131165184;
			
			// aapt resource value: 0x7f050001
			public const int fastscroll_margin = 2131165185;
			
			// aapt resource value: 0x7f050002
			public const int fastscroll_minimum_range = 2131165186;
			
			// aapt resource value: 0x7f050056
			public const int highlight_alpha_material_colored = 2131165270;
			
			// aapt resource value: 0x7f050057
			public const int highlight_alpha_material_dark = 2131165271;
			
			// aapt resource value: 0x7f050058
			public const int highlight_alpha_material_light = 2131165272;
			
			// aapt resource value: 0x7f050059
			public const int hint_alpha_material_dark = 2131165273;
			
			// aapt resource value: 0x7f05005a
			public const int hint_alpha_material_light = 2131165274;
			
			// aapt resource value: 0x7f05005b
			public const int hint_pressed_alpha_material_dark = 2131165275;
			
			// aapt resource value: 0x7f05005c
			public const int hint_pressed_alpha_material_light = 2131165276;
			
			// aapt resource value: 0x7f050003
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131165187;
			
			// aapt resource value: 0x7f050004
			public const int item_touch_helper_swipe_escape_max_velocity = 2131165188;
			
			// aapt resource value: 0x7f050005
			public const int item_touch_helper_swipe_escape_velocity = 2131165189;
			
			// aapt resource value: 0x7f050094
			public const int notification_action_icon_size = 2131165332;
			
			// aapt resource value: 0x7f050095
			public const int notification_action_text_size = 2131165333;
			
			// aapt resource value: 0x7f050096
			public const int notification_big_circle_margin = 2131165334;
			
			// aapt resource value: 0x7f05008c
			public const int notification_content_margin_start = 2131165324;
			
			// aapt resource value: 0x7f050097
			public const int notification_large_icon_height = 2131165335;
			
			// aapt resource value: 0x7f050098
			public const int notification_large_icon_width = 2131165336;
			
			// aapt resource value: 0x7f05008d
			public const int notification_main_column_padding_top = 2131165325;
			
			// aapt resource value: 0x7f05008e
			public const int notification_media_narrow_margin = 2131165326;
			
			// aapt resource value: 0x7f050099
			public const int notification_right_icon_size = 2131165337;
			
			// aapt resource value: 0x7f05008b
			public const int notification_right_side_padding_top = 2131165323;
			
			// aapt resource value: 0x7f05009a
			public const int notification_small_icon_background_padding = 2131165338;
			
			// aapt resource value: 0x7f05009b
			public const int notification_small_icon_size_as_large = 2131165339;
			
			// aapt resource value: 0x7f05009c
			public const int notification_subtext_size = 2131165340;
			
			// aapt resource value: 0x7f05009d
			public const int notification_top_pad = 2131165341;
			
			// aapt resource value: 0x7f05009e
			public const int notification_top_pad_large_text = 2131165342;
			
			// aapt resource value: 0x7f0500ae
			public const int showcase_radius = 2131165358;
			
			// aapt resource value: 0x7f0500af
			public const int showcase_radius_inner = 2131165359;
			
			// aapt resource value: 0x7f0500b0
			public const int showcase_radius_material = 2131165360;
			
			// aapt resource value: 0x7f0500b1
			public const int showcase_radius_outer = 2131165361;
			
			// aapt resource value: 0x7f0500b2
			public const int text_padding = 2131165362;
			
			// aapt resource value: 0x7f05005d
			public const int tooltip_corner_radius = 2131165277;
			
			// aapt resource value: 0x7f05005e
			public const int tooltip_horizontal_padding = 2131165278;
			
			// aapt resource value: 0x7f05005f
			public const int tooltip_margin = 2131165279;
			
			// aapt resource value: 0x7f050060
			public const int tooltip_precise_anchor_extra_offset = 2131165280;
			
			// aapt resource value: 0x7f050061
			public const int tooltip_precise_anchor_threshold = 2131165281;
			
			// aapt resource value: 0x7f050062
			public const int tooltip_vertical_padding = 2131165282;
			
			// aapt resource value: 0x7f050063
			public const int tooltip_y_offset_non_touch = 2131165283;
			
			// aapt resource value: 0x7f050064
			public const int tooltip_y_offset_touch = 2131165284;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int abc_ab_share_pack_mtrl_alpha = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int abc_action_bar_item_background_material = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int abc_btn_borderless_material = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int abc_btn_check_material = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int abc_btn_check_to_on_mtrl_000 = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int abc_btn_check_to_on_mtrl_015 = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int abc_btn_colored_material = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int abc_btn_default_mtrl_shape = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int abc_btn_radio_material = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int abc_btn_switch_to_on_mtrl_00001 = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int abc_btn_switch_to_on_mtrl_00012 = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int abc_cab_background_internal_bg = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int abc_cab_background_top_material = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int abc_cab_background_top_mtrl_alpha = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int abc_control_background_material = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int abc_dialog_material_background = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int abc_edit_text_material = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int abc_ic_ab_back_material = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int abc_ic_arrow_drop_right_black_24dp = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int abc_ic_clear_material = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int abc_ic_commit_search_api_mtrl_alpha = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int abc_ic_go_search_api_material = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int abc_ic_menu_cut_mtrl_alpha = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int abc_ic_menu_overflow_material = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int abc_ic_menu_selectall_mtrl_alpha = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int abc_ic_menu_share_mtrl_alpha = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int abc_ic_search_api_material = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int abc_ic_star_black_16dp = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int abc_ic_star_black_36dp = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int abc_ic_star_black_48dp = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int abc_ic_star_half_black_16dp = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int abc_ic_star_half_black_36dp = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int abc_ic_star_half_black_48dp = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int abc_ic_voice_search_api_material = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int abc_item_background_holo_dark = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int abc_item_background_holo_light = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int abc_list_divider_mtrl_alpha = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int abc_list_focused_holo = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int abc_list_longpressed_holo = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int abc_list_pressed_holo_dark = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int abc_list_pressed_holo_light = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int abc_list_selector_background_transition_holo_dark = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int abc_list_selector_background_transition_holo_light = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int abc_list_selector_disabled_holo_dark = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int abc_list_selector_disabled_holo_light = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int abc_list_selector_holo_dark = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int abc_list_selector_holo_light = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int abc_menu_hardkey_panel_mtrl_mult = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int abc_popup_background_mtrl_mult = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int abc_ratingbar_indicator_material = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int abc_ratingbar_material = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int abc_ratingbar_small_material = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int abc_scrubber_control_off_mtrl_alpha = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int abc_scrubber_primary_mtrl_alpha = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int abc_scrubber_track_mtrl_alpha = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int abc_seekbar_thumb_material = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int abc_seekbar_tick_mark_material = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int abc_seekbar_track_material = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int abc_spinner_mtrl_am_alpha = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int abc_spinner_textfield_background_material = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int abc_switch_thumb_material = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int abc_switch_track_mtrl_alpha = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int abc_tab_indicator_material = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int abc_tab_indicator_mtrl_alpha = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int abc_text_cursor_material = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int abc_text_select_handle_left_mtrl_dark = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int abc_text_select_handle_left_mtrl_light = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int abc_text_select_handle_middle_mtrl_dark = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int abc_text_select_handle_middle_mtrl_light = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int abc_text_select_handle_right_mtrl_dark = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int abc_text_select_handle_right_mtrl_light = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int abc_textfield_activated_mtrl_alpha = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int abc_textfield_default_mtrl_alpha = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int abc_textfield_search_activated_mtrl_alpha = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int abc_textfield_search_default_mtrl_alpha = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int abc_textfield_search_material = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int abc_vector_test = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int account_outline_white = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int account_plus_white = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int account_white = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int avd_hide_password = 2130837590;
			
			// aapt resource value: 0x7f020093
			public const int avd_hide_password_1 = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int avd_hide_password_2 = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int avd_hide_password_3 = 2130837653;
			
			// aapt resource value: 0x7f020057
			public const int avd_show_password = 2130837591;
			
			// aapt resource value: 0x7f020096
			public const int avd_show_password_1 = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int avd_show_password_2 = 2130837655;
			
			// aapt resource value: 0x7f020098
			public const int avd_show_password_3 = 2130837656;
			
			// aapt resource value: 0x7f020058
			public const int barcode_scan_white = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int btn_cling_normal = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int btn_cling_pressed = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int button = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int button_normal = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int cling = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int cling_bleached = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int cling_button_bg = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int close_white = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int cloud_upload_white = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int coin_white = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int credit_card_white = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int design_bottom_navigation_item_background = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int design_fab_background = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int design_ic_visibility = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int design_ic_visibility_off = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int design_password_eye = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int design_snackbar_background = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int hand = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int ic_launcher = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int keyboard_return_white = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int lock_open_outline_white = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int logo = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int magnify_white = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int minus_circle_outline = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int navigation_empty_icon = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int notification_action_background = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int notification_bg = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int notification_bg_low = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int notification_bg_low_normal = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int notification_bg_low_pressed = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int notification_bg_normal = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int notification_bg_normal_pressed = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int notification_icon_background = 2130837625;
			
			// aapt resource value: 0x7f020091
			public const int notification_template_icon_bg = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int notification_template_icon_low_bg = 2130837650;
			
			// aapt resource value: 0x7f02007a
			public const int notification_tile_bg = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int notify_panel_notification_icon_bg = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int percent_white = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int plus_circle_outline = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int plus_white = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int refresh_white = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int SelectableBackground = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int SelectableBackgroundInside = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int SelectableBackgroundWhiteInside = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int shuffle_white = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int splash_logo = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int tooltip_frame_dark = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int tooltip_frame_light = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int view_list_white = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int view_module_white = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int vpi__tab_indicator = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int vpi__tab_selected_focused_holo = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int vpi__tab_selected_holo = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int vpi__tab_selected_pressed_holo = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int vpi__tab_unselected_focused_holo = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int vpi__tab_unselected_holo = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int vpi__tab_unselected_pressed_holo = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int wifi_off_white = 2130837648;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
	}
}
#pragma warning restore 1591
