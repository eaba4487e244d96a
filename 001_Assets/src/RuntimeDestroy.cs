using UnityEngine;

/// <summary>
/// Removes its GameObject on the first frame it runs.
/// </summary>
public class RuntimeDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {

        Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
