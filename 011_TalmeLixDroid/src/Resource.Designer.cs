#pragma warning disable 1591

namespace TalmeLix.Droid
{
	
	
	public partial class Resource
	{
		
		public class Dimension
		{
			
			public const int abc_action_bar_content_inset_material = 2131558427;
			
			public const int abc_action_bar_content_inset_with_nav = 2131558428;
			
			public const int abc_action_bar_default_height_material = 2131558416;
			
			public const int abc_action_bar_default_padding_end_material = 2131558429;
			
			public const int abc_action_bar_default_padding_start_material = 2131558430;
			
			public const int abc_action_bar_elevation_material = 2131558432;
			
			public const int abc_action_bar_icon_vertical_padding_material = 2131558433;
			
			public const int abc_action_bar_overflow_padding_end_material = 2131558434;
			
			public const int abc_action_bar_overflow_padding_start_material = 2131558435;
			
			public const int abc_action_bar_progress_bar_size = 2131558417;
			
			public const int abc_action_bar_stacked_max_height = 2131558436;
			
			public const int abc_action_bar_stacked_tab_max_width = 2131558437;
			
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131558438;
			
			public const int abc_action_bar_subtitle_top_margin_material = 2131558439;
			
			public const int abc_action_button_min_height_material = 2131558440;
			
			public const int abc_action_button_min_width_material = 2131558441;
			
			public const int abc_action_button_min_width_overflow_material = 2131558442;
			
			public const int abc_alert_dialog_button_bar_height = 2131558415;
			
			public const int abc_button_inset_horizontal_material = 2131558443;
			
			public const int abc_button_inset_vertical_material = 2131558444;
			
			public const int abc_button_padding_horizontal_material = 2131558445;
			
			public const int abc_button_padding_vertical_material = 2131558446;
			
			public const int abc_cascading_menus_min_smallest_width = 2131558447;
			
			public const int abc_config_prefDialogWidth = 2131558420;
			
			public const int abc_control_corner_material = 2131558448;
			
			public const int abc_control_inset_material = 2131558449;
			
			public const int abc_control_padding_material = 2131558450;
			
			public const int abc_dialog_fixed_height_major = 2131558421;
			
			public const int abc_dialog_fixed_height_minor = 2131558422;
			
			public const int abc_dialog_fixed_width_major = 2131558423;
			
			public const int abc_dialog_fixed_width_minor = 2131558424;
			
			public const int abc_dialog_list_padding_bottom_no_buttons = 2131558451;
			
			public const int abc_dialog_list_padding_top_no_title = 2131558452;
			
			public const int abc_dialog_min_width_major = 2131558425;
			
			public const int abc_dialog_min_width_minor = 2131558426;
			
			public const int abc_dialog_padding_material = 2131558453;
			
			public const int abc_dialog_padding_top_material = 2131558454;
			
			public const int abc_dialog_title_divider_material = 2131558455;
			
			public const int abc_disabled_alpha_material_dark = 2131558456;
			
			public const int abc_disabled_alpha_material_light = 2131558457;
			
			public const int abc_dropdownitem_icon_width = 2131558458;
			
			public const int abc_dropdownitem_text_padding_left = 2131558459;
			
			public const int abc_dropdownitem_text_padding_right = 2131558460;
			
			public const int abc_edit_text_inset_bottom_material = 2131558461;
			
			public const int abc_edit_text_inset_horizontal_material = 2131558462;
			
			public const int abc_edit_text_inset_top_material = 2131558463;
			
			public const int abc_floating_window_z = 2131558464;
			
			public const int abc_list_item_padding_horizontal_material = 2131558465;
			
			public const int abc_panel_menu_list_width = 2131558466;
			
			public const int abc_progress_bar_height_material = 2131558467;
			
			public const int abc_search_view_preferred_height = 2131558468;
			
			public const int abc_search_view_preferred_width = 2131558469;
			
			public const int abc_seekbar_track_background_height_material = 2131558470;
			
			public const int abc_seekbar_track_progress_height_material = 2131558471;
			
			public const int abc_select_dialog_padding_start_material = 2131558472;
			
			public const int abc_switch_padding = 2131558431;
			
			public const int abc_text_size_body_1_material = 2131558473;
			
			public const int abc_text_size_body_2_material = 2131558474;
			
			public const int abc_text_size_button_material = 2131558475;
			
			public const int abc_text_size_caption_material = 2131558476;
			
			public const int abc_text_size_display_1_material = 2131558477;
			
			public const int abc_text_size_display_2_material = 2131558478;
			
			public const int abc_text_size_display_3_material = 2131558479;
			
			public const int abc_text_size_display_4_material = 2131558480;
			
			public const int abc_text_size_headline_material = 2131558481;
			
			public const int abc_text_size_large_material = 2131558482;
			
			public const int abc_text_size_medium_material = 2131558483;
			
			public const int abc_text_size_menu_header_material = 2131558484;
			
			public const int abc_text_size_menu_material = 2131558485;
			
			public const int abc_text_size_small_material = 2131558486;
			
			public const int abc_text_size_subhead_material = 2131558487;
			
			public const int abc_text_size_subtitle_material_toolbar = 2131558418;
			
			public const int abc_text_size_title_material = 2131558488;
			
			public const int abc_text_size_title_material_toolbar = 2131558419;
			
			public const int cardview_compat_inset_shadow = 2131558412;
			
			public const int cardview_default_elevation = 2131558413;
			
			public const int cardview_default_radius = 2131558414;
			
			public const int compat_button_inset_horizontal_material = 2131558548;
			
