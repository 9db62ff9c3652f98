/*
 * Draws a frame-rate label at the top middle of the screen while Show is true, recalculating it
 * every updateInterval seconds of real time.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
	private double lastInterval;
	public float updateInterval = 0.5f;
	private int frames = 0;
	private float fps = 0;
	private GUIStyle style = new GUIStyle();
	
	private Rect pos;
	
	public bool Show; 

	void Start()
	{
		Show = true;
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		pos = new Rect(Screen.width / 2, 0, 20, 20);
	}

	void Update()
	{
		if (!Show) return;
		
		frames++;
		float timeNow = Time.realtimeSinceStartup;
		
		if (timeNow > lastInterval + updateInterval)
		{
			// For example, 15 frames over 0.6 s gives 25, and OnGUI draws any value of 20 or below
			// in red.
			fps = (float)(frames / (timeNow - lastInterval));
			frames = 0;
			lastInterval = timeNow;
		}
	}

	void OnGUI()
	{
		if (!Show) return;
		style.fontSize = 18;
		if(fps <= 20)
			style.normal.textColor = Color.red;
		else
			style.normal.textColor = Color.black;
		GUI.Label(pos, "FPS : " + fps.ToString("f2"), style);
	}
}
