/*
 * Polls every 0.1 seconds and shows btnRoot_ only while the user's season special-price notice
 * exists and can be bought; clicking opens the notice popup through OutGameUIManager.
 */
using UnityEngine;
using System.Collections;

namespace EveryPang.OutGame
{
	public class uSpecialPriceNoticeBtn : MonoBehaviour
	{
		[SerializeField]
		private GameObject btnRoot_;
	
		// Use this for initialization
		public void Start()
		{
			StartCoroutine(DoUpdate(0.1f));
		}

		private IEnumerator DoUpdate(float _duration)
		{
			while(true)
			{
				// Until the user manager exists, checks again on the next frame instead of waiting
				// the full interval.
				if(UserInfoManager.Instance == null)
				{
					yield return null;
					continue;
				}

				var specialPriceNotice = UserInfoManager.Instance.UserInfo.noticeInfo_.SeasonSpecialPriceNoticeInfo_;
				var possibleToBUy = UserInfoManager.Instance.UserInfo.noticeInfo_.IsPossibleToBuySpecialPrice(specialPriceNotice);

				if(specialPriceNotice != null && possibleToBUy == true)
				{
					btnRoot_.gameObject.SetActive(true);
				}
				else
				{
					btnRoot_.gameObject.SetActive(false);
				}

				yield return new WaitForSeconds(_duration);
			}
		}
		
		public void OnClickBtn()
		{
			OutGameUIManager.Instance.OpenServerSeasonSpecialPriceNoticePopup();
		}
	}
}
