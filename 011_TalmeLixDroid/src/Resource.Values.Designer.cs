#pragma warning disable 1591

namespace TalmeLix.Droid {
	public partial class Resource {
		
		public partial class Id {
			
			public const int ALT = 2131624021;
			
			public const int CTRL = 2131624022;
			
			public const int FUNCTION = 2131624023;
			
			public const int META = 2131624024;
			
			public const int SHIFT = 2131624025;
			
			public const int SYM = 2131624026;
			
			public const int action0 = 2131624171;
			
			public const int action_bar = 2131624098;
			
			public const int action_bar_activity_content = 2131623937;
			
			public const int action_bar_container = 2131624097;
			
			public const int action_bar_root = 2131624093;
			
			public const int action_bar_spinner = 2131623938;
			
			public const int action_bar_subtitle = 2131624065;
			
			public const int action_bar_title = 2131624064;
			
			public const int action_container = 2131624166;
			
			public const int action_context_bar = 2131624099;
			
			public const int action_divider = 2131624175;
			
			public const int action_image = 2131624167;
			
			public const int action_menu_divider = 2131623939;
			
			public const int action_menu_presenter = 2131623940;
			
			public const int action_mode_bar = 2131624095;
			
			public const int action_mode_bar_stub = 2131624094;
			
			public const int action_mode_close_button = 2131624066;
			
			public const int action_text = 2131624168;
			
			public const int actions = 2131624184;
			
			public const int activity_chooser_view_content = 2131624067;
			
			public const int @add = 2131624010;
			
			public const int adjust_height = 2131623971;
			
			public const int adjust_width = 2131623972;
			
			public const int alertTitle = 2131624086;
			
			public const int all = 2131624052;
			
			public const int always = 2131624027;
			
			public const int @async = 2131624056;
			
			public const int auto = 2131623976;
			
			public const int badge = 2131624169;
			
			public const int beginning = 2131624018;
			
			public const int blocking = 2131624057;
			
			public const int bottom = 2131624032;
			
			public const int bottomtab_navarea = 2131624113;
			
			public const int bottomtab_tabbar = 2131624114;
			
			public const int buttonPanel = 2131624073;
			
			public const int cancel_action = 2131624172;
			
			public const int center = 2131624039;
			
			public const int center_horizontal = 2131624040;
			
			public const int center_vertical = 2131624041;
			
			public const int checkbox = 2131624089;
			
			public const int chronometer = 2131624180;
			
			public const int clip_horizontal = 2131624048;
			
			public const int clip_vertical = 2131624049;
			
			public const int collapseActionView = 2131624028;
			
			public const int contact = 2131623988;
			
			public const int container = 2131624117;
			
			public const int contentPanel = 2131624076;
			
			public const int coordinator = 2131624118;
			
			public const int custom = 2131624083;
			
			public const int customPanel = 2131624082;
			
			public const int dark = 2131623977;
			
			public const int date = 2131623991;
			
			public const int decor_content_parent = 2131624096;
			
			public const int default_activity_button = 2131624070;
			
			public const int demote_common_words = 2131623996;
			
			public const int demote_rfc822_hostnames = 2131623997;
			
			public const int design_bottom_sheet = 2131624120;
			
			public const int design_menu_item_action_area = 2131624127;
			
			public const int design_menu_item_action_area_stub = 2131624126;
			
			public const int design_menu_item_text = 2131624125;
			
			public const int design_navigation_view = 2131624124;
			
			public const int disableHome = 2131624004;
			
			public const int edit_query = 2131624100;
			
			public const int email = 2131623989;
			
			public const int end = 2131624019;
			
			public const int end_padder = 2131624186;
			
			public const int enterAlways = 2131624034;
			
			public const int enterAlwaysCollapsed = 2131624035;
			
			public const int exitUntilCollapsed = 2131624036;
			
			public const int expand_activities_button = 2131624068;
			
			public const int expanded_menu = 2131624088;
			
			public const int fill = 2131624050;
			
			public const int fill_horizontal = 2131624051;
			
			public const int fill_vertical = 2131624042;
			
			public const int fingerprint_btnCancel = 2131624132;
			
			public const int fingerprint_btnFallback = 2131624133;
			
			public const int fingerprint_imgFingerprint = 2131624129;
			
			public const int fingerprint_txtHelp = 2131624130;
			
