/*
 * Full-screen effect played when a village building restore finishes. OnOpened fades the root in,
 * then Init spawns the restored building from its mst_village_restore row, along with a copy whose
 * textures use the effect material and fade from opaque to clear over 0.25 seconds. At 2.25
 * seconds OnEnd fades out, closes the sub-UI and fires the option's onEffectEnd_ callback once.
 * The open option must be a BuildingRestoreCompleteEffectUIOpenOption, because OnOpened casts it
 * directly.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;
	using System.Collections;

	public class suBuildingRestoreCompleteEffect : uOutGameSubUIBase {

		BuildingRestoreCompleteEffectUIOpenOption openOption_;

		GameObject buildingObj_;
		GameObject buildingEffectObj_;

		MyData.Data.mst_village_restore tableInfo_;

		[SerializeField]
		GameObject buildingObjRoot_;
		UITexture[] buildingEffectList_;
		[SerializeField]
		Material buildingEffectMat_;

		[SerializeField]
		UIWidget fadeInOutRoot_;
		[SerializeField]
		float fadeInDuration_ = 0.2f;
		[SerializeField]
		float fadeOutDuration_ = 0.1f;

		public override eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.SU_BuildingRestoreCompleteEffect;
		}

		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			base.OnOpened(_optionBase);

			// Any other option type throws InvalidCastException here; null passes the cast but
			// then fails in Init.
			openOption_ = (BuildingRestoreCompleteEffectUIOpenOption)_optionBase;

			StartCoroutine( StartFadeInOut( true, () => {
				Init();
			}, fadeInDuration_ ) );
		}

		public override void OnClosed(OutGameUIOptionBase _optionBase = null)
		{
			base.OnClosed(_optionBase);
		}

		IEnumerator StartFadeInOut(bool _isFadeIn, System.Action _onEnd, float _duration)
		{
			float startTime = Time.time;

			while(true)
			{
				float passedTime = Time.time - startTime;
				// For example, 0.1 s into a 0.2 s fade gives rate 0.5 and alpha 0.5. Lerp clamps,
				// so the final frame lands exactly on the end value before the loop exits at rate
				// 1.
				float rate = passedTime / _duration;

				if( _isFadeIn )
				{
					fadeInOutRoot_.alpha = Mathf.Lerp( 0, 1, rate);
				}
				else
				{
					fadeInOutRoot_.alpha = Mathf.Lerp( 1, 0, rate);
				}

				if( rate >= 1 )	break;

				yield return null;
			}

			if( _onEnd != null )	_onEnd();
			_onEnd = null;
		}

		void Init()
		{
			// Destroys the building from a previous run so that repeated runs do not stack
			// instances.
			if (buildingObj_ != null )
			{
				DestroyImmediate(buildingObj_);
			}

			// Takes the first row for the id, so the lookup must return at least one row.
			tableInfo_ = MyData.Data.DataManager.Getmst_village_restore_id( openOption_.restoreTableId_)[0];
			GameObject instance = ResourceManager.Instance.InstantiateBuildingObject(tableInfo_.chapter , tableInfo_.build_num );
			instance.transform.parent = buildingObjRoot_.transform;
			instance.transform.localPosition = Vector2.zero;
			instance.transform.localScale = Vector2.one;

			// The texture animations are disabled on the original before it is copied, so the
			// effect copy starts with them disabled too.
			uTextureAnimation[] animAtors = instance.GetComponentsInChildren<uTextureAnimation>();
			for(int i = 0; i < animAtors.Length; i++)
			{
				animAtors[i].enabled = false;
			}

			if( buildingEffectObj_ != null )	DestroyImmediate( buildingEffectObj_ );
			GameObject effectinstance = (GameObject)Instantiate( instance );
			effectinstance.name = "BuildingEffect";
			effectinstance.transform.parent = buildingObjRoot_.transform;
			effectinstance.transform.localPosition = Vector2.zero;
			effectinstance.transform.localScale = Vector2.one;


			buildingEffectList_ = effectinstance.GetComponentsInChildren<UITexture>();

			for( int i = 0; i < buildingEffectList_.Length; i++ )
			{
				UITexture curTexture = buildingEffectList_[i];
				curTexture.material = buildingEffectMat_;
				// Raising depth by one draws each effect texture above its matching original.
				curTexture.depth++;
			}

			float delayTime = 0.25f;

			StartCoroutine( StartBuildingEffect( delayTime ) );

			buildingObj_ = instance;
			buildingEffectObj_ = effectinstance;

			// The effect fades over 0.25 s, and OnEnd runs 2 s after that, at 2.25 s.
			float effectTime = delayTime + 2;
			Invoke("OnEnd", effectTime );
		}

		IEnumerator StartBuildingEffect(float _duration)
		{
			SoundManager.Instance.PlayFx( "build-complete" );

			float startTime = Time.time;

			while(true)
			{
				float rate = (Time.time - startTime) / _duration;

				for( int i = 0; i < buildingEffectList_.Length; i++ )
				{
					Color curColor = buildingEffectList_[i].color;
					// Alpha goes from 1 to 0 as rate goes from 0 to 1.
					float alpha = Mathf.Lerp (1, 0, rate);
					buildingEffectList_[i].color = new Color(curColor.r, curColor.g, curColor.b, alpha);
				}

				if( rate >= 1 )	break;
				yield return null;
			}
		}

		void OnEnd()
		{
			StartCoroutine( StartFadeInOut( false, () => {
				OutGameUIManager.Instance.CloseSubUI(this);

				if( openOption_.onEffectEnd_ != null )
				{
					openOption_.onEffectEnd_();
				}
				// The callback is cleared after firing so that a later OnEnd cannot run it again.
				openOption_.onEffectEnd_ = null;
			}, fadeOutDuration_ ));
		}
	}

	public class BuildingRestoreCompleteEffectUIOpenOption : OutGameUIOptionBase
	{
		public int restoreTableId_;
		public System.Action onEffectEnd_;
	}
}
