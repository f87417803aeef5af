// App namespaces that files import, though the app uses none of their types
namespace VALVALIX.MobilePayment.Core.Authorize { internal static class NamespaceInfo { } }
namespace VALVALIX.MobilePayment.Android.Utilities { internal static class NamespaceInfo { } }
