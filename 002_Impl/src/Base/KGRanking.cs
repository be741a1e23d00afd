/*
 * Wraps one ranking entry's dictionary in typed read-only properties, each falling back to a
 * default when its key is absent, and compares the entry's playerId with the logged-in player.
 */
using Midavex.Base;
using System.Collections.Generic;
using System;

namespace Midavex.SDK
{
	public class KGRankingInfo : KGObject<string, object>
	{
		static readonly string keyPlayerId = "playerId";
		static readonly string keyRank = "rank";
		static readonly string keyScore = "score";
		static readonly string keyRankingProperties = "property";

		public bool isLocalPlayer
		{
			get
			{
				// With no current player this returns false, so no entry can count as the local
				// one.
				if (KGLocalPlayer.currentPlayer != null)
				{
					return playerId == KGLocalPlayer.currentPlayer.playerId;
				}
				return false;
			}
		}

		public string playerId
		{
			get { return this.GetValueOrDefault(keyPlayerId, default(string)); }
		}

		public Dictionary<string, object> rankingProperties
		{
			// A missing key gives a new empty dictionary on each read.
			get { return this.GetValueOrDefault(keyRankingProperties, new Dictionary<string, object>()); }
		}

		public int rank
		{
			// -1 stands for a missing rank, and score below uses -1 for a missing value in the
			// same way.
			get { return this.GetValueOrDefault(keyRank, -1); }
		}

		public long score
		{
			get { return this.GetValueOrDefault(keyScore, (long)-1); }
		}

		internal KGRankingInfo(Dictionary<string, object> dic) : base(dic)
		{
		}

		public override string ToString()
		{
			return String.Format("<KGRankingInfo(isLocalPlayer:{0}, playerId:{1}, rank:{2}, score:{3}, rankingProperties:{4})>",
				isLocalPlayer.ToString(), playerId, rank, score, KGJson.ObjectToJson(rankingProperties));
		}
	}
}
