/*
 * Test harness for out-of-game UI objects: each frame it checks for a key press and starts the
 * matching animation or effect on objects wired up in the inspector. G runs the gacha car and wild
 * pig together and stops both one second after the door-open callback. C spawns a character, and V
 * swaps its skeleton data. The other keys each trigger a single effect. Only the first matching
 * key in the else-if chain is handled in a frame.
 */
using System;
using UnityEngine;
using EveryPang.OutGame;
using EveryPang.Game;

namespace EveryPang
{
    public class OutGameObjectTestManager : MonoBehaviour
    {
        #region Instance
        /// <summary>
        /// Found lazily by FindObjectOfType on first access and cleared in OnDestroy, so a later
        /// scene looks up its own instance.
        /// </summary>
        protected static OutGameObjectTestManager _instance = null;
        public static OutGameObjectTestManager I { get { return GetInstance(); } }
        protected static OutGameObjectTestManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<OutGameObjectTestManager>();
            }
            return _instance;
        }
        #endregion
        #region 변수 정리부분
        public suCharacterPuzzle subUICharacterPuzzle;
        public UIGachaCarObject gachaCarObject;
        public UIGachaWildPigObject gachaWildPigObject;
        public UITreasureBox treasureBox;
        public UILuckyCapsuleObject luckyCapsuleObject;
        public UIIntroAnimation introAnimation;
        public UITitleAnimation titleAnimation;
        public Transform characterRoot;
        public int characterMIDX;
        public SkeletonDataAsset[] skeletonDataAssetArray;
        private GameCharacterBase _gameCharacter;
        #endregion
        private void OnDestroy()
        {
            _instance = null;
        }

        // Use this for initialization
        void Start()
        {
           
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.G))
            {
                gachaCarObject.GachaStart(OpenDoorAction);
                gachaWildPigObject.ActionStart();
            }
            else if (Input.GetKeyDown(KeyCode.T))
            {
                treasureBox.Open(() =>
                {
                    Debug.Log("Treasure Box Open!!");
                });
            }
            else if (Input.GetKeyDown(KeyCode.I))
            {
                introAnimation.Init();
                introAnimation.IntroStart(new Action(() =>
                {
                    Debug.Log("End Intro!!");
                }));
            }
            else if (Input.GetKeyDown(KeyCode.C))
            {
                // The previous test character is destroyed before a new one is made, so repeated
                // presses don't pile up characters.
                if (_gameCharacter != null)
                {
                    Destroy(_gameCharacter.gameObject);
                }
                SetCharacter();
            }
            else if (Input.GetKeyDown(KeyCode.V))
            {
                // Needs a character from C first, since _gameCharacter stays null until
                // SetCharacter has run. Any entry of skeletonDataAssetArray can be picked, as
                // Range excludes the upper bound.
                _gameCharacter.SetSkeletonDataAsset(skeletonDataAssetArray[UnityEngine.Random.Range(0, skeletonDataAssetArray.Length)]);
            }
            else if (Input.GetKeyDown(KeyCode.R))
            {
                // Looks up a suChestOpenEffect in the scene, activates it and opens it with a
                // default option object.
                suChestOpenEffect suchestOpenEffect = FindObjectOfType<suChestOpenEffect>();
                suchestOpenEffect.gameObject.SetActive(true);
                suchestOpenEffect.OnOpened(new ChestOpenEffectUIOpenOption());
            }
            else if (Input.GetKeyDown(KeyCode.O))
            {
                titleAnimation.StartAnimation(new Action(() =>
                {
                    Debug.Log("TitleAnimation End!!");
                }));

            }
            else if (Input.GetKeyDown(KeyCode.L))
            {
                luckyCapsuleObject.GachaStart(null);
            }
        }

        /// <summary>
        /// Callback passed to GachaStart. Invoke finds GachaStop by its name one second later, so
        /// the string has to match the method's name.
        /// </summary>
        void OpenDoorAction()
        {
            Invoke("GachaStop", 1f);
        }

        void GachaStop()
        {
            gachaCarObject.GachaStop();
            gachaWildPigObject.ActionStop();
        }
        /// <summary>
        /// 테스트용 캐릭터 생성
        /// </summary>
        void SetCharacter()
        {
            // The character is parented to characterRoot and reset to its origin and unit scale,
            // then its GameCharacterBase is kept for the V key.
            GameObject go = ResourceManager.Instance.InstantiateSpin(characterMIDX, 250, "BG");
            go.transform.SetParent(characterRoot);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            _gameCharacter = go.GetComponent<GameCharacterBase>();
        }
    }
}
