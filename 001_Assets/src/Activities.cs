/*
 * A Unity component whose Start and Update methods do nothing.
 */
using UnityEngine;


public class Activities : MonoBehaviour
{

	void Start () {
	
	}
	void Update () {
	
	}
}
