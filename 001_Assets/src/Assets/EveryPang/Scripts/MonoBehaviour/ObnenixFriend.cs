// Own type missing from the first commit, written from its caller: the "Friend" page of the Obnenix SDK test screen
// (ObnenixTester lists it beside ObnenixLogin and ObnenixInvite; the base draws no buttons).
public class ObnenixFriend : ObnenixTestBase {

	public ObnenixFriend() {
		Name = "Friend";
	}
}
