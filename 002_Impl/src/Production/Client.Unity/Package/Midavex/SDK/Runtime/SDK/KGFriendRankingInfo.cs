using System.Collections.Generic;
using Midavex.Base;

namespace Midavex.SDK
{
    public sealed class KGFriendRankingInfo : KGRankingInfo
    {
        private static readonly string keyPlayer = "player";
        
        public KGPlayer player { get; private set; }
    
        internal KGFriendRankingInfo(Dictionary<string, object> dic) : base(dic)
        {
            var playerDict = this.GetValueOrDefault<string, Dictionary<string, object>>(keyPlayer, null);
            if (playerDict != null)
                player = new KGPlayer(playerDict);
        }
    
        public override string ToString()
        {
            return
                $"<KGRankingInfo(isLocalPlayer:{isLocalPlayer.ToString()}, playerId:{playerId}, rank:{rank}, score:{score}, rankingProperties:{KGJson.ObjectToJson(rankingProperties)}, player:{player?.ToString()})>";
        }
    }
}
