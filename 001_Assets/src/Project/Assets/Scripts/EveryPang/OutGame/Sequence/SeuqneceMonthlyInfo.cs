/*
 * A startup step that hands the loading of monthly info to NetworkManager and finishes when that
 * call's completion callback runs.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class SeuqneceMonthlyInfo : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.MONTHLYINFO;
            }
        }

        public override string Message { get { return "월정액 정보 로드중"; } }

        public override void SetSequence()
        {
            base.SetSequence();

            NetworkManager.Instance.MonthlyInfo(() =>
            {
                IsEnd = true;
            });
            
        }
    }
}
