#pragma warning disable 1591

namespace PelteRix.Droid {
	
	
	public partial class Resource {
		
		public class Layout {
			
			// aapt resource value: 0x7f0b0000
			public const int abc_action_bar_title_item = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int abc_action_bar_up_container = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int abc_action_menu_item_layout = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int abc_action_menu_layout = 2131427331;
			
			// aapt resource value: 0x7f0b0004
			public const int abc_action_mode_bar = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public const int abc_action_mode_close_item_material = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int abc_activity_chooser_view = 2131427334;
			
			// aapt resource value: 0x7f0b0007
			public const int abc_activity_chooser_view_list_item = 2131427335;
			
			// aapt resource value: 0x7f0b0008
			public const int abc_alert_dialog_button_bar_material = 2131427336;
			
			// aapt resource value: 0x7f0b0009
			public const int abc_alert_dialog_material = 2131427337;
			
			// aapt resource value: 0x7f0b000a
			public const int abc_alert_dialog_title_material = 2131427338;
			
			// aapt resource value: 0x7f0b000b
			public const int abc_cascading_menu_item_layout = 2131427339;
			
			// aapt resource value: 0x7f0b000c
			public const int abc_dialog_title_material = 2131427340;
			
			// aapt resource value: 0x7f0b000d
			public const int abc_expanded_menu_layout = 2131427341;
			
			// aapt resource value: 0x7f0b000e
			public const int abc_list_menu_item_checkbox = 2131427342;
			
			// aapt resource value: 0x7f0b000f
			public const int abc_list_menu_item_icon = 2131427343;
			
			// aapt resource value: 0x7f0b0010
			public const int abc_list_menu_item_layout = 2131427344;
			
			// aapt resource value: 0x7f0b0011
			public const int abc_list_menu_item_radio = 2131427345;
			
			// aapt resource value: 0x7f0b0012
			public const int abc_popup_menu_header_item_layout = 2131427346;
			
			// aapt resource value: 0x7f0b0013
			public const int abc_popup_menu_item_layout = 2131427347;
			
			// aapt resource value: 0x7f0b0014
			public const int abc_screen_content_include = 2131427348;
			
			// aapt resource value: 0x7f0b0015
			public const int abc_screen_simple = 2131427349;
			
			// aapt resource value: 0x7f0b0016
			public const int abc_screen_simple_overlay_action_mode = 2131427350;
			
			// aapt resource value: 0x7f0b0017
			public const int abc_screen_toolbar = 2131427351;
			
			// aapt resource value: 0x7f0b0018
			public const int abc_search_dropdown_item_icons_2line = 2131427352;
			
			// aapt resource value: 0x7f0b0019
			public const int abc_search_view = 2131427353;
			
			// aapt resource value: 0x7f0b001a
			public const int abc_select_dialog_material = 2131427354;
			
			// aapt resource value: 0x7f0b001b
			public const int abc_tooltip = 2131427355;
			
			// aapt resource value: 0x7f0b001c
			public const int BottomTabLayout = 2131427356;
			
			// aapt resource value: 0x7f0b001d
			public const int browser_actions_context_menu_page = 2131427357;
			
			// aapt resource value: 0x7f0b001e
			public const int browser_actions_context_menu_row = 2131427358;
			
			// aapt resource value: 0x7f0b001f
			public const int custom_dialog = 2131427359;
			
			// aapt resource value: 0x7f0b0020
			public const int design_bottom_navigation_item = 2131427360;
			
			// aapt resource value: 0x7f0b0021
			public const int design_bottom_sheet_dialog = 2131427361;
			
			// aapt resource value: 0x7f0b0022
			public const int design_layout_snackbar = 2131427362;
			
			// aapt resource value: 0x7f0b0023
			public const int design_layout_snackbar_include = 2131427363;
			
			// aapt resource value: 0x7f0b0024
			public const int design_layout_tab_icon = 2131427364;
			
			// aapt resource value: 0x7f0b0025
			public const int design_layout_tab_text = 2131427365;
			
			// aapt resource value: 0x7f0b0026
			public const int design_menu_item_action_area = 2131427366;
			
			// aapt resource value: 0x7f0b0027
			public const int design_navigation_item = 2131427367;
			
			// aapt resource value: 0x7f0b0028
			public const int design_navigation_item_header = 2131427368;
			
			// aapt resource value: 0x7f0b0029
			public const int design_navigation_item_separator = 2131427369;
			
			// aapt resource value: 0x7f0b002a
			public const int design_navigation_item_subheader = 2131427370;
			
			// aapt resource value: 0x7f0b002b
			public const int design_navigation_menu = 2131427371;
			
			// aapt resource value: 0x7f0b002c
			public const int design_navigation_menu_item = 2131427372;
			
