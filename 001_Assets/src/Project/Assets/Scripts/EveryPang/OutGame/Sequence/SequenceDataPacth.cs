/*
 * A startup step that the patch check selects when bundles are being patched. It finishes once
 * AssetBundleManager is neither patching nor loading, which is the same test the data-load step
 * uses.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class SequenceDataPacth : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.DATAPATCH;
            }
        }

		public override string Message { get { return "데이타 패치"; } }

		public override void SetSequence ()
		{
			base.SetSequence ();
		}

        protected override void ResetSequence()
        {
            base.ResetSequence();
        }

		public override void PerCheckState ()
		{
			base.PerCheckState ();

            IsEnd = !AssetBundleManager.IsPatching && !AssetBundleManager.IsLoading;
		}
    }
}
