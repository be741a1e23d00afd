/*
 * Drives one Spine-animated game character and its three skill slots. Awake loads the character's
 * master row from midx, and Start resolves the effect bones and hooks the animation Complete
 * event. Update plays a random idle "action" and spawns emotion effects on those bones while
 * "happy", "sad" or "uneasy" plays. Non-looping animations fall back to the wait animation when
 * they complete. InitSkillData must run after Awake, since it reads mstCharacter; the skill, bonus
 * and cursor methods then read the resulting SkillData slots, and every slot must be filled before
 * they are called.
 */
using UnityEngine;

using Spine;

using MyData.Data;

using EveryPang.OutGame;

namespace EveryPang.Game
{
	public class GameCharacterBase : MonoBehaviour
	{
		[HideInInspector()]
		public Bone panicEffectBone;
		[HideInInspector()]
		public Bone excamationEffectBone;
		[HideInInspector()]
		public Bone[] sadEffectBones = new Bone[2];
		[HideInInspector()]
		public Bone[] happyEffectBones = new Bone[3];
		
		/// <summary>
		/// Seconds of "stand" to wait before the next idle "action"; set by InitActionTime.
		/// </summary>
		private float _actionTime;
		private float _currentActionTime;
		private int _bonesIndex;
		
		/// <summary>
		/// Shared timer for the happy, sad and uneasy effect loops; PlayAnimation resets it to
		/// zero, so each new animation starts its own cadence.
		/// </summary>
		private float _currentEffectTime;
		
		/// <summary>
		/// Loop limit for looping animations; OnAnimationComplete only ends a loop when this is
		/// above zero.
		/// </summary>
		private int _loopCount = -1;
		
		/// <summary>
		/// Slots stay null until InitSkillData runs; the bonus and cursor loops index every slot,
		/// so they depend on that call.
		/// </summary>
		[HideInInspector()]
		public SkillData[] skillData = new SkillData[3];
		
		public int midx = 0;

		public SkeletonAnimation skeletonAnimation { get; private set; }
		public MeshRenderer meshRenderer { get; private set; }

		public string waitAnimationName { get; private set; }
		
		public SpriteRenderer shadow;

		public GameObject panicEffectPrefab;
		public GameObject exclamationEffectPrefab;
		public GameObject sadEffectPrefab;
		public GameObject happyEffectPrefab;
	
		public AudioClip[] audioClips;
		
		public mst_character mstCharacter { get; private set; }

		private void Awake()
		{
			skeletonAnimation = GetComponent<SkeletonAnimation>();
			meshRenderer = GetComponent<MeshRenderer>();
			
			// Happens in Awake, before Start, so InitSkillData can be called by other objects
			// right after this component exists.
			mstCharacter = DataManager.Getmst_character(midx);
			
			waitAnimationName = "stand";
		}
		
		private void Start()
        {
			// The handler is removed in OnDestroy and swapped in SetSkeletonDataAsset, so the
			// subscription is never left on a stale state.
			skeletonAnimation.state.Complete += OnAnimationComplete;
			
			// FindBone yields null for a bone the skeleton lacks; CreateEffect then skips that
			// effect instead of failing.
			panicEffectBone = skeletonAnimation.skeleton.FindBone("eff_panic");
			excamationEffectBone = skeletonAnimation.skeleton.FindBone("eff_exclamation");
			
			sadEffectBones[0] = skeletonAnimation.skeleton.FindBone("eff_sad1");
			sadEffectBones[1] = skeletonAnimation.skeleton.FindBone("eff_sad2");
			
			happyEffectBones[0] = skeletonAnimation.skeleton.FindBone("eff_star1");
			happyEffectBones[1] = skeletonAnimation.skeleton.FindBone("eff_star2");
			happyEffectBones[2] = skeletonAnimation.skeleton.FindBone("eff_star3");
			
			InitActionTime();
		}
		
		private void OnDestroy()
        {
			skeletonAnimation.state.Complete -= OnAnimationComplete;
		}
		
