// Namespaces the game's files import (a using) but no file declares and no file takes a symbol from.
// A namespace exists for the importing files only if it holds a type, hence the markers.
namespace EveryPang.Common { internal static class NamespaceMarker { } }
namespace EveryPang.InGame { internal static class NamespaceMarker { } }
namespace EveryPang.StringTable { internal static class NamespaceMarker { } }
namespace EveryPang.OutGame.UI { internal static class NamespaceMarker { } }
namespace EveryPang.OutGame.Constant { internal static class NamespaceMarker { } }
namespace EveryPang.ObnenixPlatform.UI { internal static class NamespaceMarker { } }
namespace EveryPang.Game.Effect { internal static class NamespaceMarker { } }
namespace EveryPang.Effect { internal static class NamespaceMarker { } }
namespace MyData.EP { internal static class NamespaceMarker { } }
namespace MidaVex.Base.Define { internal static class NamespaceMarker { } }
namespace GameData { internal static class NamespaceMarker { } }
namespace CommandDefine { internal static class NamespaceMarker { } }
namespace Purchasing { internal static class NamespaceMarker { } }
namespace NBase { internal static class NamespaceMarker { } }
namespace Solvovex { internal static class NamespaceMarker { } }
namespace JalberixUtil { internal static class NamespaceMarker { } }
namespace co.selletec.traditional.lib { internal static class NamespaceMarker { } }
namespace com.ixtador.SKT { internal static class NamespaceMarker { } }
