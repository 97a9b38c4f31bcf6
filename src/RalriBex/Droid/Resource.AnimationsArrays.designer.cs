namespace RalriBex.Droid {
    
    
    public partial class Resource {
        
        public class Animation {
            
            public const int abc_fade_in = 2130968576;
            
            public const int abc_fade_out = 2130968577;
            
            public const int abc_grow_fade_in_from_bottom = 2130968578;
            
            public const int abc_popup_enter = 2130968579;
            
            public const int abc_popup_exit = 2130968580;
            
            public const int abc_shrink_fade_out_from_bottom = 2130968581;
            
            public const int abc_slide_in_bottom = 2130968582;
            
            public const int abc_slide_in_top = 2130968583;
            
            public const int abc_slide_out_bottom = 2130968584;
            
            public const int abc_slide_out_top = 2130968585;
            
            public const int abc_tooltip_enter = 2130968586;
            
            public const int abc_tooltip_exit = 2130968587;
            
            public const int design_bottom_sheet_slide_in = 2130968588;
            
            public const int design_bottom_sheet_slide_out = 2130968589;
            
            public const int design_snackbar_in = 2130968590;
            
            public const int design_snackbar_out = 2130968591;
            
            public const int EnterFromLeft = 2130968592;
            
            public const int EnterFromRight = 2130968593;
            
            public const int ExitToLeft = 2130968594;
            
            public const int ExitToRight = 2130968595;
            
            static Animation() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Animation() {
            }
        }
        
        public class Animator {
            
            public const int design_appbar_state_list_animator = 2131034112;
            
            public const int design_fab_hide_motion_spec = 2131034113;
            
            public const int design_fab_show_motion_spec = 2131034114;
            
            public const int mtrl_btn_state_list_anim = 2131034115;
            
            public const int mtrl_btn_unelevated_state_list_anim = 2131034116;
            
            public const int mtrl_chip_state_list_anim = 2131034117;
            
            public const int mtrl_fab_hide_motion_spec = 2131034118;
            
            public const int mtrl_fab_show_motion_spec = 2131034119;
            
            public const int mtrl_fab_transformation_sheet_collapse_spec = 2131034120;
            
            public const int mtrl_fab_transformation_sheet_expand_spec = 2131034121;
            
            static Animator() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Animator() {
            }
        }
        
        public class Array {
            
            public const int document_types = 2131820544;
            
            static Array() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Array() {
            }
        }
    }
}
