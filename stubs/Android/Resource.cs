// Stand-in for the Android.Resource ids built into the platform (android.R), which the device's own layouts use.
namespace Android
{
    public partial class Resource
    {
        public class Id
        {
            public const int Text1 = 0x01020014;
        }

        public class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
        }
    }
}
