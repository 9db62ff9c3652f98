/*
 * Updates a text label about once a second with frames divided by elapsed time, so 31 frames over
 * 1.02 s shows 30.39.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowCurFps : MonoBehaviour {

	const float updateTime = 1f;

	float frames = 0f;
	float time = 0f;

	public Text text;
	void Update () {
		if(time>=1f){
			text.text = "FPS: "+(frames/time).ToString("f2");
			time = 0f;
			frames = 0f;
		}
		time += Time.deltaTime;
		frames++;
	}
}
