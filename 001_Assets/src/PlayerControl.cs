/*
 * Moves the object along world X at direct times speed each frame and wraps it to the opposite
 * edge of the -10 to 10 band, optionally dragging bindCamera along on X.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	
	public float speed;
	public int direct;
	public bool controlCam=false;
	public GameObject bindCamera;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	float moveRang=10;
	void Update () {
		float move=direct*speed*Time.deltaTime;
		transform.Translate(Vector3.right*move,Space.World);
		// A direct of 1 wraps only at the right edge; any other value checks only the left edge.
		// For example, x 10.2 with direct 1 jumps to -10.
		if(direct==1){
			if(transform.position.x>moveRang)
				transform.position=new Vector3(-1*moveRang,transform.position.y,transform.position.z);
		}
		else{
			if(transform.position.x<-1*moveRang)
				transform.position=new Vector3(moveRang,transform.position.y,transform.position.z);
		}
		if(controlCam){
			bindCamera.transform.position=new Vector3(transform.position.x,bindCamera.transform.position.y,bindCamera.transform.position.z);	
		}
	}
}
