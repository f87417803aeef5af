// Stand-in for the Android.Database namespace, which the framework imports while it uses nothing from it.
namespace Android.Database { internal static class NamespaceInfo { } }
