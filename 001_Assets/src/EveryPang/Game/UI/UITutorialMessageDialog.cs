/*
 * Types a message into the label one character per messageDelayTime, starting after the dialog
 * finishes opening. The first close press completes the text at once; a press with the text
 * complete starts the out-game load and sends a request.
 */
using UnityEngine;
using EveryPang.OutGame;

namespace EveryPang.Game
{
	public class UITutorialMessageDialog : UIDialogBase
	{
		public UILabel messageLabel;
		public float messageDelayTime;

		private string _message;
		private int _messageCursor;
		private float _messageTime;
		private bool _isMessageAnimation;


		protected override void EnableEnd()
		{
			base.EnableEnd();

			_isMessageAnimation = true;
		}

		protected override void Update()
		{
			base.Update();

			if(_isMessageAnimation)
			{
				_messageTime += Time.deltaTime;
				if(_messageTime >= messageDelayTime)
				{
					// The cursor starts at 1, so the first tick shows one character. For "Hi" with
					// a delay of 0.1, "H" appears at 0.1 s and "Hi" at 0.2 s, where the typing
					// stops.
					messageLabel.text = _message.Substring(0, _messageCursor);

					if(messageLabel.text.Length >= _message.Length)
					{
						_isMessageAnimation = false;
					}
					else
					{
						_messageCursor++;
						// Subtracting the delay, rather than zeroing the time, keeps leftover
						// time, so the pace holds at low frame rates.
						_messageTime -= messageDelayTime;
					}
				}
			}
		}


		// ##### Event
		public void OnCloseButtonDown()
		{
			if(messageLabel.text.Length >= _message.Length)
			{
				LoadingManager.OutGameLoad(1, true);
				WWWRequest.Requestcheck_d( "Stage0_end", (IUserInfo)null, (System.Action)null);
			}
			else
			{
				_isMessageAnimation = false;
				messageLabel.text = _message;
				_messageCursor = _message.Length;
			}
		}

		// ##### Implementation
		public void Enable( bool enable_, string message_) 
		{
			base.Enable(enable_);
			
			if(isEnable)
			{
				messageLabel.text = string.Empty;
				
				_message = message_;
				_messageCursor = 1;
				_messageTime = 0f;
				// Typing stays off until EnableEnd turns it on.
				_isMessageAnimation = false;
			}
		}
	}
}
