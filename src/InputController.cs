/*
 * Gives one input API over mouse and touch: off Android an id is a mouse button index, and on
 * Android it is a touch index, so callers can loop over ids without branching on platform.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
	public static bool getTouchDown(int id){
		if (Application.platform != RuntimePlatform.Android) {
			return Input.GetMouseButtonDown(id);
		} else {
			// An id at or beyond the current touch count reads as not pressed instead of indexing
			// past the touches array.
			if(Input.touchCount<=id)return false;
			if(Input.touches[id].phase==TouchPhase.Began)return true;
			return false;
		}
	}
	public static bool getTouch(int id){
		if (Application.platform != RuntimePlatform.Android) {
			return Input.GetMouseButton(id);
		} else {
			if(Input.touchCount<=id)return false;
			if(Input.touches[id].phase==TouchPhase.Began)return true;
			if(Input.touches[id].phase==TouchPhase.Stationary)return true;
			if(Input.touches[id].phase==TouchPhase.Moved)return true;
			return false;
		}
	}
	public static bool getTouchUp(int id){
		if (Application.platform != RuntimePlatform.Android) {
			return Input.GetMouseButtonUp(id);
		} else {
			if(Input.touchCount<=id)return false;
			if(Input.touches[id].phase==TouchPhase.Ended)return true;
			return false;
		}
	}
	public static Vector2 getTouchPos(int id){
		if (Application.platform != RuntimePlatform.Android) {
			return Input.mousePosition;
		} else {
			// A touch that is not present reports (0,0).
			if(Input.touchCount>id)return Input.touches[id].position;
			return new Vector2(0,0);
		}
	}
}
