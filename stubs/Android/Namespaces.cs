// Stand-in for the Android namespaces that the code imports while it uses nothing from them.
namespace Android.Database { internal static class NamespaceInfo { } }
namespace Android.Animation { internal static class NamespaceInfo { } }
namespace Android.Text.Method { internal static class NamespaceInfo { } }
namespace Android.Support.V4.Content { internal static class NamespaceInfo { } }
namespace Android.Hardware { internal static class NamespaceInfo { } }