		private void Update()
		{
			// The idle timer only advances while the current animation is literally "stand", so a
			// different wait animation set through SetWaitAnimationName never triggers "action".
			if (skeletonAnimation.AnimationName == "stand")
			{
				_currentActionTime += Time.deltaTime;
				
				if (_currentActionTime >= _actionTime)
				{
					PlayAnimation("action", false);
					// Restarts the countdown right away, so the next "action" is measured from
					// this one, not from the return to "stand".
					InitActionTime();
				}
			}
			else if (skeletonAnimation.AnimationName == "happy")
            {
                float EFFECT_INTERVAL = 0.3f;

				_currentEffectTime += Time.deltaTime;
				
				// Right after PlayAnimation the timer is zero, so on the first frame it equals
				// deltaTime exactly and an effect spawns at once. With deltaTime 0.1, effects
				// spawn at 0.1 and again at 0.3, after which the timer drops back to 0.0.
				if (_currentEffectTime == Time.deltaTime || _currentEffectTime >= EFFECT_INTERVAL)
				{
					// The index is advanced before use, so stars cycle through bones 1, 2, 0 and
					// then repeat.
					_bonesIndex = (_bonesIndex + 1) % happyEffectBones.Length;
					GameObject effect = CreateEffect(happyEffectPrefab, happyEffectBones[_bonesIndex]);
					if (effect != null)
                    {
						// A bone right of the skeleton origin gets a mirrored effect, overriding
						// the unit scale CreateEffect set.
						if (happyEffectBones[_bonesIndex].WorldX > 0.0f)
                        {
							effect.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
						}
					}
					
					// The first-frame spawn keeps its time, so the interval is still counted from
					// the start of the animation.
					if (_currentEffectTime != Time.deltaTime)
					{
						// Subtracting rather than zeroing carries any overshoot into the next
						// interval, so the spawn rate doesn't drift on slow frames.
						_currentEffectTime -= EFFECT_INTERVAL;
					}
				}
			}
			else if (skeletonAnimation.AnimationName == "sad")
			{
                float EFFECT_INTERVAL = 0.35f;
				
				_currentEffectTime += Time.deltaTime;
				
				if (_currentEffectTime == Time.deltaTime || _currentEffectTime >= EFFECT_INTERVAL)
				{
					// Every sad bone gets an effect on each tick, rather than one bone in turn as
					// with the happy stars.
					for (int i = 0; i < sadEffectBones.Length; i++)
					{
						CreateEffect(sadEffectPrefab, sadEffectBones[i]);
					}
					
					if (_currentEffectTime != Time.deltaTime)
					{
						_currentEffectTime -= EFFECT_INTERVAL;
					}
				}
			}
			else if (skeletonAnimation.AnimationName == "uneasy")
            {
                float EFFECT_INTERVAL = 0.3f;
				
				_currentEffectTime += Time.deltaTime;
				
				if (_currentEffectTime == Time.deltaTime || _currentEffectTime >= EFFECT_INTERVAL)
				{
					CreateEffect(panicEffectPrefab, panicEffectBone);
					
					if (_currentEffectTime != Time.deltaTime)
					{
						_currentEffectTime -= EFFECT_INTERVAL;
					}
				}
			}
		}
		
		private void InitActionTime()
		{
			// Unity's integer Random.Range excludes its maximum, so this yields 50..99, giving a
			// wait of 5.0 to 9.9 seconds.
			_actionTime = Random.Range(50, 100) * 0.1f;
			_currentActionTime = 0.0f;
		}
		
