// Stands in for outside namespaces the code only imports (a using and no symbol): GooglePlayGames (Google Play
// Games plug-in), BackEnd (BACKND SDK), SecureDataTypeExtension (beside SecureTypeForUnity).
// A namespace exists for the importing assembly only if it holds a type, hence the markers.
namespace GooglePlayGames { internal static class NamespaceMarker { } }
namespace BackEnd { internal static class NamespaceMarker { } }
namespace SecureDataTypeExtension { internal static class NamespaceMarker { } }