			// aapt resource value: 0x7f0b002d
			public const int design_text_input_end_icon = 2131427373;
			
			// aapt resource value: 0x7f0b002e
			public const int design_text_input_start_icon = 2131427374;
			
			// aapt resource value: 0x7f0b002f
			public const int expand_button = 2131427375;
			
			// aapt resource value: 0x7f0b0030
			public const int FallbackTabbarDoNotUse = 2131427376;
			
			// aapt resource value: 0x7f0b0031
			public const int FallbackToolbarDoNotUse = 2131427377;
			
			// aapt resource value: 0x7f0b0032
			public const int FlyoutContent = 2131427378;
			
			// aapt resource value: 0x7f0b0033
			public const int image_frame = 2131427379;
			
			// aapt resource value: 0x7f0b0034
			public const int loading = 2131427380;
			
			// aapt resource value: 0x7f0b0035
			public const int loadingimage = 2131427381;
			
			// aapt resource value: 0x7f0b0036
			public const int loadingprogress = 2131427382;
			
			// aapt resource value: 0x7f0b0037
			public const int material_chip_input_combo = 2131427383;
			
			// aapt resource value: 0x7f0b0038
			public const int material_clock_display = 2131427384;
			
			// aapt resource value: 0x7f0b0039
			public const int material_clock_display_divider = 2131427385;
			
			// aapt resource value: 0x7f0b003a
			public const int material_clock_period_toggle = 2131427386;
			
			// aapt resource value: 0x7f0b003b
			public const int material_clock_period_toggle_land = 2131427387;
			
			// aapt resource value: 0x7f0b003c
			public const int material_clockface_textview = 2131427388;
			
			// aapt resource value: 0x7f0b003d
			public const int material_clockface_view = 2131427389;
			
			// aapt resource value: 0x7f0b003e
			public const int material_radial_view_group = 2131427390;
			
			// aapt resource value: 0x7f0b003f
			public const int material_textinput_timepicker = 2131427391;
			
			// aapt resource value: 0x7f0b0040
			public const int material_time_chip = 2131427392;
			
			// aapt resource value: 0x7f0b0041
			public const int material_time_input = 2131427393;
			
			// aapt resource value: 0x7f0b0042
			public const int material_timepicker = 2131427394;
			
			// aapt resource value: 0x7f0b0043
			public const int material_timepicker_dialog = 2131427395;
			
			// aapt resource value: 0x7f0b0044
			public const int material_timepicker_textinput_display = 2131427396;
			
			// aapt resource value: 0x7f0b0045
			public const int mr_cast_dialog = 2131427397;
			
			// aapt resource value: 0x7f0b0046
			public const int mr_cast_group_item = 2131427398;
			
			// aapt resource value: 0x7f0b0047
			public const int mr_cast_group_volume_item = 2131427399;
			
			// aapt resource value: 0x7f0b0048
			public const int mr_cast_header_item = 2131427400;
			
			// aapt resource value: 0x7f0b0049
			public const int mr_cast_media_metadata = 2131427401;
			
			// aapt resource value: 0x7f0b004a
			public const int mr_cast_route_item = 2131427402;
			
			// aapt resource value: 0x7f0b004b
			public const int mr_chooser_dialog = 2131427403;
			
			// aapt resource value: 0x7f0b004c
			public const int mr_chooser_list_item = 2131427404;
			
			// aapt resource value: 0x7f0b004d
			public const int mr_controller_material_dialog_b = 2131427405;
			
			// aapt resource value: 0x7f0b004e
			public const int mr_controller_volume_item = 2131427406;
			
			// aapt resource value: 0x7f0b004f
			public const int mr_picker_dialog = 2131427407;
			
			// aapt resource value: 0x7f0b0050
			public const int mr_picker_header_item = 2131427408;
			
			// aapt resource value: 0x7f0b0051
			public const int mr_picker_route_item = 2131427409;
			
			// aapt resource value: 0x7f0b0052
			public const int mr_playback_control = 2131427410;
			
			// aapt resource value: 0x7f0b0053
			public const int mr_volume_control = 2131427411;
			
			// aapt resource value: 0x7f0b0054
			public const int mtrl_alert_dialog = 2131427412;
			
			// aapt resource value: 0x7f0b0055
			public const int mtrl_alert_dialog_actions = 2131427413;
			
			// aapt resource value: 0x7f0b0056
			public const int mtrl_alert_dialog_title = 2131427414;
			
			// aapt resource value: 0x7f0b0057
			public const int mtrl_alert_select_dialog_item = 2131427415;
			
			// aapt resource value: 0x7f0b0058
			public const int mtrl_alert_select_dialog_multichoice = 2131427416;
			
			// aapt resource value: 0x7f0b0059
			public const int mtrl_alert_select_dialog_singlechoice = 2131427417;
			