			public const int fingerprint_txtReason = 2131624131;
			
			public const int @fixed = 2131624054;
			
			public const int flyoutcontent_appbar = 2131624134;
			
			public const int flyoutcontent_recycler = 2131624135;
			
			public const int forever = 2131624058;
			
			public const int ghost_view = 2131623946;
			
			public const int home = 2131623941;
			
			public const int homeAsUp = 2131624005;
			
			public const int html = 2131623992;
			
			public const int hybrid = 2131623966;
			
			public const int icon = 2131624072;
			
			public const int icon_group = 2131624185;
			
			public const int icon_only = 2131623973;
			
			public const int icon_uri = 2131623979;
			
			public const int ifRoom = 2131624029;
			
			public const int image = 2131624069;
			
			public const int index_entity_types = 2131623998;
			
			public const int info = 2131624181;
			
			public const int instant_message = 2131623990;
			
			public const int intent_action = 2131623980;
			
			public const int intent_activity = 2131623981;
			
			public const int intent_data = 2131623982;
			
			public const int intent_data_id = 2131623983;
			
			public const int intent_extra_data = 2131623984;
			
			public const int italic = 2131624059;
			
			public const int item_touch_helper_previous_elevation = 2131623936;
			
			public const int largeLabel = 2131624116;
			
			public const int large_icon_uri = 2131623985;
			
			public const int left = 2131624043;
			
			public const int light = 2131623978;
			
			public const int line1 = 2131623959;
			
			public const int line3 = 2131623960;
			
			public const int listMode = 2131624002;
			
			public const int list_item = 2131624071;
			
			public const int loadingImage = 2131624138;
			
			public const int loadingProgressBar = 2131624136;
			
			public const int loadingProgressWheel = 2131624139;
			
			public const int lottie_layer_name = 2131623965;
			
			public const int main_appbar = 2131624187;
			
			public const int main_tablayout = 2131624189;
			
			public const int main_toolbar = 2131624188;
			
			public const int main_viewpager = 2131624190;
			
			public const int masked = 2131624197;
			
			public const int match_global_nicknames = 2131623999;
			
			public const int media_actions = 2131624174;
			
			public const int message = 2131624195;
			
			public const int middle = 2131624020;
			
			public const int mini = 2131624053;
			
			public const int mr_art = 2131624152;
			
			public const int mr_chooser_list = 2131624141;
			
			public const int mr_chooser_route_desc = 2131624144;
			
			public const int mr_chooser_route_icon = 2131624142;
			
			public const int mr_chooser_route_name = 2131624143;
			
			public const int mr_chooser_title = 2131624140;
			
			public const int mr_close = 2131624149;
			
			public const int mr_control_divider = 2131624155;
			
			public const int mr_control_playback_ctrl = 2131624161;
			
			public const int mr_control_subtitle = 2131624164;
			
			public const int mr_control_title = 2131624163;
			
			public const int mr_control_title_container = 2131624162;
			
			public const int mr_custom_control = 2131624150;
			
			public const int mr_default_control = 2131624151;
			
			public const int mr_dialog_area = 2131624146;
			
			public const int mr_expandable_area = 2131624145;
			
			public const int mr_group_expand_collapse = 2131624165;
			
			public const int mr_media_main_control = 2131624153;
			
			public const int mr_name = 2131624148;
			
			public const int mr_playback_control = 2131624154;
			
			public const int mr_title_bar = 2131624147;
			
			public const int mr_volume_control = 2131624156;
			
			public const int mr_volume_group_list = 2131624157;
			
			public const int mr_volume_item_icon = 2131624159;
			
			public const int mr_volume_slider = 2131624160;
			
			public const int multiply = 2131624011;
			
			public const int navigation_header_container = 2131624123;
			
			public const int never = 2131624030;
			
			public const int none = 2131623967;
			
			public const int normal = 2131623968;
			
			public const int notification_background = 2131624183;
			
			public const int notification_main_column = 2131624177;
			
			public const int notification_main_column_container = 2131624176;
			
			public const int omnibox_title_section = 2131624000;
			
			public const int omnibox_url_section = 2131624001;
			
			public const int parallax = 2131624046;
			
			public const int parentPanel = 2131624075;
			
			public const int parent_matrix = 2131623947;
			
			public const int pin = 2131624047;
			
			public const int plain = 2131623993;
			
			public const int progress_circular = 2131623942;
			
