/*
 * A startup step that hands the push-item check to NetworkManager and marks itself finished when
 * that call runs its completion callback.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class SequenceCheckPush : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.CHECKPUSH;
            }
        }

        public override string Message { get { return "푸시상품 체크"; } }

        public override void SetSequence()
        {
            base.SetSequence();

            NetworkManager.Instance.CheckPushItem(() =>
            {
                IsEnd = true;
            });
        }
    }
}
