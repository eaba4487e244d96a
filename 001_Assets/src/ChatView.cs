using UnityEngine;

/// <summary>
/// The chat screen; OpenChatView opens it on a private chat with the named player.
/// </summary>
public class ChatView : MonoBehaviour
{
	public static ChatView Instance;

	public UILabel privateName;

	void Awake()
	{
		Instance = this;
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
