/*
 * Fills one ranking row with its rank, name, score and picture. SetInfo picks the name and picture
 * source from the login state, the local player's own id or the game friend table, and either sets
 * a picture at once or starts a download. Update then polls the picture cache until it reports
 * done. InitRanking switches between the first place icon, a numbered icon for second and third,
 * and a plain rank number.
 */
using UnityEngine;
using MyData.Data;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame
{
    public class uRankingElement : MonoBehaviour 
    {
        #region Variables
            [SerializeField] private GameObject rankingIconRoot_;

            [SerializeField] private UISprite firstRankingIcon_;
            [SerializeField] private UISprite fromSecondRankingIcon_;
            [SerializeField] private UILabel rankingNum_;
            
            [SerializeField] private UITexture picture_;
            [SerializeField] private UILabel name_; 
            [SerializeField] private UILabel score_;

            /// <summary>
            /// Id whose picture Update polls for; it stays empty when no download is needed.
            /// </summary>
            string idpid;
            /// <summary>
            /// True once the row's picture is final; Update polls the cache only while it is false.
            /// </summary>
            private bool isWWWImageEnd = true;
        #endregion

        #region Logic
            /// <summary>
            /// Fills the row for one entry. isNotLogin takes precedence over every other source and
            /// gives the localized "rank_me" name and a fake picture.
            /// </summary>
            public void SetInfo(friend_ranking_info _rankingInfo, int _ranking, bool isNotLogin = false)
            {
                int ranking = _ranking;
                int score = _rankingInfo.score;
                string name = string.Empty;
                idpid = string.Empty;
                isWWWImageEnd = false;
                string picUrl = string.Empty;
                Texture texture = null;
                
                if(isNotLogin)
                {
                    name = StringLocalUtil.GetStrTable("rank_me");
                    texture = UserInfoManager.Instance.GetFakePicture();
                    isWWWImageEnd = true;
                }
                else if(_rankingInfo.f_fb_id == PlatformManager.Instance.PlayerID)
                {
                    // The entry is the local player's when its f_fb_id matches the platform player
                    // id; the name, picture id and url then come from the platform.
                    name = PlatformManager.Instance.NickName;
                    idpid = PlatformManager.Instance.IdpUserID;
                    picUrl = PlatformManager.Instance.ImageUrl;
                }
                else if(UserInfoManager.Instance.GameFriend.friendsTable.ContainsKey(_rankingInfo.f_uidx))
                {
                    // Friends are matched by f_uidx; a friend without a picture url gets the
                    // default picture and needs no download.
                    var friend = UserInfoManager.Instance.GameFriend.SearchFriend(_rankingInfo.f_uidx);
                    name = friend.fb_name;
                    idpid = friend.f_idpid;
                    picUrl = friend.fb_pic_url;
                 
                    if(string.IsNullOrEmpty(picUrl))
                    {
                        isWWWImageEnd = true;
                        texture = ResourceManager.Instance.LoadDefaultPicture();
                    }
                }
                else
                {
                    // An entry that is neither the player nor a known friend is reported to the
                    // server and logged; the row then shows an empty name and, with no idpid, no
                    // texture.
                    WWWRequest.Requestcheck_d("Not Find Friend Info : " + _rankingInfo.f_fb_id);
                    Debug.Log("Not Find Friend Info : " + _rankingInfo.f_fb_id);
                }

                // Only sources still waiting for a picture get here. An empty idpid ends the wait
                // with no texture, a cached id takes the cache's result, and otherwise the default
                // picture shows while a download starts.
                if (!isWWWImageEnd)
                {
                    if(string.IsNullOrEmpty(idpid))
                    {
                        isWWWImageEnd = true;
                    }
                    else if (ResourceManager.Instance.IsWWWPicture(idpid))
                    {
                        // A false return keeps Update polling for this idpid.
                        isWWWImageEnd = ResourceManager.Instance.GetWWWPicture(idpid, out texture);
                    }
                    else
                    {
                        texture = ResourceManager.Instance.LoadDefaultPicture();
                        isWWWImageEnd = false;
                        ResourceManager.Instance.WWWPicture(idpid, picUrl);
                    }
                }

                // Assigned even when null, which clears a picture left by an earlier SetInfo call.
                picture_.mainTexture = texture;
                InitRanking(ranking);
                name_.text = name;
                // N0 shows the score with no decimals and the culture's group separators.
                score_.text = score.ToString("N0");



                Debug.Log(name);
                Debug.Log(picUrl);
            }

            void Update()
            {
                // Polls every frame until the cache reports done; a null texture keeps the current
                // picture.
                if (!isWWWImageEnd)
                {
                    Texture texturePic;
                    isWWWImageEnd = ResourceManager.Instance.GetWWWPicture(idpid, out texturePic);
                    if (texturePic!=null)
                        picture_.mainTexture = texturePic;
                }
            }

            /// <summary>
            /// Rank 1 shows the first place icon, any other value up to 3 shows the second icon
            /// with a numbered sprite, and higher ranks show only the number label.
            /// </summary>
            private void InitRanking(int _ranking)
            {
                if(_ranking == 1)
                {
                    rankingIconRoot_.gameObject.SetActive(true);
                    rankingNum_.gameObject.SetActive(false);
                    firstRankingIcon_.gameObject.SetActive(true);
                    fromSecondRankingIcon_.gameObject.SetActive(false);
                }
                else if(_ranking <= 3)
                {
                    rankingIconRoot_.gameObject.SetActive(true);
                    rankingNum_.gameObject.SetActive(false);
                    firstRankingIcon_.gameObject.SetActive(false);
                    fromSecondRankingIcon_.gameObject.SetActive(true);
                    // Ranks 2 and 3 pick the sprites icon_no2 and icon_no3.
                    fromSecondRankingIcon_.spriteName = "icon_no" + _ranking.ToString();
                }
                else
                {
                    rankingIconRoot_.gameObject.SetActive(false);
                    rankingNum_.gameObject.SetActive(true);
                    rankingNum_.text = _ranking.ToString();
                }
            }
        #endregion
    }
}
