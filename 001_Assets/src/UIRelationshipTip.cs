/*
 * Tooltip holding a column of buttons, each of which sends a stored method name to a receiver
 * object. Show keeps only the first Panel child, puts the first label on the template button and
 * clones Button for each further non-empty label, tracking the widest label in _btnWidth.
 * ResetButton then stacks the Panel children and sizes their backgrounds and colliders, and
 * ShowTip places the tip near the mouse. Update fades the widgets toward _target and closes the
 * tip on an outside touch or timeout. Each OnBtnClick handler hides the tip and then calls
 * SendMessage on the receiver.
 */
using UnityEngine;
using Assets.Core.Helper;

//NGUI 好友Tips
public class UIRelationshipTip : UITooltip
{
	public static UIRelationshipTip Instance;
	public UISlicedSprite Background;
	public GameObject Panel;
	public GameObject Button;
	public UILabel ButtonText;
	/// <summary>
	/// Show fills these fields and the matching OnBtnClick handlers read them. An extra function
	/// name is only written when its label is non-empty, so an older name stays until it is
	/// overwritten.
	/// </summary>
	private GameObject _reciever;
	private string _functionName;
	private string _functionName1;
	private string _functionName2;
	private string _functionName3;
	private string _functionName4;
	private string _functionName5;
	private string _functionName6;
	private float _btnWidth;
	/// <summary>
	/// Vertical step between stacked buttons, added to _size.y once for each Panel child in
	/// ResetButton.
	/// </summary>
	private int _distance = 53;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Start()
	{
		base.Start();
	}

	void Update()
	{
		if (_current != _target)
		{
			// Lerp by deltaTime*AppearSpeed eases toward the target without landing on it exactly,
			// so values within 0.001 are snapped. Alpha is the square of the value, so 0.5 gives
			// 0.25.
			_current = Mathf.Lerp(_current, _target, Time.deltaTime * AppearSpeed);

			if (Mathf.Abs(_current - _target) < 0.001f)
				_current = _target;

			SetAlpha(_current * _current);

			// Only while fading out: scale grows from 1 at _current 1 to 1.5 at 0, and the
			// position slides from _pos toward _pos minus a quarter of _size, with y flipped.
			if (ScalingTransitions && _target < float.Epsilon)
			{
				Vector3 offset = _size * 0.25f;
				offset.y = -offset.y;
				Vector3 scale = Vector3.one * (1.5f - _current * 0.5f);
				Vector3 pos = Vector3.Lerp(_pos - offset, _pos, _current);
				_trans.localPosition = pos;
				_trans.localScale = scale;
			}
			else _trans.localScale = Vector3.one;
		}
		else if (_target < float.Epsilon)
		{
			// Once fully faded, the tip is hidden, and this repeats every frame while it stays
			// hidden.
			SetVisiable(false);
		}

		if (_target > float.Epsilon)
		{
			if (TipHideType == HideType.LoseFocus)
			{
				if (InputEx.exTouchCount() == 1)
				{
					InputEx.TouchEx t = InputEx.exGetTouch(0);
					if (t.phase == TouchPhase.Began)
					{
						Ray ray = UICamera.ScreenPointToRay(t.position);
						RaycastHit hit;

						// A single new touch that hits no collider on the UI camera's layers
						// closes the tip.
						if (!Physics.Raycast(ray, out hit, Mathf.Infinity, UICamera.cullingMask))
							ShowTip(false);
					}
				}
			}
			else if (TipHideType == HideType.TimeOut)
			{
				_hideTime -= Time.deltaTime;

				if (_hideTime < 0f) ShowTip(false);
			}
		}
	}
	
	void SetAlpha(float val)
	{
		// _widgets is refreshed at the end of Show, so buttons cloned there fade too.
		for (int i = 0, imax = _widgets.Length; i < imax; ++i)
		{
			UIWidget w = _widgets[i];
			Color c = w.color;
			c.a = val;
			w.color = c;
		}
	}

