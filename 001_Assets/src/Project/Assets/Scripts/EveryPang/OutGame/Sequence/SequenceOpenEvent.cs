/*
 * A startup step that sends two requests one after the other: a reservation request and an open
 * event request. Each one merges any mail it returns into the user's mail info, and only the open
 * event reply finishes the step.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class SequenceOpenEvent : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.OPENEVENT;
            }
        }

        public override string Message { get { return "오픈이벤트"; } }

        public override void SetSequence()
        {
            base.SetSequence();

            {
			// The None preset has no error handler, and this request never touches IsEnd, so the
			// step does not wait for its reply.
			DelegateSet<cs_obnenix_reservation_c> delegset = DelegateSet<cs_obnenix_reservation_c>.None;
                delegset.AddCompleteDataDel((data) =>
                {
                    if (data.mail_box_info != null && data.mail_box_info.Length > 0)
                        UserInfoManager.Instance.MailInfo.AddOrUpdateMailInfo(data.mail_box_info);

                });
			WWWRequest.Requestkakao_reservation (delegset, null);
            }
            

            {
				// With the None preset, errors are not passed to the default parser, so a failed
				// open event request leaves IsEnd false.
				DelegateSet<cs_open_event_c> delegset = DelegateSet<cs_open_event_c>.None;
                delegset.AddCompleteDataDel((data) =>
                        {
                            if (data.mail_box_info != null && data.mail_box_info.Length > 0)
                                UserInfoManager.Instance.MailInfo.AddOrUpdateMailInfo(data.mail_box_info);

                            // A reply with no mail still finishes the step, because IsEnd is set
                            // outside the mail check.
                            IsEnd = true;
                        });

				WWWRequest.Requestopen_event (delegset, null);
            }
        }
    }
}
