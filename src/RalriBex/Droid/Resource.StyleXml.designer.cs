#pragma warning disable 1591

namespace RalriBex.Droid
{
	public partial class Resource
	{
		public partial class Style
		{
			
			static Style ()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style ()
			{
			}
		}
		
		public class Xml
		{
			
			public const int cwac_camera_profile_htc_htc_mecha = 2131165184;
			
			public const int cwac_camera_profile_htc_m7 = 2131165185;
			
			public const int cwac_camera_profile_motorola_xt910_rtanz = 2131165186;
			
			public const int cwac_camera_profile_samsung_corsicadd = 2131165187;
			
			public const int cwac_camera_profile_samsung_d2att = 2131165188;
			
			public const int cwac_camera_profile_samsung_d2spr = 2131165189;
			
			public const int cwac_camera_profile_samsung_d2tmo = 2131165190;
			
			public const int cwac_camera_profile_samsung_d2uc = 2131165191;
			
			public const int cwac_camera_profile_samsung_d2vzw = 2131165192;
			
			public const int cwac_camera_profile_samsung_gd1wifiue = 2131165193;
			
			public const int cwac_camera_profile_samsung_ja3gxx = 2131165194;
			
			public const int cwac_camera_profile_samsung_jflteuc = 2131165195;
			
			public const int cwac_camera_profile_samsung_kyleproxx = 2131165196;
			
			public const int cwac_camera_profile_samsung_m0xx = 2131165197;
			
			public const int cwac_camera_profile_samsung_m3xx = 2131165198;
			
			public const int cwac_camera_profile_samsung_yakju = 2131165199;
			
			public const int file_paths = 2131165200;
			
			public const int xamarin_essentials_fileprovider_file_paths = 2131165201;
			
			static Xml ()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml ()
			{
			}
		}
	}
}
#pragma warning restore 1591
