namespace EveryPang.OutGame
{
	// 럭키 캡슐 연출 : 자동차 뽑기 연출과 같음 - 캡슐이 흔들리는 트윈을 재생하고 정해진 시간 뒤 캡슐이 열리면 콜백, GachaStop 으로 처음 상태로
	public class UILuckyCapsuleObject : UIGachaCarObject
	{
	}
}
