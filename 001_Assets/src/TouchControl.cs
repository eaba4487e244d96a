/*
 * Moves a camera from touches: one moving finger pans along world X, and two fingers step the Z
 * position by 0.005 per frame to zoom. Panning projects the finger's screen delta and the screen
 * origin at the same depth and applies the X difference.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour {
	Vector2 oldPosition1 = new Vector2();
	Vector2 oldPosition2 = new Vector2();
	Vector2 mouseDown = new Vector2();
	Vector2 mouseUp = new Vector2();
	// Update is called once per frame
	void Update () {
	if(Input.touchCount == 1){
		if(Input.GetTouch(0).phase == TouchPhase.Moved){
			Vector3 pos = new Vector3(-1*Input.GetTouch(0).deltaPosition.x,Input.GetTouch(0).deltaPosition.y,-1*transform.position.z);
			Vector3 anchorpos = new Vector3(0,0,-1*transform.position.z);
			pos = camera.ScreenToWorldPoint(pos);
			anchorpos = camera.ScreenToWorldPoint(anchorpos);
			transform.position = new Vector3(transform.position.x+(pos.x-anchorpos.x),transform.position.y,transform.position.z);
		} 

	}else if(Input.touchCount == 2){ 
		   if(Input.GetTouch(0).phase == TouchPhase.Moved||Input.GetTouch(1).phase == TouchPhase.Moved){ 
			Vector2 nowPosition1 = Input.GetTouch(0).position; 
			Vector2 nowPosition2 = Input.GetTouch(1).position;
			// A pinch is skipped while all stored coordinates are zero, so the first two-finger
			// frame only records positions.
			if(oldPosition1.x !=0||oldPosition1.y !=0||oldPosition2.x!=0||oldPosition2.y !=0) { 
				// Spreading fingers lowers z while it is above 0.5, and pinching raises it while
				// it is below 1.4. Each step is 0.005, so z can pass a bound by less than one
				// step.
				if(IsEnlarge(oldPosition1,oldPosition2,nowPosition1,nowPosition2)) { 
					if(transform.position.z>0.5f){
					transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z-0.005f);
					}
				}else{
					if(transform.position.z<1.4f){
					transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+0.005f);
					}
				} 
			} 
			oldPosition1 = nowPosition1; 
			oldPosition2 = nowPosition2; 

		  } 
		} 

	} 

	/// <summary>
	/// The spread counts only when the new finger distance is strictly larger. For example, old
	/// points (0,0) and (3,4) give 5, and a new distance of 6 returns true, while an equal distance
	/// returns false.
	/// </summary>
	bool IsEnlarge(Vector2 oP1,Vector2 oP2,Vector2 nP1,Vector2 nP2) { 
		float leng1 = Mathf.Sqrt((oP1.x-oP2.x)*(oP1.x-oP2.x)+(oP1.y-oP2.y)*(oP1.y-oP2.y)); 
		float leng2 = Mathf.Sqrt((nP1.x-nP2.x)*(nP1.x-nP2.x)+(nP1.y-nP2.y)*(nP1.y-nP2.y)); 
		if(leng1<leng2) { 
			return true;
		}
		else{
			return false;
		}
	} 
}