		/// <summary>
		/// The skill does nothing unless the slot has master data and its type is ACTIVE_START. A
		/// matching code spawns the named effect 100 units above the character under the game root
		/// and plays audioClips[1]. The "happy" animation plays even when no code matches.
		/// </summary>
		public void ProcessActiveStartSkill(int skill_index)
        {
			if (skillData[skill_index].mstCharacterSkill == null)
            {
				return;
			}
			
			if (skillData[skill_index].type != SkillData.Type.ACTIVE_START)
			{
				return;
			}
			
			if (skillData[skill_index].mstCharacterSkill.skill_type == 2101)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_ActiveStart_CreateBlock");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_ActiveStart_CreateBlock>().Init(skillData[skill_index]);

                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
			else if (skillData[skill_index].mstCharacterSkill.skill_type == 2102)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_ActiveStart_AddTurn");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_ActiveStart_AddTurn>().Init(skillData[skill_index]);
				
                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
			else if (skillData[skill_index].mstCharacterSkill.skill_type == 2103)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_ActiveStart_AddScore");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_ActiveStart_AddScore>().Init(skillData[skill_index]);

                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
			else if (skillData[skill_index].mstCharacterSkill.skill_type == 2104)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_ActiveStart_AttackBoss");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_ActiveStart_AttackBoss>().Init(skillData[skill_index]);

                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
			
			PlayAnimation("happy", false);
		}
		
		/// <summary>
		/// Same flow as ProcessActiveStartSkill for ACTIVE slots, with a single effect code; the
		/// score bonus of that code is read separately through GetBlockBonusScore.
		/// </summary>
		public void ProcessActiveSkill(int skill_index)
        {
			if (skillData[skill_index].mstCharacterSkill == null)
            {
				return;
			}
			
			if (skillData[skill_index].type != SkillData.Type.ACTIVE)
			{
				return;
			}
			
			if (skillData[skill_index].mstCharacterSkill.skill_type == 2501)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_Active_AddBlockScore");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_Active_AddBlockScore>().Init(skillData[skill_index]);
				
                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
			
			PlayAnimation("happy", false);
		}
		
		/// <summary>
		/// Same flow for ACTIVE_END slots, with a single effect code.
		/// </summary>
		public void ProcessActiveEndSkill(int skill_index)
        {
			if (skillData[skill_index].mstCharacterSkill == null)
            {
				return;
			}
			
			if (skillData[skill_index].type != SkillData.Type.ACTIVE_END)
			{
				return;
			}
			
			if (skillData[skill_index].mstCharacterSkill.skill_type == 2601)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_ActiveEnd_AddScore");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_ActiveEnd_AddScore>().Init(skillData[skill_index]);
				
                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
			
			PlayAnimation("happy", false);
		}
		
		/// <summary>
		/// Adds the value of every ACTIVE slot with code 2501 whose block kind matches. For
		/// example, two matching slots worth 10 and 5 give 15, and no match gives 0.
		/// </summary>
		public int GetBlockBonusScore(BlockInfo block_info) 
		{
			int bonus_score_ = 0;
			
			for (int i = 0; i < skillData.Length; i++)
			{
				if (skillData[i].mstCharacterSkill == null)
				{
					continue;
				}
				
				if (skillData[i].type != SkillData.Type.ACTIVE)
				{
					continue;
				}
				
				if (skillData[i].mstCharacterSkill.skill_type != 2501)
				{
					continue;
				}
				
				if (skillData[i].mstCharacterSkill.block_kind != block_info.blockKind)
				{
					continue;
				}
				
				bonus_score_ += skillData[i].mstCharacterSkill.value;
			}
			
			return bonus_score_;
		}
		
		/// <summary>
		/// Same sum as GetBlockBonusScore, but it takes the block kind directly instead of reading
		/// it from a BlockInfo.
		/// </summary>
		public int GetSpecialBlockBonusScore(MyData.Data.eBlockKind block_kind)
		{
			int bonus_score_ = 0;
			
			for (int i = 0; i < skillData.Length; i++)
			{
				if (skillData[i].mstCharacterSkill == null)
				{
					continue;
				}
				
				if (skillData[i].type != SkillData.Type.ACTIVE)
				{
					continue;
				}
				
				if (skillData[i].mstCharacterSkill.skill_type != 2501)
				{
					continue;
				}
				
				if (skillData[i].mstCharacterSkill.block_kind != block_kind)
				{
					continue;
				}
				
				bonus_score_ += skillData[i].mstCharacterSkill.value;
			}
			
			return bonus_score_;
		}
		
