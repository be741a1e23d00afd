/*
 * Debug component: holding F1 reports a stage success and F2 a stage failure to StageManager, each
 * once per component lifetime, since neither flag is reset.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class TEST_INGAME : MonoBehaviour {
		
		[SerializeField]
		UnityEngine.Transform			ingameRoot_;
		
		void Start () {
		}
		
		void Update () {
			if( Input.GetKey( KeyCode.F1 ) &&
					! isSuccess )
			{
				Test_Success();
			}
			
			if( Input.GetKey( KeyCode.F2 ) &&
					! isFail )
			{
				Test_Fail();
			}
		}
		
		bool isSuccess = false;
		bool isFail = false;
		
		public void Test_Success()
		{
			Debug.Log("Test_Success()");
			
			isSuccess = true;
			
			int grade = UnityEngine.Random.Range( 1, 4 );
			StageManager.Instance.OnStageSuccess( true );
		}
		
		public void Test_Fail()
		{
			Debug.Log("Test_Fail()");
			
			isFail = true;
			
			StageManager.Instance.OnStageFail();
			
		}
	}
}
