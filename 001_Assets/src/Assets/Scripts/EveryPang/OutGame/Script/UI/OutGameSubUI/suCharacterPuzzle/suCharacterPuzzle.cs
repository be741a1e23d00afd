/*
 * Shows a character's puzzle pieces in one of two modes, chosen by the type of the open option.
 * CharacterPuzzleUIData shows the stored pieces for a table id, and clicking a piece can open more
 * detail. CharacterPuzzleFXData compares the piece string from before an update with the current
 * one to find the newly gained piece. It then plays characterGetFx over a hidden root, and
 * StartPuzzleFx finishes the sequence. Both modes call SetPuizzle after cachedCharMidx and
 * cachedPieceData are set, because it reads them. Each character of a piece string is one piece,
 * and '0' means not owned.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace EveryPang.OutGame
{
	public class suCharacterPuzzle : uOutGameSubUIBase 
	{
		public uStarControl starControl;
		public UILabel characterNameLB;
		public UILabel puzzleCountLB;
		public UISprite checkSP;
		public UILabel getLB;
		public uPuzzleSet puzzleSet;
		public fxPuzzleGet characterGetFx;
		public GameObject root;
		public ParticleSystem puzzleCompleteParticle;
		public GameObject fxPuzzleCharGet;
		public Animator fxLBAnimator;
		public UIPanel rootPanel;
		public GameObject specialTagGO;

		CharacterPuzzleUIData cachedUIData;   		//단순히 퍼즐 데이터 보여줄떄는 해당 데이터 사용       
		CharacterPuzzleFXData cachedFXData; 		//퍼즐 증가 이팩트 보여줄떄는 사용
		char_piece cachedPieceData;					//캐릭터 캐릭터 보여진 상태
		CharacterPuzzleInfo.FxCharPieceData cachedFxPieceData; 		//획득 이펙트 봐야할것
		int cachedMaxCount = 4;							//최대 수량
		int cachedCurCount;
		int cachedPuzzleIndex;
		int cachedCharMidx;
		
		public override eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.SU_CharacterPuzzle;
		}

        void Awake()
		{
            // Runs each time the label text is set. It centres the check sprite and label
            // together: widths of 30 and 90 give a total of 120, so the sprite sits at -60 and the
            // label at -30.
            getLB.GetComponent<uLabelFromStringTable>().stringSetEnd = delegate ()
            {
                float size = checkSP.localSize.x + getLB.localSize.x;
                checkSP.transform.localPosition = new Vector3(-size * 0.5f, 0, 0);
				getLB.transform.localPosition = checkSP.transform.localPosition + new Vector3( checkSP.localSize.x, 0, 0);
				
            };
		}

		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			base.OnOpened(_optionBase);

			//초기화
			fxPuzzleCharGet.SetActive(false);
			puzzleCompleteParticle.gameObject.SetActive(false);
			specialTagGO.SetActive(false);
			rootPanel.alpha = 1;
			// The static mode clears cachedFXData and cachedFxPieceData, so OnClickPuzzle can tell
			// the two modes apart by checking cachedUIData.
			if(_optionBase is CharacterPuzzleUIData)
			{				
				cachedUIData = (CharacterPuzzleUIData)_optionBase;
				cachedFXData = null;
				cachedPieceData = UserInfoManager.Instance.UserInfo.characterPuzzleInfo.SearchCharInfoFromIdx(cachedUIData.tableID);
                cachedCharMidx = cachedUIData.tableID;				
				cachedFxPieceData = null;
				SetPuizzle();

				root.SetActive(true);
				root.transform.localPosition = Vector3.zero;
				characterGetFx.gameObject.SetActive(false);
			}
			else if(_optionBase is CharacterPuzzleFXData)
			{
				cachedFXData = (CharacterPuzzleFXData)_optionBase;
				cachedUIData = null;
				cachedFxPieceData = cachedFXData.prevPieceData;

				//업데이트 전후를 비교해서 보여줌.				
				cachedPieceData = cachedFxPieceData.prevPieceInfo;
                cachedCharMidx = cachedFXData.prevPieceData.prevPieceInfo.char_midx;

				char_piece cur = UserInfoManager.Instance.UserInfo.characterPuzzleInfo.SearchCharInfoFromIdx(cachedFXData.prevPieceData.prevPieceInfo.char_midx);

				SetPuizzle();

				root.SetActive(false);
				characterGetFx.gameObject.SetActive(true);
				//문자열 길이 같은지 확인
				if(cachedFxPieceData.prevPieceInfo.piece.Length != cur.piece.Length)
				{
					Debug.Log("Piece Data Length Not Match : " + cachedFxPieceData.prevPieceInfo.piece + "_" + cur.piece);
					return;
				}
						
				// Finds the first index where the strings differ. "0101" before and "0111" now
				// gives index 2. A differing index that held '1' before means a piece was lost, so
				// it logs and returns. If nothing differs, the index stays 0.
				cachedPuzzleIndex = 0;
				for(int i = 0; i < cachedFxPieceData.prevPieceInfo.piece.Length; i++)
				{
					if(cachedFxPieceData.prevPieceInfo.piece[i] != cur.piece[i])
					{
						if(cachedFxPieceData.prevPieceInfo.piece[i] == '1')
						{
							Debug.Log("Piece Data Check : " + cachedFxPieceData.prevPieceInfo.piece + "_" + cur.piece);
							return;
						}
						else
						{
							cachedPuzzleIndex = i;
						}
						break;
					}
				}

				characterGetFx.InitData(cachedFxPieceData.prevPieceInfo, cachedPuzzleIndex, cachedFXData.fxType);

                // The effect panel fades in over 0.1s, and only then does the coroutine start.
                UIPanel fadetarget = characterGetFx.GetComponent<UIPanel>();
                fadetarget.alpha = 0;
                DOTween.To(()=> fadetarget.alpha, x=> fadetarget.alpha = x, 1, 0.1f).OnComplete
                (
                    () =>
                    {
                        StartCoroutine(StartPuzzleFx());
                    }
                );
			}
			else
			{
				Debug.Log("Data Is Not Define Type : " + _optionBase.GetType().ToString());
				OutGameUIManager.Instance.CloseSubUI();
			}
		}

        /// <summary>
        /// Editor-only context-menu entry that runs the effect mode on a sample piece string
        /// "0111", with three of its four pieces set.
        /// </summary>
        [ContextMenu("Editor Play Puzzle Com")]
        void EditorComplatePlay()
        {
            char_piece data = new char_piece();
            data.char_midx = 203101;
            data.piece = "0111";
            CharacterPuzzleFXData adjust = new CharacterPuzzleFXData(
                new CharacterPuzzleInfo.FxCharPieceData( 1, data),
                () =>
                {
                    Debug.Log("End");
                },
                fxPuzzleGet.PuzzleFXType.Normal
            );

            OnOpened(adjust);
        }

		IEnumerator StartPuzzleFx()
		{
			// Polls once per frame until characterGetFx reports that its effect has ended.
			while(true)
			{
				if(characterGetFx.isFxEnd)
				{
					break;	
				}
				yield return null;
			}
			
			puzzleSet.ChangePuzzleState(true, cachedPuzzleIndex);
			characterGetFx.gameObject.SetActive(false);
			// The pre-increment adds the new piece before the label is drawn. With 3 of 4 owned,
			// it shows 4 of 4 and the completion branch below runs.
			puzzleCountLB.text = StringLocalUtil.CountNMaxToString(++cachedCurCount, cachedMaxCount);

			//전체조각 다 모으면 캐릭터 획득
			if(cachedCurCount == cachedMaxCount)
			{
				//스페셜 캐릭터는 수정해서 다시 저장
				if (MyData.Data.DataManager.Getmst_character(cachedPieceData.char_midx).piece_kind == 2)
				{
					cachedPieceData.piece = string.Empty;
					for (int i = 0; i < cachedMaxCount; i++)
					{
						cachedPieceData.piece += "0";
					}
					UserInfoManager.Instance.UserInfo.characterPuzzleInfo.UpdatePuzzleInfos(new char_piece[] { cachedPieceData }, cachedFxPieceData.charIdx, true);
				}

				fxPuzzleCharGet.SetActive(true);
				
                fxLBAnimator.Play("UI-Dialog-Enable-Pop", 0, 0f);

				#region 캐릭터팝업 종료후 피스 팝업 종료
				// With a charIdx of 0 or less it only logs and falls through to the label
				// animation wait and the usual fade-out. Otherwise, after 1s, this view closes and
				// the character-get view opens.
				if (cachedFxPieceData.charIdx <= 0)
				{
					Debug.Log("Not FIne CharIdx : " + cachedFxPieceData.charIdx);
				}
				else
				{
					yield return new WaitForSeconds(1);
					
					OutGameUIManager.Instance.ClearPrevUIList();
					OutGameUIManager.Instance.CloseSubUI();
					// The open option passes true for backshow. fxEnd and onCloseCharacterGetUI_
					// run only when the character-get view closes, and the yield break skips the
					// fade-out below.
					OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_CharacterGet, new suCharacterGetUIData(UserInfoManager.Instance.UserInfo.characterInfo.SearchCharInfoFromIdx(cachedFxPieceData.charIdx), null, true)).onClosed_ = delegate ()
					{
						if(cachedFXData.fxEnd != null)
						{
							cachedFXData.fxEnd();
						}	

						if(cachedFXData.onCloseCharacterGetUI_ != null)
						{
							cachedFXData.onCloseCharacterGetUI_();
						}
					};
					yield break;
				}
				#endregion 캐릭터팝업 종료후 피스 팝업 종료

				// Waits out the length of the animator state now playing on layer 0, then hides
				// the label object.
				yield return new WaitForSeconds(fxLBAnimator.GetCurrentAnimatorStateInfo(0).length);
				fxLBAnimator.gameObject.SetActive(false);
			}

			// Runs after every non-complete pickup, and after a completion with no valid charIdx.
			// It calls fxEnd, then fades the root panel from 1 to 0 over 0.1s and closes this
			// view.
			yield return new WaitForSeconds(1);

			Debug.Log("End Fx");
			if(cachedFXData.fxEnd != null)
			{
				cachedFXData.fxEnd();
			}	

            UIPanel panel = root.GetComponent<UIPanel>();
			panel.alpha = 1;
			DOTween.To(() => panel.alpha, x => panel.alpha = x, 0, 0.1f).OnComplete
				(
					delegate ()
					{
						OutGameUIManager.Instance.CloseSubUI();
					}
			);
		}
		
		
		#region ui 이벤트 처리
		void SetPuizzle()
		{
			puzzleSet.LoadPuzzle(cachedCharMidx);
            puzzleSet.UpdateIndexer(cachedPieceData, OnClickPuzzle);
			characterNameLB.text = StringLocalUtil.MIDXToName(cachedCharMidx);
			starControl.SetTableID(cachedCharMidx);	  		
			// The count is the number of non-'0' characters: "0111" gives 3. A null or empty
			// string gives 0.
			cachedCurCount = 0;
			if(cachedPieceData != null && ! string.IsNullOrEmpty(cachedPieceData.piece))
			{
				string _cachedPieceData_piece = cachedPieceData.piece.Replace("0", string.Empty);
				cachedCurCount = _cachedPieceData_piece.Length;
			}
			
			MyData.Data.mst_character data = MyData.Data.DataManager.Getmst_character(cachedCharMidx);
			// The table's piece volume replaces the default of 4 and becomes the denominator of
			// the count label.
			cachedMaxCount = data.piece_vol;

            specialTagGO.SetActive(data.piece_kind == 2);

			puzzleCountLB.text = StringLocalUtil.CountNMaxToString(cachedCurCount, cachedMaxCount);
		}
		
		public override void OnClickClose()
		{				
			base.OnClickClose();
			OutGameUIManager.Instance.CloseSubUI();
		}
		

		public void OnClickPuzzle(uPuzzleItem item)
		{
			// Clicks do nothing in effect mode, since only the static mode sets cachedUIData.
			if (cachedUIData == null)
			{
				return;
			}

            //퍼즐 조각 타입으로
            int pieceType = MyData.Data.DataManager.Getmst_character(item.tableID).piece_kind;
            //스폐셜
            if(pieceType == 2)
            {
                OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_SpecialPuzzleDesc);
                return;
            }
            //보상 건물
            else if(pieceType == 1)
            {
                MyData.Data.mst_village_restore[] restore = MyData.Data.DataManager.Getmst_village_restores();
                for(int i = 0; i < restore.Length; ++i)
                {
                    //건물퍼즐은단계와 금액이 같아서 어차피하나만 file.
                    //그래서 조건에 퍼진번호 지정해줌.
                    if(restore[i].goods_price == item.tableID && restore[i].orders == item.indexID - 1)
                    {
                        OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_BuildingRestoreInfoPopup,
                                                            new BuildingRestoreInfoPopupUIOpenOption 
                                                            { 
                                                                restoreTableID_ = restore[i].id,
                                                                openForRestoreEffect_ = false
                                                            }
                                                            ).onClosed_ = delegate()
                        {

                        };

                        return;
                    }
                }

                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("puzzle_update"));
            }
            //캐릭터 퍼즐
            else
            {
                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("puzzle_update"));
            }
		}
		#endregion
	}
    
    #region Data
    //기본 정보
	///<summary>
	/// open data
	///</summary>
	public class CharacterPuzzleUIData : OutGameUIOptionBase
	{
		public int tableID;		//mst_character id
		
		public CharacterPuzzleUIData(int tableid)
		{	
			tableID = tableid;
		}
	}


	
	///<summary>
	/// open data
	///</summary>
	///<param name="piece"> 퍼즐 조각(mst_character에서 캐릭터 찾아서 조각 위채 계산 해줘야함</param>
	public class CharacterPuzzleFXData : OutGameUIOptionBase
	{
		public CharacterPuzzleInfo.FxCharPieceData prevPieceData;
		/// <summary>
		/// Called once the effect finishes. On completion with a valid charIdx, it is delayed until
		/// the character-get view closes, followed by onCloseCharacterGetUI_.
		/// </summary>
		public System.Action fxEnd;
		public fxPuzzleGet.PuzzleFXType fxType;
		/// <summary>
		/// Invoked only when the character-get view opened by a completed puzzle closes. It may be
		/// null.
		/// </summary>
		public System.Action onCloseCharacterGetUI_;
		
		public CharacterPuzzleFXData(CharacterPuzzleInfo.FxCharPieceData piece, System.Action end, fxPuzzleGet.PuzzleFXType type = fxPuzzleGet.PuzzleFXType.Normal, System.Action _eventCloseCharacterGetUI = null)
		{
			prevPieceData = piece;
			fxEnd = end;
			fxType = type;
			onCloseCharacterGetUI_ = _eventCloseCharacterGetUI;
		}
	}
    #endregion
}