		/// <summary>
		/// Advances every REPEAT slot by one; SkillData.IsSkillInvoke compares this count with the
		/// skill's cool_time.
		/// </summary>
		public void AddRepeatSkillCursor()
		{
			for (int i = 0; i < skillData.Length; i++)
			{
				if (skillData[i].mstCharacterSkill == null)
				{
					continue;
				}
				
				if (skillData[i].type != SkillData.Type.REPEAT)
				{
					continue;
				}
				
				skillData[i].cursor += 1;
			}
		}
		
		/// <summary>
		/// Spawns the effect for a REPEAT slot's code. The cursor is cleared even when no code
		/// matches, so the cooldown always restarts after a call that passes the guards.
		/// </summary>
		public void ProcessRepeatSkill(int skill_index)
        {
			if (skillData[skill_index].mstCharacterSkill == null)
            {
				return;
			}
			
			if (skillData[skill_index].type != SkillData.Type.REPEAT)
			{
				return;
			}
			
			if (skillData[skill_index].mstCharacterSkill.skill_type == 3001)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_Repeat_CreateBlock");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_Repeat_CreateBlock>().Init(skillData[skill_index]);

                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
			else if (skillData[skill_index].mstCharacterSkill.skill_type == 3101)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_Repeat_RemoveObject");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_Repeat_RemoveObject>().Init(skillData[skill_index]);
				
                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
			else if (skillData[skill_index].mstCharacterSkill.skill_type == 3201)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_Repeat_AddTurn");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_Repeat_AddTurn>().Init(skillData[skill_index]);

                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
			else if (skillData[skill_index].mstCharacterSkill.skill_type == 3202)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_Repeat_AddScore");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_Repeat_AddScore>().Init(skillData[skill_index]);
				
                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
			else if (skillData[skill_index].mstCharacterSkill.skill_type == 3301)
            {
				GameObject skill_object = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillEffect_Repeat_AttackBoss");
				skill_object.transform.SetParent(GameManager.I.root);
				skill_object.transform.position = transform.position + new Vector3(0, 100, 0);
				skill_object.GetComponent<CharacterSkillEffect_Repeat_AttackBoss>().Init(skillData[skill_index]);
				
                Evdanix.GameSoundManager.I.PlaySound(audioClips[1], 1.0f);
            }
            skillData[skill_index].cursor = 0;
			
			PlayAnimation("happy", false);
		}
		
		public void PlayAnimation(string animation_name, bool loop_, int loop_count)
		{
			// Track 0 is replaced outright, so AnimationName below already reports the new
			// animation.
			skeletonAnimation.state.SetAnimation(0, animation_name, loop_);
			
			// The exclamation effect spawns once per play, not on a timer like the other emotions.
			if (skeletonAnimation.AnimationName == "surprised")
			{
				CreateEffect(exclamationEffectPrefab, excamationEffectBone);
			}
			
			_loopCount = loop_count;
			_currentEffectTime = 0.0f;
		}
		
		/// <summary>
		/// Passes a loop limit of 0, so a looping animation started here never returns to the wait
		/// animation by itself.
		/// </summary>
		public void PlayAnimation(string animation_name, bool loop_)
		{
			PlayAnimation(animation_name, loop_, 0);
		}
		
		public void PlayWaitAnimation()
		{
			PlayAnimation(waitAnimationName, true);
		}
		
		/// <summary>
		/// A non-looping animation always hands back to the wait animation. A looping one only does
		/// so when the limit is above zero and the reported count passes it; with a limit of 2,
		/// that happens when Spine reports 3.
		/// </summary>
		private void OnAnimationComplete(Spine.AnimationState state_, int track_index, int loop_count)
		{
			if (!state_.GetCurrent(track_index).Loop)
			{
				PlayWaitAnimation();
			}
			else
			{
				if (_loopCount > 0 && loop_count > _loopCount)
				{
					PlayWaitAnimation();
				}
			}
            
		}
		
