/*
 * A startup sequence step that requests character package info, records each returned package id
 * in the user's once-only in-app info, and then marks the step finished.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class SequenceCharPackageInfo : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.CHARACTERPACKAGE;
            }
        }

        public override string Message { get { return "케릭터패키지정보"; } }

        public override void SetSequence()
        {
            base.SetSequence();

			// This preset sends errors to the default parser. IsEnd is set only in the success
			// handler, so a failed request leaves the step unfinished.
			DelegateSet<cs_package_character_info_c> delegset = DelegateSet<cs_package_character_info_c>.DefaultErrorParsing;
            delegset.AddCompleteDataDel((data) =>
                    {
                        for (int i = 0; i < data.package_id_list.Length; ++i)
                            UserInfoManager.Instance.OnceInappInfo.AddInappItem(data.package_id_list[i], true);

                        IsEnd = true;
                    });

			WWWRequest.Requestpackage_character_info (delegset, null);
        }
    }
}
