/*
 * Polls every 0.1 seconds, starting at once, and shows the combined count of gift and friend
 * mails. The badge root is hidden when that count is zero.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uMailCount : MonoBehaviour {

        [SerializeField]
        private UILabel countLabel_;

        [SerializeField]
        private GameObject countRoot_;

        // Use this for initialization
        public void Start () {
            // InvokeRepeating calls the method by name, so renaming UpdateCount without changing
            // this string stops the polling.
            InvokeRepeating("UpdateCount", 0, 0.1f);
        }
	
        void UpdateCount()
        {
            int mailCount = UserInfoManager.Instance.MailInfo.giftMailList.Count + 
                UserInfoManager.Instance.MailInfo.friendMailList.Count;

            countRoot_.SetActive(mailCount > 0);

            countLabel_.text = mailCount.ToString();
        }
    }
}
