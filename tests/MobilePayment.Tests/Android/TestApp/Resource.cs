// The test app's Resource class, numbered as aapt numbers them (test data for the device stand-in).
namespace MobilePayment.Tests.Droid.App
{
    public partial class Resource
    {
        /// <summary>
        /// Each constant follows the aapt layout 0xPPTTEEEE: package 0x7f, then a type byte per
        /// class (drawable 02, layout 03, xml 05, string 06, id 08, menu 0c), then the entry.
        /// </summary>
        public class Drawable { public const int logo = 0x7f020000; }

        /// <summary>
        /// main is set by both FormActivity and MainActivity, and form_fragment is inflated by
        /// LoginFragment.
        /// </summary>
        public class Layout { public const int form_fragment = 0x7f030000; public const int main = 0x7f030001; }

        public class Xml { public const int preferences = 0x7f050000; }

        public class String { public const int app_name = 0x7f060000; public const int pref_host_url = 0x7f060001; public const int settings_title = 0x7f060002; }

        /// <summary>
        /// Ids are numbered in alphabetical order of name, so email, the fourth, is 0x7f080003.
        /// </summary>
        public class Id
        {
            public const int action_refresh = 0x7f080000; public const int action_settings = 0x7f080001; public const int banner = 0x7f080002;
            public const int email = 0x7f080003; public const int form_group = 0x7f080004; public const int fragment_container = 0x7f080005;
            public const int fuel_spinner = 0x7f080006; public const int grade_spinner = 0x7f080007; public const int status_text = 0x7f080008;
            public const int store_code = 0x7f080009; public const int store_list = 0x7f08000a;
        }

        /// <summary>
        /// form_menu feeds LoginFragment's action bar, and main_menu feeds both activities.
        /// </summary>
        public class Menu { public const int form_menu = 0x7f0c0000; public const int main_menu = 0x7f0c0001; }
    }
}