			// aapt resource value: 0x7f0b005a
			public const int mtrl_calendar_day = 2131427418;
			
			// aapt resource value: 0x7f0b005b
			public const int mtrl_calendar_day_of_week = 2131427419;
			
			// aapt resource value: 0x7f0b005c
			public const int mtrl_calendar_days_of_week = 2131427420;
			
			// aapt resource value: 0x7f0b005d
			public const int mtrl_calendar_horizontal = 2131427421;
			
			// aapt resource value: 0x7f0b005e
			public const int mtrl_calendar_month = 2131427422;
			
			// aapt resource value: 0x7f0b005f
			public const int mtrl_calendar_month_labeled = 2131427423;
			
			// aapt resource value: 0x7f0b0060
			public const int mtrl_calendar_month_navigation = 2131427424;
			
			// aapt resource value: 0x7f0b0061
			public const int mtrl_calendar_months = 2131427425;
			
			// aapt resource value: 0x7f0b0062
			public const int mtrl_calendar_vertical = 2131427426;
			
			// aapt resource value: 0x7f0b0063
			public const int mtrl_calendar_year = 2131427427;
			
			// aapt resource value: 0x7f0b0064
			public const int mtrl_layout_snackbar = 2131427428;
			
			// aapt resource value: 0x7f0b0065
			public const int mtrl_layout_snackbar_include = 2131427429;
			
			// aapt resource value: 0x7f0b0066
			public const int mtrl_navigation_rail_item = 2131427430;
			
			// aapt resource value: 0x7f0b0067
			public const int mtrl_picker_actions = 2131427431;
			
			// aapt resource value: 0x7f0b0068
			public const int mtrl_picker_dialog = 2131427432;
			
			// aapt resource value: 0x7f0b0069
			public const int mtrl_picker_fullscreen = 2131427433;
			
			// aapt resource value: 0x7f0b006a
			public const int mtrl_picker_header_dialog = 2131427434;
			
			// aapt resource value: 0x7f0b006b
			public const int mtrl_picker_header_fullscreen = 2131427435;
			
			// aapt resource value: 0x7f0b006c
			public const int mtrl_picker_header_selection_text = 2131427436;
			
			// aapt resource value: 0x7f0b006d
			public const int mtrl_picker_header_title_text = 2131427437;
			
			// aapt resource value: 0x7f0b006e
			public const int mtrl_picker_header_toggle = 2131427438;
			
			// aapt resource value: 0x7f0b006f
			public const int mtrl_picker_text_input_date = 2131427439;
			
			// aapt resource value: 0x7f0b0070
			public const int mtrl_picker_text_input_date_range = 2131427440;
			
			// aapt resource value: 0x7f0b0071
			public const int notification_action = 2131427441;
			
			// aapt resource value: 0x7f0b0072
			public const int notification_action_tombstone = 2131427442;
			
			// aapt resource value: 0x7f0b0073
			public const int notification_media_action = 2131427443;
			
			// aapt resource value: 0x7f0b0074
			public const int notification_media_cancel_action = 2131427444;
			
			// aapt resource value: 0x7f0b0075
			public const int notification_template_big_media = 2131427445;
			
			// aapt resource value: 0x7f0b0076
			public const int notification_template_big_media_custom = 2131427446;
			
			// aapt resource value: 0x7f0b0077
			public const int notification_template_big_media_narrow = 2131427447;
			
			// aapt resource value: 0x7f0b0078
			public const int notification_template_big_media_narrow_custom = 2131427448;
			
			// aapt resource value: 0x7f0b0079
			public const int notification_template_custom_big = 2131427449;
			
			// aapt resource value: 0x7f0b007a
			public const int notification_template_icon_group = 2131427450;
			
			// aapt resource value: 0x7f0b007b
			public const int notification_template_lines_media = 2131427451;
			
			// aapt resource value: 0x7f0b007c
			public const int notification_template_media = 2131427452;
			
			// aapt resource value: 0x7f0b007d
			public const int notification_template_media_custom = 2131427453;
			
			// aapt resource value: 0x7f0b007e
			public const int notification_template_part_chronometer = 2131427454;
			
			// aapt resource value: 0x7f0b007f
			public const int notification_template_part_time = 2131427455;
			
			// aapt resource value: 0x7f0b0080
			public const int preference = 2131427456;
			
			// aapt resource value: 0x7f0b0081
			public const int preference_category = 2131427457;
			
			// aapt resource value: 0x7f0b0082
			public const int preference_category_material = 2131427458;
			
			// aapt resource value: 0x7f0b0083
			public const int preference_dialog_edittext = 2131427459;
			
			// aapt resource value: 0x7f0b0084
			public const int preference_dropdown = 2131427460;
			
			// aapt resource value: 0x7f0b0085
			public const int preference_dropdown_material = 2131427461;
			
