using UnityEngine;

/// <summary>
/// Toggles the status of the passed UI.
/// 
/// Use this script while passing it a game object on the left nav bar
/// that needs the default bag ui to close all other windows that are open
/// </summary>
public class UIToggleBagButton : MonoBehaviour 
{
	public string ToggleUIName = "ItemBagUI";

	public void OnClick()
	{
		// The character view is toggled first so it closes before the bag toggles.
		if(CharactorView.Instance!= null && CharactorView.Instance.Opened()){
			MainUI.Instance.ToggleUIBlock(CharactorView.Instance.gameObject.name);
		}
		
		MainUI.Instance.ToggleUIBlock(ToggleUIName);
		
	}
	
	
	
}
