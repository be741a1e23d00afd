using UnityEngine;
using EveryPang.OutGame;

public class ChapterOpenEffect : MonoBehaviour
{
	public bool testNow_ = false;
	public int chapterId_ = 2;
	public MapChapterLock chapterLock_;
	Coroutine co_;

	// Update is called once per frame
	void Update ()
	{
		if(testNow_)
		{
			testNow_ = false;
			chapterLock_.InitActive(chapterId_);

			// Stop the previous run first so repeated toggles never overlap two open effects.
			if(co_ != null)
			{
				StopCoroutine(co_);
			}
			co_ = StartCoroutine(chapterLock_.Co_StartChapterOpenEffect());
		}
	}
}
