using UnityEngine;

// 카메라 비율 (카메라 크기 키우기)
// 콤포넌트 자체는 갯수가 많아서, 성능에 방해가 된다고 생각.
public class uCameraRatio : MonoBehaviour {
	[SerializeField] float originSize_ = 720; 

	void Start () {
	
	}
	
	void Update () {
	    Camera[] cams = FindObjectsOfType<Camera>();

        // Example: a 1080x1920 screen gives a ratio of about 0.667, so w is 720, h is 1280, and
        // the scale is (1, 1).
        float ratio = originSize_ / Screen.width;
        float w = (int)(Screen.width * ratio);
        float h = (int)(Screen.height * ratio);
        for (int i=0; i<cams.Length; i++) {
            cams[i].transform.localScale = new Vector3(w/720f, h/1280f);
        }


   }
}
