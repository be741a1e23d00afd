/*
 * Exposes read-only user keys, nickname, selected character indices and stage keys.
 */
namespace EveryPang.OutGame
{
	public interface IUserInfo
	{
		int ukey { get; }
		int uid { get; }
		string NickName { get; }
		int SelectCharIDX { get; }
		int SelectCharMIDX { get; }
		string StageStartKey { get; }
		int LastPlayStageId { get; }
	}
}
