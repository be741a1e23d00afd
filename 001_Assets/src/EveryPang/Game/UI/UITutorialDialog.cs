/*
 * Shows a tutorial prefab loaded by id, with localized text for the current page. For image
 * tutorials the OK button pages forward and closes on the last page; for animation tutorials it
 * closes at once. Closing stores a PlayerPrefs flag for the tutorial id, and DisableEnd destroys
 * the instance.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class UITutorialDialog : UIDialogBase
	{
		public Transform tutorialRoot;
		public UILabel tutorialLabel;
		public UILabel okButtonLabel;

		private int _skipFlag = 0;
		public UITutorialBase tutorial { get; private set; }

		protected override void Update()
		{
			base.Update();
			// Every Enable(true) sets _skipFlag to 1 and this class never clears it, so from then
			// on Update skips the endTutorial polling, and EnableEnd makes the buttons selectable
			// instead.
			if(_skipFlag == 1) { return; }
			_stepTime += Time.deltaTime;

			if(!isEnableSelectable)
			{
				// While polling runs, selection follows tutorial.endTutorial in both directions.
				if(tutorial.endTutorial)
				{
					EnableSelectable(true);
				}
			}
			else
			{
				if(!tutorial.endTutorial)
				{
					EnableSelectable(false);
				}
			}
		}

		protected override void EnableEnd()
		{
			if( _skipFlag == 1 ) {
				EnableSelectable(true);
			}
		}

		protected override void DisableEnd()
		{
			if(tutorial != null)
			{
				// The instance is destroyed so the next Enable builds a fresh one.
				Destroy(tutorial.gameObject);
				tutorial = null;
			}

			base.DisableEnd();
		}

		protected override void OnEscapeClick()
		{
			OnOkButtonDown();
		}

		// ##### Event
		public void OnOkButtonDown()
		{
			if(!isEnable)
			{
				return;
			}
			if(!isEnableSelectable)
			{
				return;
			}


			// Animation tutorials close on the first OK.
			if(tutorial.type == UITutorialBase.Type.ANIMATION)
			{
				Enable(false);
				return;
			}

			var tutorialImage = tutorial.GetComponent<UITutorialImage>();
			// Image tutorials move to the next page and refresh both texts until the last page,
			// where OK closes the dialog.
			if(tutorialImage.currentPage < tutorialImage.maxPage)
			{
				tutorialImage.NextPage();
				SetTutorialText();
				SetOkButtonText();
			}
			else
			{
				Enable(false);
			}
		}

		// ##### Implementation
		public override void Enable(bool enable_)
		{
			// Needs an existing tutorial, because its id is reused for the call.
			Enable(enable_, tutorial.tutorialId);
		}

		public void Enable(bool enable_, int tutorial_id)
		{
			base.Enable(enable_);
			if(isEnable)
			{
				// The prefab path comes from the id: id 3 loads "Common/Tutorial/UITutorial-3".
				var tutorialObject = Instantiate(Resources.Load<GameObject>(string.Format("Common/Tutorial/UITutorial-{0}", tutorial_id)));
				tutorialObject.transform.SetParent(tutorialRoot);
				tutorialObject.transform.localPosition = Vector3.zero;
				tutorialObject.transform.localScale = Vector3.one;
				tutorial = tutorialObject.GetComponent<UITutorialBase>();
				tutorial.Init();

				SetTutorialText();
				SetOkButtonText();
				_skipFlag = 1;
			}
			else
			{
				// Closing records the key "Tutorial_{id}" with the value 1.
				PlayerPrefs.SetInt(string.Format("Tutorial_{0}", tutorial_id), 1);
			}
		}

		private void SetTutorialText()
		{
			if(tutorial.type == UITutorialBase.Type.ANIMATION)
			{
				tutorialLabel.text = OutGame.StringLocalUtil.GetStrTable(string.Format("tuto_popup_{0}_1", tutorial.textId));
			}
			else
			{
				int currentPage = tutorial.GetComponent<UITutorialImage>().currentPage;
				// The text key combines textId and the page: textId 2 on page 1 gives
				// "tuto_popup_2_1". Animation tutorials always use the page 1 key.
				tutorialLabel.text = OutGame.StringLocalUtil.GetStrTable(string.Format("tuto_popup_{0}_{1}", tutorial.textId, currentPage));
			}
		}

		private void SetOkButtonText()
		{
			if(tutorial.type == UITutorialBase.Type.ANIMATION)
			{
				okButtonLabel.text = OutGame.StringLocalUtil.GetStrTable("ingame_06");
			}
			else
			{
				var tutorialImage = tutorial.GetComponent<UITutorialImage>();
				// Pages before the last get one button text and the last page gets the other,
				// which is also the animation tutorial's text.
				if(tutorialImage.currentPage < tutorialImage.maxPage)
				{
					okButtonLabel.text = OutGame.StringLocalUtil.GetStrTable("ingame_05");
				}
				else
				{
					okButtonLabel.text = OutGame.StringLocalUtil.GetStrTable("ingame_06");
				}
			}
		}
	}
}
