// Own type missing from the first commit, written from its callers: one test page of the Obnenix SDK test screen
// (ObnenixTestBase implements it; ObnenixTester shows each page's Name and draws the chosen one).
public interface IObnenixTestFunc {

	string Name {
		get;
	}

	void OnDrawGUI();
}