			public const int progress_horizontal = 2131623943;
			
			public const int radio = 2131624091;
			
			public const int restart = 2131624060;
			
			public const int reverse = 2131624061;
			
			public const int rfc822 = 2131623994;
			
			public const int right = 2131624044;
			
			public const int right_icon = 2131624182;
			
			public const int right_side = 2131624178;
			
			public const int satellite = 2131623969;
			
			public const int save_image_matrix = 2131623948;
			
			public const int save_non_transition_alpha = 2131623949;
			
			public const int save_scale_type = 2131623950;
			
			public const int screen = 2131624012;
			
			public const int scroll = 2131624037;
			
			public const int scrollIndicatorDown = 2131624081;
			
			public const int scrollIndicatorUp = 2131624077;
			
			public const int scrollView = 2131624078;
			
			public const int scrollable = 2131624055;
			
			public const int search_badge = 2131624102;
			
			public const int search_bar = 2131624101;
			
			public const int search_button = 2131624103;
			
			public const int search_close_btn = 2131624108;
			
			public const int search_edit_frame = 2131624104;
			
			public const int search_go_btn = 2131624110;
			
			public const int search_mag_icon = 2131624105;
			
			public const int search_plate = 2131624106;
			
			public const int search_src_text = 2131624107;
			
			public const int search_voice_btn = 2131624111;
			
			public const int select_dialog_listview = 2131624112;
			
			public const int shellcontent_appbar = 2131624191;
			
			public const int shellcontent_toolbar = 2131624192;
			
			public const int shortcut = 2131624090;
			
			public const int showCustom = 2131624006;
			
			public const int showHome = 2131624007;
			
			public const int showTitle = 2131624008;
			
			public const int sliding_tabs = 2131624193;
			
			public const int smallLabel = 2131624115;
			
			public const int snackbar_action = 2131624122;
			
			public const int snackbar_text = 2131624121;
			
			public const int snap = 2131624038;
			
			public const int spacer = 2131624074;
			
			public const int split_action_bar = 2131623944;
			
			public const int src_atop = 2131624013;
			
			public const int src_in = 2131624014;
			
			public const int src_over = 2131624015;
			
			public const int standard = 2131623974;
			
			public const int start = 2131624045;
			
			public const int status_bar_latest_event_content = 2131624173;
			
			public const int strong = 2131624062;
			
			public const int submenuarrow = 2131624092;
			
			public const int submit_area = 2131624109;
			
			public const int tabMode = 2131624003;
			
			public const int tag_transition_group = 2131623961;
			
			public const int terrain = 2131623970;
			
			public const int text = 2131623962;
			
			public const int text1 = 2131623986;
			
			public const int text2 = 2131623963;
			
			public const int textSpacerNoButtons = 2131624080;
			
			public const int textSpacerNoTitle = 2131624079;
			
			public const int textViewStatus = 2131624137;
			
			public const int text_input_password_toggle = 2131624128;
			
			public const int textinput_counter = 2131623956;
			
			public const int textinput_error = 2131623957;
			
			public const int thing_proto = 2131623987;
			
			public const int time = 2131624179;
			
			public const int title = 2131623964;
			
			public const int titleDividerNoCustom = 2131624087;
			
			public const int title_template = 2131624085;
			
			public const int toolbar = 2131624194;
			
			public const int top = 2131624033;
			
			public const int topPanel = 2131624084;
			
			public const int touch_outside = 2131624119;
			
			public const int transition_current_scene = 2131623951;
			
			public const int transition_layout_save = 2131623952;
			
			public const int transition_position = 2131623953;
			
			public const int transition_scene_layoutid_cache = 2131623954;
			
			public const int transition_transform = 2131623955;
			
			public const int txtbadge = 2131624170;
			
			public const int uniform = 2131624016;
			
			public const int up = 2131623945;
			
			public const int url = 2131623995;
			
			public const int useLogo = 2131624009;
			
			public const int view_offset_helper = 2131623958;
			
			public const int visible = 2131624196;
			
			public const int volume_item_container = 2131624158;
			
			public const int weak = 2131624063;
			
			public const int wide = 2131623975;
			
			public const int withText = 2131624031;
			
			public const int wrap_content = 2131624017;
			
