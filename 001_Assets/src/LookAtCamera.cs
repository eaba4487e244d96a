/*
 * Turns the object toward or away from a camera every frame.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
	
	public Transform cameraToLookAt;
	public bool billBorad;
	// Use this for initialization
	void OnEnable()
	{
		if(cameraToLookAt == null)
		{
			cameraToLookAt = Camera.main.transform;

		}
	}

	void OnDisable()
	{
		cameraToLookAt = null;
	}

	// Update is called once per frame
	void Update()
	{
		if(billBorad)
		{
			// Zeroing x and z leaves only the height gap, so the object turns about its vertical
			// axis alone.
			Vector3 v = cameraToLookAt.position - transform.position; 
	    	v.x = v.z = 0.0f; 
	     	transform.LookAt( cameraToLookAt.position - v );

		}
		else
		{
			// Aims at the camera's mirror point, so the forward axis faces away from the camera.
			transform.LookAt(2 * transform.position - cameraToLookAt.position);

		}

	
	}
}
