namespace EveryPang.OutGame
{
	// 공지(notice_list) msg_type : 로비에서 띄우는 공지는 이미지 공지(10 이상)부터
	public enum PopupType
	{
		ChatMega300 = 10,
	}
}
