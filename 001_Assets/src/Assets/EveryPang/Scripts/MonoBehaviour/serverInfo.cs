// Own type missing from the first commit, written from its caller: the user the Obnenix SDK test screen's
// "Server Login" (ObnenixLogin) signs in with and sends its requests as, apart from the game's UserInfoManager.
using EveryPang.OutGame;

public class serverInfo : DummyUserinfo {

	public static serverInfo Instance {
		get { return mInstance; }
	}
	static readonly serverInfo mInstance = new serverInfo();

	public serverInfo() : base(0, 0) {
	}

	public bool IsLogin {
		get;
		set;
	}
}
