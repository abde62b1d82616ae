namespace PelteRix.Droid
{
    public partial class Resource
    {
        public Resource()
        {
        }

        public class Animation
        {
            public const int abc_fade_in = 2130771968;
            public const int abc_fade_out = 2130771969;
            public const int abc_grow_fade_in_from_bottom = 2130771970;
            public const int abc_popup_enter = 2130771971;
            public const int abc_popup_exit = 2130771972;
            public const int abc_shrink_fade_out_from_bottom = 2130771973;
            public const int abc_slide_in_bottom = 2130771974;
            public const int abc_slide_in_top = 2130771975;
            public const int abc_slide_out_bottom = 2130771976;
            public const int abc_slide_out_top = 2130771977;
            public const int abc_tooltip_enter = 2130771978;
            public const int abc_tooltip_exit = 2130771979;
            public const int btn_checkbox_to_checked_box_inner_merged_animation = 2130771980;
            public const int btn_checkbox_to_checked_box_outer_merged_animation = 2130771981;
            public const int btn_checkbox_to_checked_icon_null_animation = 2130771982;
            public const int btn_checkbox_to_unchecked_box_inner_merged_animation = 2130771983;
            public const int btn_checkbox_to_unchecked_check_path_merged_animation = 2130771984;
            public const int btn_checkbox_to_unchecked_icon_null_animation = 2130771985;
            public const int btn_radio_to_off_mtrl_dot_group_animation = 2130771986;
            public const int btn_radio_to_off_mtrl_ring_outer_animation = 2130771987;
            public const int btn_radio_to_off_mtrl_ring_outer_path_animation = 2130771988;
            public const int btn_radio_to_on_mtrl_dot_group_animation = 2130771989;
            public const int btn_radio_to_on_mtrl_ring_outer_animation = 2130771990;
            public const int btn_radio_to_on_mtrl_ring_outer_path_animation = 2130771991;
            public const int design_bottom_sheet_slide_in = 2130771992;
            public const int design_bottom_sheet_slide_out = 2130771993;
            public const int design_snackbar_in = 2130771994;
            public const int design_snackbar_out = 2130771995;
            public const int EnterFromLeft = 2130771996;
            public const int EnterFromRight = 2130771997;
            public const int ExitToLeft = 2130771998;
            public const int ExitToRight = 2130771999;
            public const int fragment_fast_out_extra_slow_in = 2130772000;
            public const int mtrl_bottom_sheet_slide_in = 2130772001;
            public const int mtrl_bottom_sheet_slide_out = 2130772002;
            public const int mtrl_card_lowers_interpolator = 2130772003;
            public const int nav_default_enter_anim = 2130772004;
            public const int nav_default_exit_anim = 2130772005;
            public const int nav_default_pop_enter_anim = 2130772006;
            public const int nav_default_pop_exit_anim = 2130772007;

            static Animation()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Animation()
            {
            }
        }

        public class Animator
        {
            public const int design_appbar_state_list_animator = 2130837504;
            public const int design_fab_hide_motion_spec = 2130837505;
            public const int design_fab_show_motion_spec = 2130837506;
            public const int fragment_close_enter = 2130837507;
            public const int fragment_close_exit = 2130837508;
            public const int fragment_fade_enter = 2130837509;
            public const int fragment_fade_exit = 2130837510;
            public const int fragment_open_enter = 2130837511;
            public const int fragment_open_exit = 2130837512;
            public const int linear_indeterminate_line1_head_interpolator = 2130837513;
            public const int linear_indeterminate_line1_tail_interpolator = 2130837514;
            public const int linear_indeterminate_line2_head_interpolator = 2130837515;
            public const int linear_indeterminate_line2_tail_interpolator = 2130837516;
            public const int mtrl_btn_state_list_anim = 2130837517;
            public const int mtrl_btn_unelevated_state_list_anim = 2130837518;
            public const int mtrl_card_state_list_anim = 2130837519;
            public const int mtrl_chip_state_list_anim = 2130837520;
            public const int mtrl_extended_fab_change_size_collapse_motion_spec = 2130837521;
            public const int mtrl_extended_fab_change_size_expand_motion_spec = 2130837522;
            public const int mtrl_extended_fab_hide_motion_spec = 2130837523;
            public const int mtrl_extended_fab_show_motion_spec = 2130837524;
            public const int mtrl_extended_fab_state_list_animator = 2130837525;
            public const int mtrl_fab_hide_motion_spec = 2130837526;
            public const int mtrl_fab_show_motion_spec = 2130837527;
            public const int mtrl_fab_transformation_sheet_collapse_spec = 2130837528;
            public const int mtrl_fab_transformation_sheet_expand_spec = 2130837529;
            public const int nav_default_enter_anim = 2130837530;
            public const int nav_default_exit_anim = 2130837531;
            public const int nav_default_pop_enter_anim = 2130837532;
            public const int nav_default_pop_exit_anim = 2130837533;

            static Animator()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Animator()
            {
            }
        }
    }
}
