/*
 * Puts the Texture set in the inspector on this object's UITexture at start, and logs an error if
 * either one is missing.
 */
using UnityEngine;

public class NewLoginTexture : MonoBehaviour
{
	public Texture Texture;
	void Start () 
	{
		UITexture m= GetComponent<UITexture>();
		if(m==null || Texture==null)
		{
			Debug.LogError("NewLoginTexture null");
			return;
		}
		m.mainTexture=Texture;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