			static Id()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Integer {
			
			public const int abc_config_activityDefaultDur = 2131361796;
			
			public const int abc_config_activityShortDur = 2131361797;
			
			public const int app_bar_elevation_anim_duration = 2131361801;
			
			public const int bottom_sheet_slide_duration = 2131361802;
			
			public const int cancel_button_image_alpha = 2131361798;
			
			public const int config_tooltipAnimTime = 2131361799;
			
			public const int design_snackbar_text_max_lines = 2131361800;
			
			public const int google_play_services_version = 2131361792;
			
			public const int hide_password_duration = 2131361803;
			
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131361793;
			
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131361794;
			
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131361795;
			
			public const int show_password_duration = 2131361804;
			
			public const int status_bar_notification_info_maxnum = 2131361805;
			
			static Integer()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer()
			{
			}
		}
		
		public partial class Interpolator {
			
			public const int mr_fast_out_slow_in = 2131165184;
			
			public const int mr_linear_out_slow_in = 2131165185;
			
			static Interpolator()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator()
			{
			}
		}
		
		public partial class Layout {
			
			public const int abc_action_bar_title_item = 2130968576;
			
			public const int abc_action_bar_up_container = 2130968577;
			
			public const int abc_action_menu_item_layout = 2130968578;
			
			public const int abc_action_menu_layout = 2130968579;
			
			public const int abc_action_mode_bar = 2130968580;
			
			public const int abc_action_mode_close_item_material = 2130968581;
			
			public const int abc_activity_chooser_view = 2130968582;
			
			public const int abc_activity_chooser_view_list_item = 2130968583;
			
			public const int abc_alert_dialog_button_bar_material = 2130968584;
			
			public const int abc_alert_dialog_material = 2130968585;
			
			public const int abc_alert_dialog_title_material = 2130968586;
			
			public const int abc_dialog_title_material = 2130968587;
			
			public const int abc_expanded_menu_layout = 2130968588;
			
			public const int abc_list_menu_item_checkbox = 2130968589;
			
			public const int abc_list_menu_item_icon = 2130968590;
			
			public const int abc_list_menu_item_layout = 2130968591;
			
			public const int abc_list_menu_item_radio = 2130968592;
			
			public const int abc_popup_menu_header_item_layout = 2130968593;
			
			public const int abc_popup_menu_item_layout = 2130968594;
			
			public const int abc_screen_content_include = 2130968595;
			
			public const int abc_screen_simple = 2130968596;
			
			public const int abc_screen_simple_overlay_action_mode = 2130968597;
			
			public const int abc_screen_toolbar = 2130968598;
			
			public const int abc_search_dropdown_item_icons_2line = 2130968599;
			
			public const int abc_search_view = 2130968600;
			
			public const int abc_select_dialog_material = 2130968601;
			
			public const int BottomTabLayout = 2130968602;
			
			public const int design_bottom_navigation_item = 2130968603;
			
			public const int design_bottom_sheet_dialog = 2130968604;
			
			public const int design_layout_snackbar = 2130968605;
			
			public const int design_layout_snackbar_include = 2130968606;
			
			public const int design_layout_tab_icon = 2130968607;
			
			public const int design_layout_tab_text = 2130968608;
			
			public const int design_menu_item_action_area = 2130968609;
			
			public const int design_navigation_item = 2130968610;
			
			public const int design_navigation_item_header = 2130968611;
			
			public const int design_navigation_item_separator = 2130968612;
			
			public const int design_navigation_item_subheader = 2130968613;
			
			public const int design_navigation_menu = 2130968614;
			
			public const int design_navigation_menu_item = 2130968615;
			
			public const int design_text_input_password_icon = 2130968616;
			
			public const int FingerprintDialog = 2130968617;
			
			public const int FlyoutContent = 2130968618;
			
			public const int loading = 2130968619;
			
			public const int loadingimage = 2130968620;
			
			public const int loadingprogress = 2130968621;
			
			public const int mr_chooser_dialog = 2130968622;
			
			public const int mr_chooser_list_item = 2130968623;
			
			public const int mr_controller_material_dialog_b = 2130968624;
			
			public const int mr_controller_volume_item = 2130968625;
			
			public const int mr_playback_control = 2130968626;
			
			public const int mr_volume_control = 2130968627;
			
			public const int notification_action = 2130968628;
			
			public const int notification_action_tombstone = 2130968629;
			
			public const int notification_badge = 2130968630;
			
			public const int notification_media_action = 2130968631;
			