	void RemoveButton()
	{
		GameObject go = Panel.transform.GetChild(Panel.transform.childCount - 1).gameObject;

		// DestroyImmediate drops childCount at once. The while loop in Show relies on that,
		// because a deferred Destroy would leave the count unchanged and the loop would not end.
		DestroyImmediate(go);
	}

	public void Show(GameObject eventReciever, string btnTex, string functionName, string btnTex1 = null, string functionName1 = null, string btnTex2 = null, string functionName2 = null, string btnTex3 = null, string functionName3 = null, string btnTex4 = null, string functionName4 = null, string btnTex5 = null, string functionName5 = null, string btnTex6 = null, string functionName6 = null)
	{

		if (Background != null)
		{
			Transform t = Background.transform;

			while (Panel.transform.childCount > 1)
			{
				RemoveButton();
			}

			_size = t.localScale;
			_size.y = 18f;
			if (!string.IsNullOrEmpty(btnTex))
			{
				ButtonText.text = btnTex;
				_reciever = eventReciever;
				_functionName = functionName;
				
				float btnW = ButtonText.relativeSize.x * ButtonText.transform.localScale.x;

				// The first label's width plus 40 seeds _btnWidth. AddButton raises it when a
				// later label is wider, so every button gets the widest width.
				_btnWidth = btnW + 40;
			}
			if (!string.IsNullOrEmpty(btnTex1))
			{ 
				GameObject go = AddButton(btnTex1);
				UIButtonMessage btn1 = go.GetComponent<UIButtonMessage>();
				btn1.target = gameObject;
				btn1.functionName = "OnBtnClick1";
				
				_functionName1 = functionName1;
			}
			if (!string.IsNullOrEmpty(btnTex2))
			{ 
				GameObject go = AddButton(btnTex2);
				UIButtonMessage btn2 = go.GetComponent<UIButtonMessage>();
				btn2.target = gameObject;
				btn2.functionName = "OnBtnClick2";
				
				_functionName2 = functionName2;
			}
			if (!string.IsNullOrEmpty(btnTex3))
			{
				GameObject go = AddButton(btnTex3);
				UIButtonMessage btn3 = go.GetComponent<UIButtonMessage>();
				btn3.target = gameObject;
				btn3.functionName = "OnBtnClick3";
				
				_functionName3 = functionName3;
			}
			if (!string.IsNullOrEmpty(btnTex4))
			{ 
				GameObject go = AddButton(btnTex4);
				UIButtonMessage btn4 = go.GetComponent<UIButtonMessage>();
				btn4.target = gameObject;
				btn4.functionName = "OnBtnClick4";
				
				_functionName4 = functionName4;
			}
			if (!string.IsNullOrEmpty(btnTex5))
			{ 
				GameObject go = AddButton(btnTex5);
				UIButtonMessage btn5 = go.GetComponent<UIButtonMessage>();
				btn5.target = gameObject;
				btn5.functionName = "OnBtnClick5";
				
				_functionName5 = functionName5;
			}
			if (!string.IsNullOrEmpty(btnTex6))
			{
				GameObject go = AddButton(btnTex6);
				UIButtonMessage btn6 = go.GetComponent<UIButtonMessage>();
				btn6.target = gameObject;
				btn6.functionName = "OnBtnClick6";
				
				_functionName6 = functionName6;
			}

			// _size.x must be set before ResetButton, which centres the children on it. With three
			// Panel children, _size.y goes from 18 to 71, 124 and 177, placing them at y -41, -94
			// and -147. It then ends at 186 after the 9 added below.
			_size.x = _btnWidth + 30;
			ResetButton();
			_size.y += 9;
			Vector3 textSize = _size - new Vector3(10f, 10f, 0f);

			t.localScale = _size;

			ShowTip(true);
			_widgets = GetComponentsInChildren<UIWidget>();
		}
	}

