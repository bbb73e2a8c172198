using UnityEngine;

public static class StageTouchHelper {

	public static bool IsTouchDown(out Vector2 position){
		bool result = false;
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began) {
				result = true;
				position = touch.position;
				return result;
			}
		}
		position = Vector2.zero;
		return result;
	}

	public static bool IsTouchHold(out Vector2 position){
		bool result = false;
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);
			if(touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved){
				result = true;
				position = touch.position;
				return result;
			}
		}
		position = Vector2.zero;
		return result;
	}
	
	public static bool IsTouchUp(out Vector2 position){
		bool result = false;
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);
			if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended){
				result = true;
				position = touch.position;
				return result;
			}
		}
		position = Vector2.zero;
		return result;
	}

}
