// Stands in for outside namespaces the code only imports (a using and no symbol): GooglePlayGames (Google Play
// Games plug-in), BackEnd (BACKND SDK), UnityEngine.UI and UnityEngine.Networking (Unity modules),
// SecureDataTypeExtension (beside SecureTypeForUnity).
namespace GooglePlayGames { }
namespace BackEnd { }
namespace UnityEngine.UI { }
namespace UnityEngine.Networking { }
namespace SecureDataTypeExtension { }