	GameObject AddButton(string btnText)
	{
		GameObject go = (GameObject)GameObject.Instantiate(Button);
		go.transform.parent = Button.transform.parent;
	
		Transform trans = go.transform.FindChild("Label");
		if (trans != null)
		{
			UILabel lbl = trans.gameObject.GetComponent<UILabel>();
			lbl.text = btnText;
			float width = lbl.relativeSize.x * lbl.transform.localScale.x;

			if (width > _btnWidth - 40)
				_btnWidth = width + 40;
		}
		return go;
	}

	void ResetButton()
	{
		foreach(Transform child in Panel.transform)
		{
			_size.y += _distance;
			child.gameObject.SetActiveRecursively(true);

			Transform tran = child.FindChild("Background");
			Vector3 pos = tran.localScale;
			pos.x = _btnWidth;
			tran.localScale = pos;

			Vector3 localPos = child.localPosition;
			localPos.x = _size.x / 2;
			localPos.y = 30 - _size.y;
			child.localPosition = localPos;
			child.localScale = Vector3.one;

			BoxCollider box = child.GetComponent<BoxCollider>();
			// The collider copies the background scale, padded by 20 in x and 2 in y.
			pos.x += 20;
			pos.y += 2;
			box.size = pos;
		}
	}

	void ShowTip(bool show)
	{
		if (show)
		{
			_hideTime = HideTimeOut;
			_target = 1f;
			SetVisiable(true);

			_pos = Input.mousePosition;
			if (UICamera != null)
			{
				// Determine the position in world
				_pos.x = Mathf.Clamp01(_pos.x / Screen.width);
				_pos.y = Mathf.Clamp01(_pos.y / Screen.height);

				float size = UICamera.orthographicSize / _trans.parent.lossyScale.y;
				float activeHeight = Screen.height * 0.5f / size;
				Vector2 activeSize = new Vector2(activeHeight * _size.x / Screen.width, activeHeight * _size.y / Screen.height);

				_pos.x = Mathf.Min(_pos.x, 1f - activeSize.x);
				_pos.y = Mathf.Max(_pos.y, activeSize.y);
				
				_trans.position = UICamera.ViewportToWorldPoint(_pos);
				
				// Round the local coordinates
				_pos = _trans.localPosition;
				_pos.x = Mathf.Round(_pos.x);
				_pos.y = Mathf.Round(_pos.y);
				_trans.localPosition = _pos;
			}
			else
			{
				// Without a UI camera the clamp is done in pixels, and the point is shifted so the
				// screen centre is the origin.
				if (_pos.x + _size.x > Screen.width)
					_pos.x = Screen.width - _size.x;

				if (_pos.y - _size.y < 0f)
					_pos.y = _size.y;

				_pos.x -= Screen.width * 0.5f;
				_pos.y -= Screen.height * 0.5f;
			}
		}
		else
		{
			TipHideType = _hideType;
			_target = 0f;
			SetVisiable(false);
		}
	}

	void OnBtnClick()
	{
		ShowTip(false);
		if (_reciever)
		{
			// The tip is hidden first whether or not a receiver exists. SendMessage then calls the
			// named method on the receiver's components.
			_reciever.SendMessage(_functionName);
		}
	}

	void OnBtnClick1()
	{
		ShowTip(false);
		if (_reciever)
		{
			_reciever.SendMessage(_functionName1);
		}
	}

	void OnBtnClick2()
	{
		ShowTip(false);
		if (_reciever)
		{
			_reciever.SendMessage(_functionName2);
		}
	}

	void OnBtnClick3()
	{
		ShowTip(false);
		if (_reciever)
		{
			_reciever.SendMessage(_functionName3);
		}
	}

	void OnBtnClick4()
	{
		ShowTip(false);
		if (_reciever)
		{
			_reciever.SendMessage(_functionName4);
		}
	}

	void OnBtnClick5()
	{
		ShowTip(false);
		if (_reciever)
		{
			_reciever.SendMessage(_functionName5);
		}
	}
	
	void OnBtnClick6()
	{
		ShowTip(false);
		if (_reciever)
		{
			_reciever.SendMessage(_functionName6);
		}
	}
}
