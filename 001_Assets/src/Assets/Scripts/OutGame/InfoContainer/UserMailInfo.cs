/*
 * Keeps the player's mailbox as two lists, friend mail and gift mail, each paired with a list of
 * mail sequence numbers so that index i of a key list holds the seq of the mail at index i of its
 * mail list. InitMailInfo rebuilds everything from a server array. AddOrUpdateMailInfo merges
 * single entries and keeps both lists in descending seq order. RemoveMailInfo and OnMailTimeEnd
 * remove an entry from a mail list and its key list together. CheckTimeEnd is meant to be polled:
 * it finds mail whose end time has passed and sends it through OnMailTimeEnd, which notifies the
 * registered listener.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace EveryPang.OutGame
{
    public class UserMailInfo
    {
        /// <summary>
        /// Newest first: ordered by recievedInfo_.seq descending, and lined up index for index with
        /// giftMailKeyList.
        /// </summary>
        public List<MailInfo> giftMailList { get; protected set; }
        /// <summary>
        /// Index lookup for giftMailList. Any change to one list must be made in the other at the
        /// same position, or later IndexOf lookups will hit the wrong mail.
        /// </summary>
        private List<int> giftMailKeyList { get; set; }

        public List<MailInfo> friendMailList { get; protected set; }
        private List<int> friendMailKeyList { get; set; }

        private Action<MailInfo> onMailTimeEnd_ = null;

        public UserMailInfo()
        {
            if (giftMailList == null)
                giftMailList = new List<MailInfo>();
            if (giftMailKeyList == null)
                giftMailKeyList = new List<int>();

            if (friendMailList == null)
                friendMailList = new List<MailInfo>();
            if (friendMailKeyList == null)
                friendMailKeyList = new List<int>();
        }

        /// <summary>
        /// Replaces the whole mailbox. Tab 1 goes to the friend list and every other tab value goes
        /// to the gift list. Each list is then sorted by seq descending, and its key list is filled
        /// in that same order. A null or empty array leaves both mailboxes empty.
        /// </summary>
        public void InitMailInfo(mail_box_info[] _mailInfoList)
        {
            // 갱신을 시도하므로 정리 코드 추가
            giftMailList.Clear();
            giftMailKeyList.Clear();
            friendMailList.Clear();
            friendMailKeyList.Clear();

            if (_mailInfoList == null || _mailInfoList.Length <= 0)
                return;

            for (int i = 0; i < _mailInfoList.Length; ++i)
            {
                var mailInfo = _mailInfoList[i];

                var add_info = new MailInfo(mailInfo);

                if (mailInfo.tab == 1) // 친구
                {
                    friendMailList.Add(add_info);
                }
                else // 0 은 선물
                {
                    giftMailList.Add(add_info);
                }
            }

            // Compares rhs against lhs, so the larger seq comes first: seqs 3, 8, 5 end up as 8,
            // 5, 3.
            giftMailList.Sort((MailInfo lhs, MailInfo rhs) =>
            {
                return rhs.recievedInfo_.seq.CompareTo(lhs.recievedInfo_.seq);
            });
            friendMailList.Sort((MailInfo lhs, MailInfo rhs) =>
            {
                return rhs.recievedInfo_.seq.CompareTo(lhs.recievedInfo_.seq);
            });

            // The key lists are built only after sorting, so their positions match the sorted mail
            // lists.
            for (int i = 0; i < giftMailList.Count; ++i)
            {
                giftMailKeyList.Add(giftMailList[i].recievedInfo_.seq);
            }

            for (int i = 0; i < friendMailList.Count; ++i)
            {
                friendMailKeyList.Add(friendMailList[i].recievedInfo_.seq);
            }
        }

        public void AddOrUpdateMailInfo(mail_box_info[] _mailInfoList)
        {
            if (_mailInfoList == null)
                return;

            for (int i = 0; i < _mailInfoList.Length; ++i)
            {
                AddOrUpdateMailInfo(_mailInfoList[i]);
            }
        }

        /// <summary>
        /// For a known seq, the stored server data is replaced in place and the mail keeps its
        /// position. For a new seq, the seq is added and the key list is re-sorted descending; the
        /// index where the seq lands is where the new MailInfo is inserted, which keeps both lists
        /// aligned. Example: keys 9, 5, 2 plus seq 7 sort to 9, 7, 5, 2, so the mail is inserted at
        /// index 1.
        /// </summary>
        public void AddOrUpdateMailInfo(mail_box_info _mailInfo)
        {
            if (_mailInfo == null)
                return;

            int seq = _mailInfo.seq;
            if (_mailInfo.tab == 1)
            {
                if (friendMailKeyList.Contains(seq))
                {
                    friendMailList[friendMailKeyList.IndexOf(seq)].recievedInfo_ = _mailInfo;
                }
                else
                {
                    friendMailKeyList.Add(seq);
                    friendMailKeyList.Sort((int lhs, int rhs) =>
                    {
                        return rhs.CompareTo(lhs);
                    });

                    int addIdx = friendMailKeyList.IndexOf(seq);
                    friendMailList.Insert(addIdx, new MailInfo(_mailInfo));
                }
            }
            else
            {
                if (giftMailKeyList.Contains(seq))
                {
                    giftMailList[giftMailKeyList.IndexOf(seq)].recievedInfo_ = _mailInfo;
                }
                else
                {
                    giftMailKeyList.Add(seq);
                    giftMailKeyList.Sort((int lhs, int rhs) =>
                    {
                        return rhs.CompareTo(lhs);
                    });

                    int addIdx = giftMailKeyList.IndexOf(seq);
                    giftMailList.Insert(addIdx, new MailInfo(_mailInfo));
                }
            }
        }

        /// <summary>
        /// Removes the mail from whichever tab holds this seq. The index is read from the key list
        /// before the key is removed. An unknown seq does nothing.
        /// </summary>
        public void RemoveMailInfo(int _mailSequence)
        {
            if (giftMailKeyList.Contains(_mailSequence))
            {
                giftMailList.RemoveAt(giftMailKeyList.IndexOf(_mailSequence));
                giftMailKeyList.Remove(_mailSequence);
            }

            if (friendMailKeyList.Contains(_mailSequence))
            {
                friendMailList.RemoveAt(friendMailKeyList.IndexOf(_mailSequence));
                friendMailKeyList.Remove(_mailSequence);
            }
        }

        /// <summary>
        /// Removing and then adding means that registering the same delegate twice still leaves a
        /// single subscription.
        /// </summary>
        public void RegisterListener_MailTimeEnd(Action<MailInfo> _listener)
        {
            onMailTimeEnd_ -= _listener;
            onMailTimeEnd_ += _listener;
        }

        public void RemoveListener_MailTimeEnd(Action<MailInfo> _listener)
        {
            onMailTimeEnd_ -= _listener;
        }

        /// <summary>
        /// Mail with end_date 0 has no expiry and is skipped. Other mail counts as expired once the
        /// time left until endTime_ is zero or less, and is passed by seq to OnMailTimeEnd.
        /// </summary>
        public void CheckTimeEnd()
        {
            for (int i = 0; i < giftMailList.Count; ++i)
            {
                if (giftMailList[i].recievedInfo_.end_date == 0)
                    continue;
                if (Util.GetRemainTimeSpan(giftMailList[i].endTime_).TotalMilliseconds <= 0)
                {
                    OnMailTimeEnd(giftMailList[i].recievedInfo_.seq);
                }
            }

            for (int i = 0; i < friendMailList.Count; ++i)
            {
                if (friendMailList[i].recievedInfo_.end_date == 0)
                    continue;
                if (Util.GetRemainTimeSpan(friendMailList[i].endTime_).TotalMilliseconds <= 0)
                {
                    OnMailTimeEnd(friendMailList[i].recievedInfo_.seq);
                }
            }
        }

        /// <summary>
        /// Finds the id in either tab, removes it from both the mail list and the key list, and
        /// passes the removed MailInfo to the listener. The listener is still invoked with null
        /// when the id is in neither tab.
        /// </summary>
        public void OnMailTimeEnd(int _mailID)
        {
            MailInfo mailInfo = null;
            if (giftMailKeyList.Contains(_mailID))
            {
                mailInfo = giftMailList[giftMailKeyList.IndexOf(_mailID)];
                giftMailList.RemoveAt(giftMailKeyList.IndexOf(_mailID));
                giftMailKeyList.Remove(_mailID);
            }

            if (friendMailKeyList.Contains(_mailID))
            {
                mailInfo = friendMailList[friendMailKeyList.IndexOf(_mailID)];
                friendMailList.RemoveAt(friendMailKeyList.IndexOf(_mailID));
                friendMailKeyList.Remove(_mailID);
            }

            if (onMailTimeEnd_ != null)
                onMailTimeEnd_(mailInfo);
        }
    }

    public class MailInfo
    {
        /// <summary>
        /// idpid starts empty because UpdateInfo only assigns it for Obnenix logins with a positive
        /// friend index.
        /// </summary>
        public MailInfo(mail_box_info _info)
        {
            idpid = string.Empty;
            UpdateInfo(_info);
        }

        public mail_box_info recievedInfo_;

        public int fuidx { get { return recievedInfo_.f_uidx; } }
        public string idpid { get; protected set; }
        public float endTime_;

        /// <summary>
        /// end_date is taken as seconds remaining from now: mail received at realtimeSinceStartup
        /// 100 with end_date 3600 gets an endTime_ of 3700. For Obnenix logins where the mail
        /// carries a friend index, the sender is looked up among game friends to copy its idpid.
        /// </summary>
        public void UpdateInfo(mail_box_info _info)
        {
            recievedInfo_ = _info;
            int firstendTime = _info.end_date;
            endTime_ = Time.realtimeSinceStartup + firstendTime;

            if (Singleton<EveryPang.ObnenixPlatform.PlatformManager>.Instance.LoginType == EveryPang.ObnenixPlatform.PlatformManager.eLoginType.Obnenix && fuidx > 0)
            {
                var findfriend = UserInfoManager.Instance.GameFriend.SearchFriend(fuidx);
                if (findfriend != null)
                {
                    idpid = findfriend.f_idpid;
                }
                else
                {
                    idpid = string.Empty;

                    // 친구가 아니지만 메일은 왔다. 이름만 표시한다
                    recievedInfo_.f_uidx = 0;
                    // With f_uidx cleared, fuidx reports 0 for this mail. The nick is replaced
                    // with the localized name for a fixed MIDX.
                    recievedInfo_.nick = StringLocalUtil.MIDXToName(201101);
                }
            }
        }

        public Texture pic_;
    }
}