			public const int compat_button_inset_vertical_material = 2131558549;
			
			public const int compat_button_padding_horizontal_material = 2131558550;
			
			public const int compat_button_padding_vertical_material = 2131558551;
			
			public const int compat_control_corner_material = 2131558552;
			
			public const int design_appbar_elevation = 2131558514;
			
			public const int design_bottom_navigation_active_item_max_width = 2131558515;
			
			public const int design_bottom_navigation_active_text_size = 2131558516;
			
			public const int design_bottom_navigation_elevation = 2131558517;
			
			public const int design_bottom_navigation_height = 2131558518;
			
			public const int design_bottom_navigation_item_max_width = 2131558519;
			
			public const int design_bottom_navigation_item_min_width = 2131558520;
			
			public const int design_bottom_navigation_margin = 2131558521;
			
			public const int design_bottom_navigation_shadow_height = 2131558522;
			
			public const int design_bottom_navigation_text_size = 2131558523;
			
			public const int design_bottom_sheet_modal_elevation = 2131558524;
			
			public const int design_bottom_sheet_peek_height_min = 2131558525;
			
			public const int design_fab_border_width = 2131558526;
			
			public const int design_fab_elevation = 2131558527;
			
			public const int design_fab_image_size = 2131558528;
			
			public const int design_fab_size_mini = 2131558529;
			
			public const int design_fab_size_normal = 2131558530;
			
			public const int design_fab_translation_z_pressed = 2131558531;
			
			public const int design_navigation_elevation = 2131558532;
			
			public const int design_navigation_icon_padding = 2131558533;
			
			public const int design_navigation_icon_size = 2131558534;
			
			public const int design_navigation_max_width = 2131558506;
			
			public const int design_navigation_padding_bottom = 2131558535;
			
			public const int design_navigation_separator_vertical_padding = 2131558536;
			
			public const int design_snackbar_action_inline_max_width = 2131558507;
			
			public const int design_snackbar_background_corner_radius = 2131558508;
			
			public const int design_snackbar_elevation = 2131558537;
			
			public const int design_snackbar_extra_spacing_horizontal = 2131558509;
			
			public const int design_snackbar_max_width = 2131558510;
			
			public const int design_snackbar_min_width = 2131558511;
			
			public const int design_snackbar_padding_horizontal = 2131558538;
			
			public const int design_snackbar_padding_vertical = 2131558539;
			
			public const int design_snackbar_padding_vertical_2lines = 2131558512;
			
			public const int design_snackbar_text_size = 2131558540;
			
			public const int design_tab_max_width = 2131558541;
			
			public const int design_tab_scrollable_min_width = 2131558513;
			
			public const int design_tab_text_size = 2131558542;
			
			public const int design_tab_text_size_2line = 2131558543;
			
			public const int disabled_alpha_material_dark = 2131558489;
			
			public const int disabled_alpha_material_light = 2131558490;
			
			public const int fastscroll_default_thickness = 2131558400;
			
			public const int fastscroll_margin = 2131558401;
			
			public const int fastscroll_minimum_range = 2131558402;
			
			public const int highlight_alpha_material_colored = 2131558491;
			
			public const int highlight_alpha_material_dark = 2131558492;
			
			public const int highlight_alpha_material_light = 2131558493;
			
			public const int hint_alpha_material_dark = 2131558494;
			
			public const int hint_alpha_material_light = 2131558495;
			
			public const int hint_pressed_alpha_material_dark = 2131558496;
			
			public const int hint_pressed_alpha_material_light = 2131558497;
			
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131558403;
			
			public const int item_touch_helper_swipe_escape_max_velocity = 2131558404;
			
			public const int item_touch_helper_swipe_escape_velocity = 2131558405;
			
			public const int mr_controller_volume_group_list_item_height = 2131558406;
			
			public const int mr_controller_volume_group_list_item_icon_size = 2131558407;
			
			public const int mr_controller_volume_group_list_max_height = 2131558408;
			
			public const int mr_controller_volume_group_list_padding_top = 2131558411;
			
			public const int mr_dialog_fixed_width_major = 2131558409;
			
			public const int mr_dialog_fixed_width_minor = 2131558410;
			
			public const int notification_action_icon_size = 2131558553;
			
			public const int notification_action_text_size = 2131558554;
			
			public const int notification_big_circle_margin = 2131558555;
			
			public const int notification_content_margin_start = 2131558545;
			
			public const int notification_large_icon_height = 2131558556;
			
			public const int notification_large_icon_width = 2131558557;
			
			public const int notification_main_column_padding_top = 2131558546;
			
			public const int notification_media_narrow_margin = 2131558547;
			
			public const int notification_right_icon_size = 2131558558;
			
			public const int notification_right_side_padding_top = 2131558544;
			
			public const int notification_small_icon_background_padding = 2131558559;
			
			public const int notification_small_icon_size_as_large = 2131558560;
			
			public const int notification_subtext_size = 2131558561;
			
			public const int notification_top_pad = 2131558562;
			
			public const int notification_top_pad_large_text = 2131558563;
			
			public const int tooltip_corner_radius = 2131558498;
			
			public const int tooltip_horizontal_padding = 2131558499;
			
			public const int tooltip_margin = 2131558500;
			
			public const int tooltip_precise_anchor_extra_offset = 2131558501;
			
			public const int tooltip_precise_anchor_threshold = 2131558502;
			
			public const int tooltip_vertical_padding = 2131558503;
			
			public const int tooltip_y_offset_non_touch = 2131558504;
			
			public const int tooltip_y_offset_touch = 2131558505;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
	}
}
#pragma warning restore 1591
