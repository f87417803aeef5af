// Stand-in for Android.OS.Build: the stand-in device's make, model and Android release.
namespace Android.OS
{
    public static class Build
    {
        public static readonly string Manufacturer = "BririDex";
        public static readonly string Model = "Stand-in Phone";

        public static class VERSION
        {
            public static readonly string Release = "9";
        }
    }
}
