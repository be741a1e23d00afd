/*
 * A startup step that initialises the tutorial manager, replaces all WWWManager callbacks with the
 * ones WWWResponse registers, and finishes at once.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class SequenceGameDataLoad : SequenceBase 
	{

		public override SequenceType type 
		{
			get 
			{
				return SequenceType.GAMEDATALOAD;
			}
		}

		public override string Message { get { return "게임 정보 로드중"; } }

		public override void SetSequence()
		{
			base.SetSequence();

		    OutGameTutorialManager.Instance.InitTutorialManager();

            // Clearing first means the chained failure and error callbacks are not registered
            // twice if this step runs again.
            WWWManager.Instance.ClearCallback();
            WWWResponse.RegistWWWCallback();

			IsEnd = true;
		}
	}
}
