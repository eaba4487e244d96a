using UnityEngine;

/// <summary>
/// The chat screen; OpenChatView opens it on a private chat with the named player.
/// </summary>
public class ChatView : MonoBehaviour
{
	private static ChatView _instance;

	public UILabel privateName;

	public static ChatView Instance
	{
		get
		{
			if (_instance == null && MainUI.Instance != null)
			{
				_instance = MainUI.Instance.LoadUIBlock("ChatView").GetComponent<ChatView>();
			}
			return _instance;
		}
	}

	public bool Opened()
	{
		return GetComponent<UIBlock>().Opened;
	}

	public void OpenChatView(string name)
	{
		MainUI.Instance.ShowUIBlock(gameObject.name);
		privateName.text = name;
	}
}