		/// <summary>
		/// Returns null when the prefab or bone is missing, so callers must check the result before
		/// touching it.
		/// </summary>
		private GameObject CreateEffect(GameObject effect_prefab, Bone bone_)
		{
			if (effect_prefab == null)
			{
				return null;
			}
			
			if (bone_ == null)
			{
				return null;
			}
			
			GameObject new_object = Object.Instantiate(effect_prefab);
			new_object.gameObject.SetActive(true);
			new_object.transform.SetParent(transform);
			// Spine bone world coordinates are in skeleton space, so they serve as a local
			// position under this character's transform.
			new_object.transform.localPosition = new Vector3(bone_.WorldX, bone_.WorldY, 0);
			new_object.transform.localScale = Vector3.one;
			
			// Layer and sorting have to be set after parenting, so the effect draws on the
			// character's own sorting layer.
			SetEffectLayer(new_object);
			
			return new_object;
		}
		
		public void SetColor(Color color_)
		{
			skeletonAnimation.skeleton.r = color_.r;
			skeletonAnimation.skeleton.g = color_.g;
			skeletonAnimation.skeleton.b = color_.b;
			skeletonAnimation.skeleton.a = color_.a;
		}

		/// <summary>
		/// The bonus grows by lv_up_add_skill_percent for each level above 1. At 0.5 per level,
		/// level 5 adds 2.0, and level 1 adds nothing. Every slot shares the same bonus.
		/// </summary>
		public void InitSkillData(int idx_)
        {
            float charLv;
            char_info c_i = UserInfoManager.Instance.UserInfo.characterInfo.SearchCharInfoFromIdx(idx_);
            charLv = c_i.lv;

            float skill_bonus_percent = mstCharacter.lv_up_add_skill_percent * (charLv - 1);
            skillData[0] = new SkillData(mstCharacter.skill1_id, skill_bonus_percent);
            skillData[1] = new SkillData(mstCharacter.skill2_id, skill_bonus_percent);
            skillData[2] = new SkillData(mstCharacter.skill3_id, skill_bonus_percent);
        }
        
		public void SetWaitAnimationName(string wait_animation_name)
		{
			waitAnimationName = wait_animation_name;
		}
		
		/// <summary>
		/// The Complete handler is detached before Reset and attached again afterwards, so it lands
		/// on whatever state exists after the reset. Bones are looked up again because they belong
		/// to the new skeleton, and the idle countdown restarts.
		/// </summary>
		public void SetSkeletonDataAsset(SkeletonDataAsset skeleton_data_asset)
		{
			skeletonAnimation.state.Complete -= OnAnimationComplete;
			
			skeletonAnimation.skeletonDataAsset = skeleton_data_asset;
			skeletonAnimation.Reset();
			
			skeletonAnimation.state.Complete += OnAnimationComplete;
			
			panicEffectBone = skeletonAnimation.skeleton.FindBone("eff_panic");
			excamationEffectBone = skeletonAnimation.skeleton.FindBone("eff_exclamation");
			
			sadEffectBones[0] = skeletonAnimation.skeleton.FindBone("eff_sad1");
			sadEffectBones[1] = skeletonAnimation.skeleton.FindBone("eff_sad2");
			
			happyEffectBones[0] = skeletonAnimation.skeleton.FindBone("eff_star1");
			happyEffectBones[1] = skeletonAnimation.skeleton.FindBone("eff_star2");
			happyEffectBones[2] = skeletonAnimation.skeleton.FindBone("eff_star3");
			
			InitActionTime();
		}
		
		private void SetEffectLayer(GameObject effect_object)
		{
			// Passing true includes inactive children, so parts of the prefab enabled later also
			// get the layer.
			SpriteRenderer[] renderers = effect_object.GetComponentsInChildren<SpriteRenderer>(true);
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].gameObject.layer = gameObject.layer;
				
				renderers[i].sortingLayerName = meshRenderer.sortingLayerName;
				// One above the character's mesh order, so effects draw just in front of the
				// character.
				renderers[i].sortingOrder = meshRenderer.sortingOrder + 1;
			}
			
