// Own type missing from the first commit, written from its caller: the "Invite" page of the Obnenix SDK test screen
// (ObnenixTester lists it beside ObnenixLogin and ObnenixFriend; the base draws no buttons).
public class ObnenixInvite : ObnenixTestBase {

	public ObnenixInvite() {
		Name = "Invite";
	}
}
