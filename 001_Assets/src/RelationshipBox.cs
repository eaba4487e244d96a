/*
 * A reusable input dialog. ShowBox stores a receiver and method names and toggles the box's
 * visibility. The OK and Cancel buttons pass the symbol-stripped input text to those methods
 * through SendMessage.
 */
using UnityEngine;

public class RelationshipBox : MonoBehaviour
{
	public static RelationshipBox Instance;
	
	public UILabel Title;
	public ChatUIInput input;
	
	private GameObject	_eventReicever;
	private string		_functionOK;
	private string		_functionCancel;
	
	public string InputText
	{
		get
		{
			return NGUITools.StripSymbols(input.text);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Instance stays null until Start has run.
		Instance = this;
	}
	
	public void ShowBox(string title, GameObject eventReceiver, string functionOK, string functionCancel = null)
	{
		Title.text = title;
		
		_eventReicever = eventReceiver;
		_functionOK = functionOK;
		_functionCancel = functionCancel;		
		
		// This toggles visibility, so calling ShowBox while the box is visible hides it.
		Show(!gameObject.active);
	}
	
	/// <summary>
	/// OK does not hide the box; only Cancel or another Show call does.
	/// </summary>
	void OnBtnOKClick()
	{
		if (_eventReicever)			
		{		
			_eventReicever.SendMessage(_functionOK, InputText);		
		}
	}
	
	void OnBtnCancelClick()
	{
		Show(false);
		
		if (_eventReicever && !string.IsNullOrEmpty(_functionCancel))	
		{
			_eventReicever.SendMessage(_functionCancel, InputText);
		}			
	}
	
	public void Show(bool show)
	{
		gameObject.SetActiveRecursively(show);
		input.selected = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
