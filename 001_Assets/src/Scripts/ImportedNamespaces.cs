// Namespaces the code imports with a using but never takes a symbol from, and that no file declares.
// An empty declaration lets those usings compile.
namespace CommandDefine { }
namespace EveryPang.Common { }
namespace EveryPang.Effect { }
namespace EveryPang.Game.Effect { }
namespace EveryPang.InGame { }
namespace EveryPang.ObnenixPlatform.UI { }
namespace EveryPang.OutGame.Constant { }
namespace EveryPang.OutGame.UI { }
namespace EveryPang.StringTable { }
namespace EveryPangPacket.Packet.Define { }
namespace GameData { }
namespace JalberixUtil { }
namespace MidaVex.Base.Define { }
namespace MyData.EP { }
namespace NBase { }
namespace Purchasing { }
namespace Solvovex { }
namespace co.selletec.traditional.lib { }
namespace com.ixtador.SKT { }
