// Framework namespaces that files import, though this app uses none of their types
namespace BririDex.Shared.Core.Messaging { internal static class NamespaceInfo { } }
namespace BririDex.Shared.Core.LanguageExtensions { internal static class NamespaceInfo { } }
namespace BririDex.Shared.Core.Contracts { internal static class NamespaceInfo { } }
namespace BririDex.Shared.Core.Network { internal static class NamespaceInfo { } }
