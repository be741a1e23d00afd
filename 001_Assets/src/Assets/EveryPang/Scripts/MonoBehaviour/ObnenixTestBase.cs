/*
 * Base for tester panels. Subclasses set Name, override OnDrawGUI, draw buttons with DrawButton
 * and can pass DefaultCallback to SDK calls so results land in the static lastResult, which
 * OnDrawLastResult prints.
 */
using UnityEngine;
using Midavex.SDK;

public class ObnenixTestBase : IObnenixTestFunc {

	// 테스터 로그
	public static Midavex.SDK.KGResult lastResult { get; set; }

	public static void OnDrawLastResult(){
		if( lastResult != null ) {
			GUILayout.Label("Code : "+ lastResult.code);
			GUILayout.Label("description : "+ lastResult.description);
			GUILayout.Label("message : "+ lastResult.message);
			GUILayout.Label("isSuccess : "+ lastResult.isSuccess);
		}
	}

	public ObnenixTestBase() {
	}

	public virtual string Name {
		get;
		protected set;
	}
	public virtual void OnDrawGUI() {

	}

	protected virtual bool DrawButton(string str) {
		// Each button is a tenth of the screen height.
		return GUILayout.Button(str, GUILayout.Height(Screen.height*0.1f));
	}

	protected virtual void DefaultCallback(Midavex.SDK.KGResult result) {
		lastResult = result;
	}
}