			public const int notification_media_cancel_action = 2130968632;
			
			public const int notification_template_big_media = 2130968633;
			
			public const int notification_template_big_media_custom = 2130968634;
			
			public const int notification_template_big_media_narrow = 2130968635;
			
			public const int notification_template_big_media_narrow_custom = 2130968636;
			
			public const int notification_template_custom_big = 2130968637;
			
			public const int notification_template_icon_group = 2130968638;
			
			public const int notification_template_lines_media = 2130968639;
			
			public const int notification_template_media = 2130968640;
			
			public const int notification_template_media_custom = 2130968641;
			
			public const int notification_template_part_chronometer = 2130968642;
			
			public const int notification_template_part_time = 2130968643;
			
			public const int RootLayout = 2130968644;
			
			public const int select_dialog_item_material = 2130968645;
			
			public const int select_dialog_multichoice_material = 2130968646;
			
			public const int select_dialog_singlechoice_material = 2130968647;
			
			public const int ShellContent = 2130968648;
			
			public const int support_simple_spinner_dropdown_item = 2130968649;
			
			public const int Tabbar = 2130968650;
			
			public const int Toolbar = 2130968651;
			
			public const int tooltip = 2130968652;
			
			static Layout()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Mipmap {
			
			public const int ic_launcher = 2130903040;
			
			public const int ic_launcher_background = 2130903041;
			
			public const int ic_launcher_foreground = 2130903042;
			
			public const int ic_launcher_round = 2130903043;
			
			static Mipmap()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap()
			{
			}
		}
		
		public partial class String {
			
			public const int ApplicationName = 2131296343;
			
			public const int Hello = 2131296342;
			
			public const int abc_action_bar_home_description = 2131296303;
			
			public const int abc_action_bar_up_description = 2131296304;
			
			public const int abc_action_menu_overflow_description = 2131296305;
			
			public const int abc_action_mode_done = 2131296306;
			
			public const int abc_activity_chooser_view_see_all = 2131296307;
			
			public const int abc_activitychooserview_choose_application = 2131296308;
			
			public const int abc_capital_off = 2131296309;
			
			public const int abc_capital_on = 2131296310;
			
			public const int abc_font_family_body_1_material = 2131296321;
			
			public const int abc_font_family_body_2_material = 2131296322;
			
			public const int abc_font_family_button_material = 2131296323;
			
			public const int abc_font_family_caption_material = 2131296324;
			
			public const int abc_font_family_display_1_material = 2131296325;
			
			public const int abc_font_family_display_2_material = 2131296326;
			
			public const int abc_font_family_display_3_material = 2131296327;
			
			public const int abc_font_family_display_4_material = 2131296328;
			
			public const int abc_font_family_headline_material = 2131296329;
			
			public const int abc_font_family_menu_material = 2131296330;
			
			public const int abc_font_family_subhead_material = 2131296331;
			
			public const int abc_font_family_title_material = 2131296332;
			
			public const int abc_search_hint = 2131296311;
			
			public const int abc_searchview_description_clear = 2131296312;
			
			public const int abc_searchview_description_query = 2131296313;
			
			public const int abc_searchview_description_search = 2131296314;
			
			public const int abc_searchview_description_submit = 2131296315;
			
			public const int abc_searchview_description_voice = 2131296316;
			
			public const int abc_shareactionprovider_share_with = 2131296317;
			
			public const int abc_shareactionprovider_share_with_application = 2131296318;
			
			public const int abc_toolbar_collapse_description = 2131296319;
			
			public const int appbar_scrolling_view_behavior = 2131296333;
			
			public const int appcenter_distribute_dialog_actioned_on_disabled_toast = 2131296344;
			
			public const int appcenter_distribute_download_progress_number_format = 2131296345;
			
			public const int appcenter_distribute_downloading_mandatory_update = 2131296346;
			
			public const int appcenter_distribute_install = 2131296347;
			
			public const int appcenter_distribute_install_ready_message = 2131296348;
			
			public const int appcenter_distribute_install_ready_title = 2131296349;
			
			public const int appcenter_distribute_notification_category = 2131296350;
			
			public const int appcenter_distribute_unknown_sources_dialog_message = 2131296351;
			
			public const int appcenter_distribute_unknown_sources_dialog_settings = 2131296352;
			
			public const int appcenter_distribute_update_dialog_download = 2131296353;
			
