using Assets.Core;
using UnityEngine;

/// <summary>
/// Tells the scene manager that this UI root exists as soon as it wakes.
/// </summary>
public class UILoadTriggle : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
	{
	    SceneManager.Instance.OnUISceneLoaded(transform);
	}
	

}
