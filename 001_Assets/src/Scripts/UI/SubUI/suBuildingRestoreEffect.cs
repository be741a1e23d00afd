/*
 * Plays the reward animation after a village stage clear: a resource icon, a gold medal icon or
 * both fly into a building, or the building runs its own effect. OnOpened stores the open option
 * and calls Init. Init moves each icon's position root under the shown root or the hidden root,
 * depending on whether the cleared stage granted that reward, and then starts Co_StartEffect.
 * Co_StartEffect blocks input and runs Co_StartGetEffect for each granted icon: a scale pulse, a
 * move into the building, then a sprite animation. OnAllEffectEnd then unblocks input, closes the
 * sub UI and invokes onEffectEnd_. The open option must be set before Init runs, because both the
 * resource sprite lookup and the move target read it.
 */
using System.Collections;
using UnityEngine;

namespace EveryPang.OutGame
{
	public class suBuildingRestoreEffect : uOutGameSubUIBase
	{
		//=============================================
		// const, readonly øı
		//=============================================
		#region const, readonly variables

		#endregion // const, readonly øı
		//=============================================
		// public, protected</> øı, ÇÔ¼ö
		//=============================================
		#region public, protected</> variables and functions

		public UISprite resourceImg_;
		#endregion // public, protected</> øı, ÇÔ¼ö
		//=============================================
		// private øı, ÇÔ¼ö
		//=============================================
		#region private variables and functions
		[SerializeField]
		private RestoreEffectInfo resourceEffect_;
		[SerializeField]
		private RestoreEffectInfo goldMedalEffect_;

		/// <summary>
		/// Set in OnOpened by a cast, so the passed option must be a
		/// BuildingRestoreEffectUIOpenOption and non-null, because Co_StartEffect reads effectType_
		/// from it.
		/// </summary>
		private BuildingRestoreEffectUIOpenOption openOption_;

		/// <summary>
		/// Icons whose reward was not granted are parked here; Init deactivates this root so they
		/// stay hidden.
		/// </summary>
		[SerializeField]
		private Transform notUseForEffectRoot_;
		/// <summary>
		/// Parent for icons that will animate; Init activates it.
		/// </summary>
		[SerializeField]
		private Transform useForEffectRoot_;

		/// <summary>
		/// Inspector toggle: Update replays the whole effect once when this is set, then clears it.
		/// </summary>
		[SerializeField]
		private bool testEffect_;

		/// <summary>
		/// Maps move progress to the lerp factor in Co_StartMoveEffect; if the curve goes past 1,
		/// the Lerp clamp holds the icon at the target.
		/// </summary>
		[SerializeField]
		AnimationCurve moveCurve_;

		/// <summary>
		/// One animated icon. positionRoot_ moves to the building, scaleRoot_ pulses, imgRoot_ is
		/// shown during the move, and completeEffect_ replaces it at the end.
		/// </summary>
		[System.Serializable]
		public class RestoreEffectInfo
		{
			public GameObject positionRoot_;
			public GameObject scaleRoot_;
			public GameObject imgRoot_;
			public GameObject completeEffect_;
		}

		#endregion // private øı, ÇÔ¼ö
		//=============================================
		// public ÇÔ¼ö
		//=============================================
		#region public functions

		#region override functions

		public override eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.SU_BuildingRestoreEffect;
		}
		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			base.OnOpened(_optionBase);

			openOption_ = (BuildingRestoreEffectUIOpenOption)_optionBase;

