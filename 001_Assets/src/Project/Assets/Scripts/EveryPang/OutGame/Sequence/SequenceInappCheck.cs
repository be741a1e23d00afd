/*
 * A startup step that only runs the base setup and does not set a completion flag of its own.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class SequenceInappCheck : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.INAPPCHECK;
            }
        }

        public override string Message { get { return "유저정보 확인중"; } }

        public override void SetSequence()
        {
            base.SetSequence();
        }
    }
}
