/*
 * Fills a mission slot with a block icon and, when the count is positive, a label formatted with
 * group separators by ToString("N0"); a count of zero or less hides the label.
 */
using UnityEngine;
using EveryPang.Game;

public class uStageMissionDetailSlot : MonoBehaviour
{
	[SerializeField]
	private UISprite icon_;

	[SerializeField]
	private UILabel count_;

	public void SetMissionInfo(BlockInfo.Type _blockType, int _count)
	{
		icon_.spriteName = GetBlockSpriteName(_blockType);
		if(_count > 0)
		{
			count_.gameObject.SetActive(true);
			count_.text = _count.ToString("N0");
		}
		else
		{
			count_.gameObject.SetActive(false);
		}
	}

	private string GetBlockSpriteName(BlockInfo.Type _blockType)
	{
		string result = string.Empty;

		return result;
	}

}