			// aapt resource value: 0x7f0b0086
			public const int preference_information = 2131427462;
			
			// aapt resource value: 0x7f0b0087
			public const int preference_information_material = 2131427463;
			
			// aapt resource value: 0x7f0b0088
			public const int preference_list_fragment = 2131427464;
			
			// aapt resource value: 0x7f0b0089
			public const int preference_material = 2131427465;
			
			// aapt resource value: 0x7f0b008a
			public const int preference_recyclerview = 2131427466;
			
			// aapt resource value: 0x7f0b008b
			public const int preference_widget_checkbox = 2131427467;
			
			// aapt resource value: 0x7f0b008c
			public const int preference_widget_seekbar = 2131427468;
			
			// aapt resource value: 0x7f0b008d
			public const int preference_widget_seekbar_material = 2131427469;
			
			// aapt resource value: 0x7f0b008e
			public const int preference_widget_switch = 2131427470;
			
			// aapt resource value: 0x7f0b008f
			public const int preference_widget_switch_compat = 2131427471;
			
			// aapt resource value: 0x7f0b0090
			public const int RootLayout = 2131427472;
			
			// aapt resource value: 0x7f0b0091
			public const int Seekbar = 2131427473;
			
			// aapt resource value: 0x7f0b0092
			public const int select_dialog_item_material = 2131427474;
			
			// aapt resource value: 0x7f0b0093
			public const int select_dialog_multichoice_material = 2131427475;
			
			// aapt resource value: 0x7f0b0094
			public const int select_dialog_singlechoice_material = 2131427476;
			
			// aapt resource value: 0x7f0b0095
			public const int ShellContent = 2131427477;
			
			// aapt resource value: 0x7f0b0096
			public const int support_simple_spinner_dropdown_item = 2131427478;
			
			// aapt resource value: 0x7f0b0097
			public const int Tabbar = 2131427479;
			
			// aapt resource value: 0x7f0b0098
			public const int test_action_chip = 2131427480;
			
			// aapt resource value: 0x7f0b0099
			public const int test_chip_zero_corner_radius = 2131427481;
			
			// aapt resource value: 0x7f0b009a
			public const int test_design_checkbox = 2131427482;
			
			// aapt resource value: 0x7f0b009b
			public const int test_design_radiobutton = 2131427483;
			
			// aapt resource value: 0x7f0b009c
			public const int test_navigation_bar_item_layout = 2131427484;
			
			// aapt resource value: 0x7f0b009d
			public const int test_reflow_chipgroup = 2131427485;
			
			// aapt resource value: 0x7f0b009e
			public const int test_toolbar = 2131427486;
			
			// aapt resource value: 0x7f0b009f
			public const int test_toolbar_custom_background = 2131427487;
			
			// aapt resource value: 0x7f0b00a0
			public const int test_toolbar_elevation = 2131427488;
			
			// aapt resource value: 0x7f0b00a1
			public const int test_toolbar_surface = 2131427489;
			
			// aapt resource value: 0x7f0b00a2
			public const int text_view_with_line_height_from_appearance = 2131427490;
			
			// aapt resource value: 0x7f0b00a3
			public const int text_view_with_line_height_from_layout = 2131427491;
			
			// aapt resource value: 0x7f0b00a4
			public const int text_view_with_line_height_from_style = 2131427492;
			
			// aapt resource value: 0x7f0b00a5
			public const int text_view_with_theme_line_height = 2131427493;
			
			// aapt resource value: 0x7f0b00a6
			public const int text_view_without_line_height = 2131427494;
			
