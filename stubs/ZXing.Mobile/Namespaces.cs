// Stand-in for the ZXing.Net.Mobile Android namespaces that the screens import while they use nothing from them, and the capture screen that TransactionType names in an alias.
namespace Com.Google.Zxing.Client.Result { internal static class NamespaceInfo { } }
namespace Com.Google.Zxing.Client.Android { public class CaptureActivity { } }
namespace ZXing.Net.Mobile.Android { internal static class NamespaceInfo { } }
