/// <summary>
/// Text input of the chat-style panels (gift code, phone, trumpet, relationship box).
/// </summary>
public class ChatUIInput : UIInput
{
}