			// aapt resource value: 0x7f0b00a7
			public const int Toolbar = 2131427495;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Mipmap {
			
			// aapt resource value: 0x7f0c0000
			public const int app_icon_pelterix = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int app_launcher = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int back = 2131492866;
			
			// aapt resource value: 0x7f0c0003
			public const int commission = 2131492867;
			
			// aapt resource value: 0x7f0c0004
			public const int commission_black = 2131492868;
			
			// aapt resource value: 0x7f0c0005
			public const int decommission = 2131492869;
			
			// aapt resource value: 0x7f0c0006
			public const int decommission_black = 2131492870;
			
			// aapt resource value: 0x7f0c0007
			public const int delete_white = 2131492871;
			
			// aapt resource value: 0x7f0c0008
			public const int details = 2131492872;
			
			// aapt resource value: 0x7f0c0009
			public const int down_arrow = 2131492873;
			
			// aapt resource value: 0x7f0c000a
			public const int error = 2131492874;
			
			// aapt resource value: 0x7f0c000b
			public const int forward = 2131492875;
			
			// aapt resource value: 0x7f0c000c
			public const int forward_black = 2131492876;
			
			// aapt resource value: 0x7f0c000d
			public const int forward_trans = 2131492877;
			
			// aapt resource value: 0x7f0c000e
			public const int hamburger = 2131492878;
			
			// aapt resource value: 0x7f0c000f
			public const int help_icon = 2131492879;
			
			// aapt resource value: 0x7f0c0010
			public const int icon = 2131492880;
			
			// aapt resource value: 0x7f0c0011
			public const int icon_round = 2131492881;
			
			// aapt resource value: 0x7f0c0012
			public const int icon_thumb = 2131492882;
			
			// aapt resource value: 0x7f0c0013
			public const int launcher_foreground = 2131492883;
			
			// aapt resource value: 0x7f0c0014
			public const int logout_icon = 2131492884;
			
			// aapt resource value: 0x7f0c0015
			public const int next = 2131492885;
			
			// aapt resource value: 0x7f0c0016
			public const int overflow_menu = 2131492886;
			
			// aapt resource value: 0x7f0c0017
			public const int rfid_icon = 2131492887;
			
			// aapt resource value: 0x7f0c0018
			public const int save_tick = 2131492888;
			
			// aapt resource value: 0x7f0c0019
			public const int scan_overlay = 2131492889;
			
			// aapt resource value: 0x7f0c001a
			public const int scan_rfid = 2131492890;
			
			// aapt resource value: 0x7f0c001b
			public const int selectall = 2131492891;
			
			// aapt resource value: 0x7f0c001c
			public const int selectallwhite = 2131492892;
			
			// aapt resource value: 0x7f0c001d
			public const int selection = 2131492893;
			
			// aapt resource value: 0x7f0c001e
			public const int settings = 2131492894;
			
			// aapt resource value: 0x7f0c001f
			public const int settings_icon = 2131492895;
			
			// aapt resource value: 0x7f0c0020
			public const int stop_scan = 2131492896;
			
			// aapt resource value: 0x7f0c0021
			public const int pelterix_splash = 2131492897;
			
			// aapt resource value: 0x7f0c0022
			public const int thumb_icon = 2131492898;
			
			// aapt resource value: 0x7f0c0023
			public const int tick = 2131492899;
			
			// aapt resource value: 0x7f0c0024
			public const int trash = 2131492900;
			
			// aapt resource value: 0x7f0c0025
			public const int trash_white = 2131492901;
			
			// aapt resource value: 0x7f0c0026
			public const int user = 2131492902;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public class Plurals {
			
			// aapt resource value: 0x7f0d0000
			public const int mtrl_badge_content_description = 2131558400;
			
			static Plurals() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Plurals() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f0e0000
			public const int abc_action_bar_home_description = 2131623936;
			
			// aapt resource value: 0x7f0e0001
			public const int abc_action_bar_up_description = 2131623937;
			
			// aapt resource value: 0x7f0e0002
			public const int abc_action_menu_overflow_description = 2131623938;
			
			// aapt resource value: 0x7f0e0003
			public const int abc_action_mode_done = 2131623939;
			
			// aapt resource value: 0x7f0e0004
			public const int abc_activity_chooser_view_see_all = 2131623940;
			
			// aapt resource value: 0x7f0e0005
			public const int abc_activitychooserview_choose_application = 2131623941;
			
			// aapt resource value: 0x7f0e0006
			public const int abc_capital_off = 2131623942;
			
			// aapt resource value: 0x7f0e0007
			public const int abc_capital_on = 2131623943;
			
			// aapt resource value: 0x7f0e0008
			public const int abc_menu_alt_shortcut_label = 2131623944;
			
			// aapt resource value: 0x7f0e0009
			public const int abc_menu_ctrl_shortcut_label = 2131623945;
			
			// aapt resource value: 0x7f0e000a
			public const int abc_menu_delete_shortcut_label = 2131623946;
			
			// aapt resource value: 0x7f0e000b
			public const int abc_menu_enter_shortcut_label = 2131623947;
			
			// aapt resource value: 0x7f0e000c
			public const int abc_menu_function_shortcut_label = 2131623948;
			
			// aapt resource value: 0x7f0e000d
			public const int abc_menu_meta_shortcut_label = 2131623949;
			
			// aapt resource value: 0x7f0e000e
			public const int abc_menu_shift_shortcut_label = 2131623950;
			
			// aapt resource value: 0x7f0e000f
			public const int abc_menu_space_shortcut_label = 2131623951;
			
			// aapt resource value: 0x7f0e0010
			public const int abc_menu_sym_shortcut_label = 2131623952;
			
			// aapt resource value: 0x7f0e0011
			public const int abc_prepend_shortcut_label = 2131623953;
			
			// aapt resource value: 0x7f0e0012
			public const int abc_search_hint = 2131623954;
			
			// aapt resource value: 0x7f0e0013
			public const int abc_searchview_description_clear = 2131623955;
			
			// aapt resource value: 0x7f0e0014
			public const int abc_searchview_description_query = 2131623956;
			
			// aapt resource value: 0x7f0e0015
			public const int abc_searchview_description_search = 2131623957;
			
			// aapt resource value: 0x7f0e0016
			public const int abc_searchview_description_submit = 2131623958;
			
			// aapt resource value: 0x7f0e0017
			public const int abc_searchview_description_voice = 2131623959;
			
			// aapt resource value: 0x7f0e0018
			public const int abc_shareactionprovider_share_with = 2131623960;
			
			// aapt resource value: 0x7f0e0019
			public const int abc_shareactionprovider_share_with_application = 2131623961;
			
			// aapt resource value: 0x7f0e001a
			public const int abc_toolbar_collapse_description = 2131623962;
			
			// aapt resource value: 0x7f0e001b
			public const int androidx_startup = 2131623963;
			
			// aapt resource value: 0x7f0e001c
			public const int app_name = 2131623964;
			
			// aapt resource value: 0x7f0e001d
			public const int app_version = 2131623965;
			
			// aapt resource value: 0x7f0e001e
			public const int appbar_scrolling_view_behavior = 2131623966;
			
			// aapt resource value: 0x7f0e001f
			public const int bottom_sheet_behavior = 2131623967;
			
			// aapt resource value: 0x7f0e0020
			public const int bottomsheet_action_expand_halfway = 2131623968;
			
			// aapt resource value: 0x7f0e0021
			public const int character_counter_content_description = 2131623969;
			
			// aapt resource value: 0x7f0e0022
			public const int character_counter_overflowed_content_description = 2131623970;
			
			// aapt resource value: 0x7f0e0023
			public const int character_counter_pattern = 2131623971;
			
			// aapt resource value: 0x7f0e0024
			public const int chip_text = 2131623972;
			
			// aapt resource value: 0x7f0e0025
			public const int clear_text_end_icon_content_description = 2131623973;
			
			// aapt resource value: 0x7f0e0026
			public const int copy = 2131623974;
			
			// aapt resource value: 0x7f0e0027
			public const int copy_toast_msg = 2131623975;
			
			// aapt resource value: 0x7f0e0028
			public const int error_icon_content_description = 2131623976;
			
			// aapt resource value: 0x7f0e0029
			public const int expand_button_title = 2131623977;
			
			// aapt resource value: 0x7f0e002a
			public const int exposed_dropdown_menu_content_description = 2131623978;
			
			// aapt resource value: 0x7f0e002b
			public const int fab_scroll_shrink_grow_autohide_behavior = 2131623979;
			
			// aapt resource value: 0x7f0e002c
			public const int fab_transformation_scrim_behavior = 2131623980;
			
			// aapt resource value: 0x7f0e002d
			public const int fab_transformation_sheet_behavior = 2131623981;
			
			// aapt resource value: 0x7f0e002e
			public const int fallback_menu_item_copy_link = 2131623982;
			
			// aapt resource value: 0x7f0e002f
			public const int fallback_menu_item_open_in_browser = 2131623983;
			
			// aapt resource value: 0x7f0e0030
			public const int fallback_menu_item_share_link = 2131623984;
			
			// aapt resource value: 0x7f0e0031
			public const int hide_bottom_view_on_scroll_behavior = 2131623985;
			
			// aapt resource value: 0x7f0e0032
			public const int icon_content_description = 2131623986;
			
			// aapt resource value: 0x7f0e0033
			public const int item_view_role_description = 2131623987;
			
			// aapt resource value: 0x7f0e0034
			public const int library_name = 2131623988;
			
			// aapt resource value: 0x7f0e0035
			public const int material_clock_display_divider = 2131623989;
			
			// aapt resource value: 0x7f0e0036
			public const int material_clock_toggle_content_description = 2131623990;
			
			// aapt resource value: 0x7f0e0037
			public const int material_hour_selection = 2131623991;
			
			// aapt resource value: 0x7f0e0038
			public const int material_hour_suffix = 2131623992;
			
			// aapt resource value: 0x7f0e0039
			public const int material_minute_selection = 2131623993;
			
			// aapt resource value: 0x7f0e003a
			public const int material_minute_suffix = 2131623994;
			
			// aapt resource value: 0x7f0e003b
			public const int material_motion_easing_accelerated = 2131623995;
			
			// aapt resource value: 0x7f0e003c
			public const int material_motion_easing_decelerated = 2131623996;
			
			// aapt resource value: 0x7f0e003d
			public const int material_motion_easing_emphasized = 2131623997;
			
			// aapt resource value: 0x7f0e003e
			public const int material_motion_easing_linear = 2131623998;
			
			// aapt resource value: 0x7f0e003f
			public const int material_motion_easing_standard = 2131623999;
			
			// aapt resource value: 0x7f0e0040
			public const int material_slider_range_end = 2131624000;
			
			// aapt resource value: 0x7f0e0041
			public const int material_slider_range_start = 2131624001;
			
			// aapt resource value: 0x7f0e0042
			public const int material_timepicker_am = 2131624002;
			
			// aapt resource value: 0x7f0e0043
			public const int material_timepicker_clock_mode_description = 2131624003;
			
			// aapt resource value: 0x7f0e0044
			public const int material_timepicker_hour = 2131624004;
			
			// aapt resource value: 0x7f0e0045
			public const int material_timepicker_minute = 2131624005;
			
			// aapt resource value: 0x7f0e0046
			public const int material_timepicker_pm = 2131624006;
			
			// aapt resource value: 0x7f0e0047
			public const int material_timepicker_select_time = 2131624007;
			
			// aapt resource value: 0x7f0e0048
			public const int material_timepicker_text_input_mode_description = 2131624008;
			
			// aapt resource value: 0x7f0e0049
			public const int mr_button_content_description = 2131624009;
			
			// aapt resource value: 0x7f0e004a
			public const int mr_cast_button_connected = 2131624010;
			
			// aapt resource value: 0x7f0e004b
			public const int mr_cast_button_connecting = 2131624011;
			
			// aapt resource value: 0x7f0e004c
			public const int mr_cast_button_disconnected = 2131624012;
			
			// aapt resource value: 0x7f0e004d
			public const int mr_cast_dialog_title_view_placeholder = 2131624013;
			
			// aapt resource value: 0x7f0e004e
			public const int mr_chooser_searching = 2131624014;
			
			// aapt resource value: 0x7f0e004f
			public const int mr_chooser_title = 2131624015;
			
			// aapt resource value: 0x7f0e0050
			public const int mr_controller_album_art = 2131624016;
			
			// aapt resource value: 0x7f0e0051
			public const int mr_controller_casting_screen = 2131624017;
			
			// aapt resource value: 0x7f0e0052
			public const int mr_controller_close_description = 2131624018;
			
			// aapt resource value: 0x7f0e0053
			public const int mr_controller_collapse_group = 2131624019;
			
			// aapt resource value: 0x7f0e0054
			public const int mr_controller_disconnect = 2131624020;
			
			// aapt resource value: 0x7f0e0055
			public const int mr_controller_expand_group = 2131624021;
			
			// aapt resource value: 0x7f0e0056
			public const int mr_controller_no_info_available = 2131624022;
			
			// aapt resource value: 0x7f0e0057
			public const int mr_controller_no_media_selected = 2131624023;
			
			// aapt resource value: 0x7f0e0058
			public const int mr_controller_pause = 2131624024;
			
			// aapt resource value: 0x7f0e0059
			public const int mr_controller_play = 2131624025;
			
			// aapt resource value: 0x7f0e005a
			public const int mr_controller_stop = 2131624026;
			
			// aapt resource value: 0x7f0e005b
			public const int mr_controller_stop_casting = 2131624027;
			
			// aapt resource value: 0x7f0e005c
			public const int mr_controller_volume_slider = 2131624028;
			
			// aapt resource value: 0x7f0e005d
			public const int mr_dialog_groupable_header = 2131624029;
			
			// aapt resource value: 0x7f0e005e
			public const int mr_dialog_transferable_header = 2131624030;
			
			// aapt resource value: 0x7f0e005f
			public const int mr_system_route_name = 2131624031;
			
			// aapt resource value: 0x7f0e0060
			public const int mr_user_route_category_name = 2131624032;
			
			// aapt resource value: 0x7f0e0061
			public const int mtrl_badge_numberless_content_description = 2131624033;
			
			// aapt resource value: 0x7f0e0062
			public const int mtrl_chip_close_icon_content_description = 2131624034;
			
			// aapt resource value: 0x7f0e0063
			public const int mtrl_exceed_max_badge_number_content_description = 2131624035;
			
			// aapt resource value: 0x7f0e0064
			public const int mtrl_exceed_max_badge_number_suffix = 2131624036;
			
			// aapt resource value: 0x7f0e0065
			public const int mtrl_picker_a11y_next_month = 2131624037;
			
			// aapt resource value: 0x7f0e0066
			public const int mtrl_picker_a11y_prev_month = 2131624038;
			
			// aapt resource value: 0x7f0e0067
			public const int mtrl_picker_announce_current_selection = 2131624039;
			
			// aapt resource value: 0x7f0e0068
			public const int mtrl_picker_cancel = 2131624040;
			
			// aapt resource value: 0x7f0e0069
			public const int mtrl_picker_confirm = 2131624041;
			
			// aapt resource value: 0x7f0e006a
			public const int mtrl_picker_date_header_selected = 2131624042;
			
			// aapt resource value: 0x7f0e006b
			public const int mtrl_picker_date_header_title = 2131624043;
			
			// aapt resource value: 0x7f0e006c
			public const int mtrl_picker_date_header_unselected = 2131624044;
			
			// aapt resource value: 0x7f0e006d
			public const int mtrl_picker_day_of_week_column_header = 2131624045;
			
			// aapt resource value: 0x7f0e006e
			public const int mtrl_picker_invalid_format = 2131624046;
			
			// aapt resource value: 0x7f0e006f
			public const int mtrl_picker_invalid_format_example = 2131624047;
			
			// aapt resource value: 0x7f0e0070
			public const int mtrl_picker_invalid_format_use = 2131624048;
			
			// aapt resource value: 0x7f0e0071
			public const int mtrl_picker_invalid_range = 2131624049;
			
			// aapt resource value: 0x7f0e0072
			public const int mtrl_picker_navigate_to_year_description = 2131624050;
			
			// aapt resource value: 0x7f0e0073
			public const int mtrl_picker_out_of_range = 2131624051;
			
			// aapt resource value: 0x7f0e0074
			public const int mtrl_picker_range_header_only_end_selected = 2131624052;
			
			// aapt resource value: 0x7f0e0075
			public const int mtrl_picker_range_header_only_start_selected = 2131624053;
			
			// aapt resource value: 0x7f0e0076
			public const int mtrl_picker_range_header_selected = 2131624054;
			
			// aapt resource value: 0x7f0e0077
			public const int mtrl_picker_range_header_title = 2131624055;
			
			// aapt resource value: 0x7f0e0078
			public const int mtrl_picker_range_header_unselected = 2131624056;
			
			// aapt resource value: 0x7f0e0079
			public const int mtrl_picker_save = 2131624057;
			
			// aapt resource value: 0x7f0e007a
			public const int mtrl_picker_text_input_date_hint = 2131624058;
			
			// aapt resource value: 0x7f0e007b
			public const int mtrl_picker_text_input_date_range_end_hint = 2131624059;
			
			// aapt resource value: 0x7f0e007c
			public const int mtrl_picker_text_input_date_range_start_hint = 2131624060;
			
			// aapt resource value: 0x7f0e007d
			public const int mtrl_picker_text_input_day_abbr = 2131624061;
			
			// aapt resource value: 0x7f0e007e
			public const int mtrl_picker_text_input_month_abbr = 2131624062;
			
			// aapt resource value: 0x7f0e007f
			public const int mtrl_picker_text_input_year_abbr = 2131624063;
			
			// aapt resource value: 0x7f0e0080
			public const int mtrl_picker_toggle_to_calendar_input_mode = 2131624064;
			
			// aapt resource value: 0x7f0e0081
			public const int mtrl_picker_toggle_to_day_selection = 2131624065;
			
			// aapt resource value: 0x7f0e0082
			public const int mtrl_picker_toggle_to_text_input_mode = 2131624066;
			
			// aapt resource value: 0x7f0e0083
			public const int mtrl_picker_toggle_to_year_selection = 2131624067;
			
			// aapt resource value: 0x7f0e0084
			public const int nav_app_bar_navigate_up_description = 2131624068;
			
			// aapt resource value: 0x7f0e0085
			public const int nav_app_bar_open_drawer_description = 2131624069;
			
			// aapt resource value: 0x7f0e0086
			public const int not_set = 2131624070;
			
			// aapt resource value: 0x7f0e0087
			public const int overflow_tab_title = 2131624071;
			
			// aapt resource value: 0x7f0e0088
			public const int password_toggle_content_description = 2131624072;
			
			// aapt resource value: 0x7f0e0089
			public const int path_password_eye = 2131624073;
			
			// aapt resource value: 0x7f0e008a
			public const int path_password_eye_mask_strike_through = 2131624074;
			
			// aapt resource value: 0x7f0e008b
			public const int path_password_eye_mask_visible = 2131624075;
			
			// aapt resource value: 0x7f0e008c
			public const int path_password_strike_through = 2131624076;
			
			// aapt resource value: 0x7f0e008d
			public const int preference_copied = 2131624077;
			
			// aapt resource value: 0x7f0e008e
			public const int search_menu_title = 2131624078;
			
			// aapt resource value: 0x7f0e008f
			public const int status_bar_notification_info_overflow = 2131624079;
			
			// aapt resource value: 0x7f0e0090
			public const int summary_collapsed_preference_list = 2131624080;
			
			// aapt resource value: 0x7f0e0091
			public const int v7_preference_off = 2131624081;
			
			// aapt resource value: 0x7f0e0092
			public const int v7_preference_on = 2131624082;
			
			// aapt resource value: 0x7f0e0093
			public const int view_scroll_translation_autohide_behavior = 2131624083;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
