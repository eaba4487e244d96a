/*
 * Keeps its game object alive across scene loads from the moment it wakes.
 */
using UnityEngine;

public class NotDestroyObject : MonoBehaviour {

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}
}