			public const int appcenter_distribute_update_dialog_message_mandatory = 2131296354;
			
			public const int appcenter_distribute_update_dialog_message_optional = 2131296355;
			
			public const int appcenter_distribute_update_dialog_postpone = 2131296356;
			
			public const int appcenter_distribute_update_dialog_title = 2131296357;
			
			public const int appcenter_distribute_update_dialog_view_release_notes = 2131296358;
			
			public const int appcenter_distribute_update_failed_dialog_ignore = 2131296359;
			
			public const int appcenter_distribute_update_failed_dialog_message = 2131296360;
			
			public const int appcenter_distribute_update_failed_dialog_reinstall = 2131296361;
			
			public const int appcenter_distribute_update_failed_dialog_title = 2131296362;
			
			public const int bottom_sheet_behavior = 2131296334;
			
			public const int character_counter_pattern = 2131296335;
			
			public const int common_google_play_services_enable_button = 2131296264;
			
			public const int common_google_play_services_enable_text = 2131296265;
			
			public const int common_google_play_services_enable_title = 2131296266;
			
			public const int common_google_play_services_install_button = 2131296267;
			
			public const int common_google_play_services_install_text = 2131296268;
			
			public const int common_google_play_services_install_title = 2131296269;
			
			public const int common_google_play_services_notification_ticker = 2131296270;
			
			public const int common_google_play_services_unknown_issue = 2131296263;
			
			public const int common_google_play_services_unsupported_text = 2131296271;
			
			public const int common_google_play_services_update_button = 2131296272;
			
			public const int common_google_play_services_update_text = 2131296273;
			
			public const int common_google_play_services_update_title = 2131296274;
			
			public const int common_google_play_services_updating_text = 2131296275;
			
			public const int common_google_play_services_wear_update_text = 2131296276;
			
			public const int common_open_on_phone = 2131296277;
			
			public const int common_signin_button_text = 2131296278;
			
			public const int common_signin_button_text_long = 2131296279;
			
			public const int default_web_client_id = 2131296258;
			
			public const int fcm_fallback_notification_channel_label = 2131296281;
			
			public const int firebase_database_url = 2131296259;
			
			public const int gcm_defaultSenderId = 2131296256;
			
			public const int google_api_key = 2131296260;
			
			public const int google_app_id = 2131296257;
			
			public const int google_crash_reporting_api_key = 2131296261;
			
			public const int google_storage_bucket = 2131296262;
			
			public const int library_name = 2131296280;
			
			public const int mr_button_content_description = 2131296282;
			
			public const int mr_cast_button_connected = 2131296283;
			
			public const int mr_cast_button_connecting = 2131296284;
			
			public const int mr_cast_button_disconnected = 2131296285;
			
			public const int mr_chooser_searching = 2131296286;
			
			public const int mr_chooser_title = 2131296287;
			
			public const int mr_controller_album_art = 2131296288;
			
			public const int mr_controller_casting_screen = 2131296289;
			
			public const int mr_controller_close_description = 2131296290;
			
			public const int mr_controller_collapse_group = 2131296291;
			
			public const int mr_controller_disconnect = 2131296292;
			
			public const int mr_controller_expand_group = 2131296293;
			
			public const int mr_controller_no_info_available = 2131296294;
			
			public const int mr_controller_no_media_selected = 2131296295;
			
			public const int mr_controller_pause = 2131296296;
			
			public const int mr_controller_play = 2131296297;
			
			public const int mr_controller_stop = 2131296298;
			
			public const int mr_controller_stop_casting = 2131296299;
			
			public const int mr_controller_volume_slider = 2131296300;
			
			public const int mr_system_route_name = 2131296301;
			
			public const int mr_user_route_category_name = 2131296302;
			
			public const int password_toggle_content_description = 2131296336;
			
			public const int path_password_eye = 2131296337;
			
			public const int path_password_eye_mask_strike_through = 2131296338;
			
			public const int path_password_eye_mask_visible = 2131296339;
			
			public const int path_password_strike_through = 2131296340;
			
			public const int search_menu_title = 2131296320;
			
			public const int shortcut_invoices = 2131296364;
			
			public const int shortcut_notifications = 2131296365;
			
			public const int shortcut_shipments = 2131296363;
			
			public const int status_bar_notification_info_overflow = 2131296341;
			
			static String()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
