/*
 * A startup step that finishes once AssetBundleManager reports that it is neither patching nor
 * loading. The test is re-run on every PerCheckState call.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class SequenceDataLoad : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.DATALOAD;
            }
        }

		public override string Message { get { return "데이타 로딩중"; } }

		public override void PerCheckState()
		{
			base.PerCheckState();

            IsEnd = !AssetBundleManager.IsPatching && !AssetBundleManager.IsLoading;
		}
    }
}
