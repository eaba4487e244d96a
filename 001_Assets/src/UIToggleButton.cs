using UnityEngine;

/// <summary>
/// Toggles the status of the passed UI.
/// </summary>
public class UIToggleButton : MonoBehaviour
{
	public string ToggleUIName;

	/// <summary>
	/// ToggleUIName must match a block name MainUI knows.
	/// </summary>
	public void OnClick()
	{
		MainUI.Instance.ToggleUIBlock(ToggleUIName);
	}


	
}