			ParticleSystemRenderer[] particle_renderers = effect_object.GetComponentsInChildren<ParticleSystemRenderer>(true);
			for (int i = 0; i < particle_renderers.Length; i++)
			{
				particle_renderers[i].gameObject.layer = gameObject.layer;
				
				particle_renderers[i].sortingLayerName = meshRenderer.sortingLayerName;
				particle_renderers[i].sortingOrder = meshRenderer.sortingOrder + 1;
			}
		}
		
		/// <summary>
		/// Holds one skill slot: the master skill id, the trigger type worked out from its code, a
		/// repeat cursor and a level bonus added to the trigger chance.
		/// </summary>
		public class SkillData
		{
			public enum Type
			{
				NONE = 0,
				ACTIVE_START = 1,
				ACTIVE = 2,
				ACTIVE_END = 3,
				REPEAT = 4,
			}
			
			public int characterId { get; internal set; }
			/// <summary>
			/// This reads DataManager again on every access; nothing is cached.
			/// </summary>
			public mst_character_skill mstCharacterSkill { get { return GetMstCharacterSkill(); } }
			public int id { get; internal set; }
			public Type type { get; internal set; }
			public int cursor { get; internal set; }
			
			public float bonusPercent { get; internal set; }
			
			public SkillData(int skill_id, float bonus_percent)
			{
				id = skill_id;
				type = Type.NONE;
				cursor = 0;
				bonusPercent = bonus_percent;
				
				// With no master row the type stays NONE, and every Process method and bonus sum
				// then skips this slot. A GetCipherNum result of 2, followed by 1, 5 or 6, gives
				// ACTIVE_START, ACTIVE or ACTIVE_END; a result of 3 gives REPEAT.
				if (mstCharacterSkill != null)
				{
					int skill_type_cipher = Evdanix.Util.GetCipherNum(mstCharacterSkill.skill_type, 4);
					if (skill_type_cipher == 2)
					{
						int skill_type_cipher2 = Evdanix.Util.GetCipherNum(mstCharacterSkill.skill_type, 3);
						if (skill_type_cipher2 == 1)
						{
							type = Type.ACTIVE_START;
						}
						else if (skill_type_cipher2 == 5)
						{
							type = Type.ACTIVE;
						}
						else if (skill_type_cipher2 == 6)
						{
							type = Type.ACTIVE_END;
						}
					}
					else if (skill_type_cipher == 3)
					{
						type = Type.REPEAT;
					}
				}
			}
			
			/// <summary>
			/// A REPEAT skill returns false until the cursor reaches cool_time; the cursor is then
			/// cleared before the other checks, so a later failure still costs a full cooldown.
			/// Codes 2101 and 3001 also need at least 10 unlocked matchable blocks, and any animal
			/// box or lock on the board blocks them outright. The last step is a percent roll: with
			/// percent 30 and bonus 2, it passes when GetPercent returns below 32.
			/// </summary>
			public bool IsSkillInvoke()
			{
				if (type == Type.REPEAT)
				{
					if (cursor < mstCharacterSkill.cool_time)
					{
						return false;
					}
					cursor = 0;
				}

                if (mstCharacterSkill.skill_type == 2101 || mstCharacterSkill.skill_type == 3001)
                {
					int cell_count = 0;
					
					for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
                    {
						Cell cell = GameStageManager.I.cellList.list[i];
						
						if (cell == null)
						{
							continue;
						}
						
						// Cells of type NONE are skipped, both for the block count and for the
						// animal device check.
						if (cell.cellInfo.type == CellInfo.Type.NONE)
						{
							continue;
						}
						
						if (cell.linkDevice != null)
                        {
							if (cell.linkDevice.deviceInfo.type == DeviceInfo.Type.ANIMAL_BOX || 
								cell.linkDevice.deviceInfo.type == DeviceInfo.Type.ANIMAL_LOCK)
                            {
								return false;
							}
						}
						
						if (cell.linkBlock != null && !cell.IsLock() && cell.linkBlock.blockInfo.IsMatchBlock())
                        {
							cell_count += 1;
						}
					}
					
					if (cell_count < 10)
					{
						return false;
					}
				}
                
				return (Evdanix.Util.GetPercent() < (mstCharacterSkill.percent + bonusPercent));
			}
			
			private mst_character_skill GetMstCharacterSkill() { return DataManager.Getmst_character_skill(id); }
		}
	}
}