			Init();

		}
		public override void OnClosed(OutGameUIOptionBase _optionBase = null)
		{
			base.OnClosed(_optionBase);

		}

		#endregion // public, protected<override, virtual> functions

		public void Update()
		{
			if( testEffect_ == true )
			{
				testEffect_ = false;
				Init();
			}
		}


		#endregion // public functions

		//=============================================
		// private, protected functions
		//=============================================
		#region private, protected functions

		#region override functions
		#endregion // private, protected<override, virtual> functions
		private void Init()
		{
			// All reparenting must finish before Co_StartEffect starts, so granted icons are
			// already under the visible root when they animate.
			notUseForEffectRoot_.gameObject.SetActive( false );
			useForEffectRoot_.gameObject.SetActive( true );

			InitResource();
			InitGoldMedal();

			StartCoroutine( Co_StartEffect() );
		}

		/// <summary>
		/// The parent setter keeps the world position, so local position and scale are then reset
		/// to center each icon on its new root.
		/// </summary>
		private void SetParent( Transform _dest, Transform _parent )
		{
			_dest.parent = _parent;
			_dest.localPosition = Vector3.zero;
			_dest.localScale = Vector3.one;
		}

		private void InitResource()
		{
			// Not granted: the icon is parked under the hidden root and its sprite is left as it
			// was.
			if ( UserInfoManager.Instance.UserInfo.villageRestoreInfo_.IsGotNewResourceFromCurClearedStage() == false )
			{
				SetParent( resourceEffect_.positionRoot_.transform, notUseForEffectRoot_ );
				return;
			}

			SetParent( resourceEffect_.positionRoot_.transform, useForEffectRoot_ );

			// Takes the first row for the building's table id; indexing [0] throws if the table
			// has no row for it.
			var buildingInfo = MyData.Data.DataManager.Getmst_village_restore_id( openOption_.building_.TableId_ )[0];
			var curStageIdx = UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_.stage_idx;

			// The cleared stage index is checked against stage1 to stage7 in order. For example,
			// if stage3 equals it, stage3_img becomes the sprite. With no match, the current
			// sprite stays.
			if ( buildingInfo.stage1 == curStageIdx )
			{
				resourceImg_.spriteName = buildingInfo.stage1_img;
			}
			else if ( buildingInfo.stage2 == curStageIdx )
			{
				resourceImg_.spriteName = buildingInfo.stage2_img;
			}
			else if ( buildingInfo.stage3 == curStageIdx )
			{
				resourceImg_.spriteName = buildingInfo.stage3_img;
			}
			else if ( buildingInfo.stage4 == curStageIdx )
			{
				resourceImg_.spriteName = buildingInfo.stage4_img;
			}
			else if ( buildingInfo.stage5 == curStageIdx )
			{
				resourceImg_.spriteName = buildingInfo.stage5_img;
			}
			else if ( buildingInfo.stage6 == curStageIdx )
			{
				resourceImg_.spriteName = buildingInfo.stage6_img;
			}
			else if ( buildingInfo.stage7 == curStageIdx )
			{
				resourceImg_.spriteName = buildingInfo.stage7_img;
			}
		}
		private void InitGoldMedal()
		{
			if( UserInfoManager.Instance.UserInfo.villageRestoreInfo_.IsGotNewGoldMedalFromCurClearedStage() == false )
			{
				SetParent( goldMedalEffect_.positionRoot_.transform, notUseForEffectRoot_ );
				return;
			}

			SetParent( goldMedalEffect_.positionRoot_.transform, useForEffectRoot_ );
		}
		/// <summary>
		/// Full sequence for one icon: a 0.5 s scale-up from 1 to 1.2, then a 0.5 s scale-down to
		/// 0.8 running alongside a 0.45 s move, then the completion animation plus one extra
		/// second.
		/// </summary>
		private IEnumerator Co_StartGetEffect( RestoreEffectInfo _info )
		{
			_info.imgRoot_.gameObject.SetActive( true );

			_info.scaleRoot_.transform.localPosition = Vector2.zero;

			{
				float resourceGoalSize = 1.2f;
				float resourceScaleUpDuration = 0.5f;
				_info.scaleRoot_.transform.localScale = Vector2.one;
				var startTime = Time.time;
				while( true )
				{
					float passedTime = Time.time - startTime;
					// rate is not clamped, but Vector2.Lerp clamps it, so the last frame lands
					// exactly on 1.2 and the loop ends on the first frame where rate reaches 1.
					float rate = passedTime / resourceScaleUpDuration;
					_info.scaleRoot_.transform.localScale = Vector2.Lerp( Vector2.one, Vector2.one * resourceGoalSize, rate );
					if ( rate >= 1.0f )
					{
						break;
					}
					yield return null;
				}
				// Not awaited, so the scale-down plays while the move below runs.
				StartCoroutine( Co_StartResourceScaleDownEffect( _info, resourceGoalSize, null ) );
			}

			{
				bool isWait = true;
				// The callback clears isWait, and WaitUntil resumes once the move ends.
				StartCoroutine( Co_StartMoveEffect( _info, () => { isWait = false; } ) );
				yield return new WaitUntil( () => { return isWait == false; } );
			}

			NGUISpriteAnimation anim = _info.completeEffect_.GetComponent<NGUISpriteAnimation>();
			// The wait length is one pass of the sprite animation: sprite count times the time per
			// frame.
			float timePerOneFrame = 1 / anim.frameRate;
			int effectImgCount = anim.spriteList.Count;
			float duration = effectImgCount * timePerOneFrame;
			// The icon is hidden as the completion animation is shown in its place.
			_info.imgRoot_.gameObject.SetActive(false);
			_info.completeEffect_.gameObject.SetActive(true);

			yield return new WaitForSeconds( duration );

			yield return new WaitForSeconds( 1 );
		}
		private IEnumerator Co_StartEffect()
		{
			// The label must match the one used when unblocking; OnAllEffectEnd builds it from
			// name, which is this same GameObject's name.
			OutGameUIManager.Instance.SetInputBlocker(true, false, gameObject.name + "-Co_StartEffect");

			// For the Building type, the building receives OnAllEffectEnd as its completion
			// callback. Any other type never reaches OnAllEffectEnd here.
			if ( openOption_.effectType_ == MapBuildingRestoreEffectType.InsertResourceNGoldMedal )
			{
				bool isGotNewResource = UserInfoManager.Instance.UserInfo.villageRestoreInfo_.IsGotNewResourceFromCurClearedStage();
				bool isGotNewGoldMedal = UserInfoManager.Instance.UserInfo.villageRestoreInfo_.IsGotNewGoldMedalFromCurClearedStage();

				// Both granted: the resource sequence runs unawaited beside the gold medal one,
				// and only the gold medal sequence decides when the wait ends.
				if ( isGotNewResource && isGotNewGoldMedal )
				{
					StartCoroutine( Co_StartGetEffect( resourceEffect_ ) );
					yield return StartCoroutine( Co_StartGetEffect( goldMedalEffect_ ) );
				}
				else if ( isGotNewResource )
				{
					yield return StartCoroutine( Co_StartGetEffect( resourceEffect_ ) );
				}
				else if ( isGotNewGoldMedal )
				{
					yield return StartCoroutine( Co_StartGetEffect( goldMedalEffect_ ) );
				}

				// Also reached when neither reward was granted, so the UI still closes and the
				// callback still runs.
				OnAllEffectEnd();
			}
			else if ( openOption_.effectType_ == MapBuildingRestoreEffectType.Building )
			{
				// »ıĽşÇĎ´ÂµżľČ Ć÷ÄżşńłŞ żě´˛ µîµî ¸ŢŔÎÄˇ´Â ż¬Ăâ Ăł¸®.
				openOption_.building_.ProgressBuildingEffect( OnAllEffectEnd );
			}
		}
		/// <summary>
		/// Input is unblocked and the close is requested before onEffectEnd_ is invoked.
		/// </summary>
		private void OnAllEffectEnd()
		{
			OutGameUIManager.Instance.SetInputBlocker( false, false, name + "-Co_StartEffect" );
			OutGameUIManager.Instance.CloseSubUI( this );
			if( openOption_.onEffectEnd_ != null )
			{
				openOption_.onEffectEnd_();
			}
		}
		/// <summary>
		/// Scales from _firstScaleRate down to 0.8 over 0.5 s. For example, starting at 1.2, at
		/// 0.25 s the rate is 0.5 and the scale is 1.0.
		/// </summary>
		private IEnumerator Co_StartResourceScaleDownEffect( RestoreEffectInfo _info, float _firstScaleRate, System.Action _evenEnd = null )
		{
			_info.scaleRoot_.transform.localScale = Vector2.one * _firstScaleRate;

			var startTime = Time.time;
			while ( true )
			{
				float passedTime = Time.time - startTime;
				float duration = 0.5f;

				float rate = passedTime / duration;
				_info.scaleRoot_.transform.localScale = Vector2.Lerp( Vector2.one * _firstScaleRate, new Vector2( 0.8f, 0.8f ), rate );
				if ( rate >= 1.0f )
				{
					break;
				}
				yield return null;
			}

			if ( _evenEnd != null )
			{
				_evenEnd();
			}
		}
		private IEnumerator Co_StartMoveEffect( RestoreEffectInfo _info, System.Action _eventEnd = null )
		{
			SoundManager.Instance.PlayFx( "build-collect" );
			// Converts the building's world position into positionRoot_'s local axes and scale as
			// a vector, so no translation is applied.
			var addLocalPos = _info.positionRoot_.transform.InverseTransformVector( openOption_.building_.transform.position );
			float modY = -100;
			// The target is set 100 local units below that converted point.
			var goalBuildingLocalPos = addLocalPos + new Vector3( 0, modY, 0 );
			var originResourcePos = _info.positionRoot_.transform.localPosition;
			var startTime = Time.time;
			while ( true )
			{
				float passedTime = Time.time - startTime;
				float duration = 0.45f;

				float rate = passedTime / duration;
				// Vector3.Lerp clamps the curve value to the 0..1 range, and the loop stops once
				// the raw rate reaches 1.
				_info.positionRoot_.transform.localPosition = Vector3.Lerp( originResourcePos, goalBuildingLocalPos, moveCurve_.Evaluate( rate ) );
				if ( rate >= 1.0f )
				{
					break;
				}
				yield return null;
			}

			if ( _eventEnd != null )
			{
				_eventEnd();
			}
		}

		#endregion // private functions
	}
}
