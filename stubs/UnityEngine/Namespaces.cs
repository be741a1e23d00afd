// Headless Unity engine stand-in: UnityEngine namespaces the code only imports (no member is used).
// A namespace exists for the importing assembly only if it holds a type, hence the markers.
namespace UnityEngine.Assertions { internal static class NamespaceMarker { } }
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
