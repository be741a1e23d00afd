using UnityEngine;

public class ButtonTest : MonoBehaviour
{
	[SerializeField]
	private GameObject uiButton_;
	public bool testNow_ = false;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(testNow_)
		{
			// Cleared first so the click is sent once per time the flag is set.
			testNow_ = false;
			uiButton_.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
