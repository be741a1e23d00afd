using UnityEngine;

namespace EveryPang.Game
{
	// 챕터 배경 (LHH/BG/ChapterNN): 캐릭터와 동물이 설 자리
	public class BGChapterBase : MonoBehaviour
	{
		public Transform characterRoot;
		public Transform[] animalGroundRoots;
		public Transform[] animalTopRoots;
	}
}
