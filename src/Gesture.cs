/*
 * Detects single-finger swipes each frame by keeping the touch's start position and, when the
 * finger lifts, letting the larger axis of movement decide which direction is printed.
 */
using UnityEngine;

public class Gesture : MonoBehaviour {

	Vector2 screenPos = new Vector2();
	
	enum FingerTouchType{
		type_LeftMove,
		type_RightMove,
		type_UpMove,
		type_DownMove,
	}

	void FingerTouch(){
		if (Input.touchCount<=0)
			return;

		if (Input.touchCount == 1) {
			if (Input.touches [0].phase == TouchPhase.Began) {
				screenPos = Input.touches [0].position;
			} else if (Input.touches [0].phase == TouchPhase.Moved) {
			}
			if (Input.touches [0].phase == TouchPhase.Ended && Input.touches [0].phase != TouchPhase.Canceled) {
				Vector2 touchPos = Input.touches [0].position;
				switch (CheckTouch(screenPos,touchPos)) {
				case FingerTouchType.type_LeftMove:
					print ("Left");
					break;
				case FingerTouchType.type_RightMove:
					print ("Right");
					break;
				case FingerTouchType.type_UpMove:
					print ("Up");
					break;
				case FingerTouchType.type_DownMove:
					print ("Down");
					break;
				default:
					break;
				}

			}
		} else if (Input.touchCount>1) {
		}
	}

	/// <summary>
	/// Equal horizontal and vertical movement falls to the vertical branch, and Unity screen y
	/// grows upward; start (100,200) to end (40,220) gives |dx| 60 over |dy| 20 with start.x
	/// larger, so Left, while no movement at all gives Up.
	/// </summary>
	FingerTouchType CheckTouch(Vector2 start,Vector2 end){
		if(Mathf.Abs(start.x - end.x) > Mathf.Abs(start.y - end.y)){
			if(start.x>end.x){
				return FingerTouchType.type_LeftMove;
			}else{
				return FingerTouchType.type_RightMove;
			}
		}else{
			if(start.y > end.y){
				return FingerTouchType.type_DownMove;
			}else{
				return FingerTouchType.type_UpMove;
			}
		}
	}
	void Update () {
		FingerTouch ();
	}
}
