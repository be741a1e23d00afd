/*
 * A startup step at the end of data processing. When an error message is present, it shows an
 * error popup on the title screen whose callback quits the application, and it logs the message.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class SequenceDataPatchEnd : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.DATAPATCHEND;
            }
        }

		public override string Message { get { return "데이타 처리 완료"; } }

		public override void SetSequence ()
		{
			base.SetSequence ();

            string errormsg = string.Empty;

            if (!string.IsNullOrEmpty(errormsg))
            {
                // If the current main UI is not the title screen, the popup is skipped, but the
                // message is still logged.
                var Title = OutGameUIManager.Instance.CurMainUI_ as muTitle;

                if (Title != null)
                {
                    string title = StringLocalUtil.GetStrTable("popup_title01");
                    string msg = StringLocalUtil.GetStrTable("error01");

                    // The popup's only callback quits the application, so the user cannot continue
                    // from this error.
                    Title.OpenPopup(title, msg, () =>
                    {
                        Application.Quit();
                    });
                }

                Debug.Log(errormsg);
            }
        }
    }
}
