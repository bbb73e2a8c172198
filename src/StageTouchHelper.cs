/*
 * Classifies the first touch (index 0) of the current frame as just started, held (moving or
 * stationary) or ended or cancelled, and returns its screen position. Each check returns false and
 * Vector2.zero when there is no touch or the phase does not match, so further fingers are ignored.
 */
using UnityEngine;

public static class StageTouchHelper {

	public static bool IsTouchDown(out Vector2 position){
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began) {
				position = touch.position;
				return true;
			}
		}
		position = Vector2.zero;
		return false;
	}

	public static bool IsTouchHold(out Vector2 position){
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);
			if(touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved){
				position = touch.position;
				return true;
			}
		}
		position = Vector2.zero;
		return false;
	}
	
	public static bool IsTouchUp(out Vector2 position){
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);
			if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended){
				position = touch.position;
				return true;
			}
		}
		position = Vector2.zero;
		return false;
	}

}
