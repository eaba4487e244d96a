/*
 * On click, if Tips is not null and the component is enabled, makes the shared UITextTip hide
 * after `time` seconds. It then shows either the localized Tips string or Text, prefixed with an
 * NGUI white colour tag.
 */
using UnityEngine;

/// <summary>
/// 悬停在物体上的信息提示
/// </summary>
public class UITipObject : MonoBehaviour
{
	public string Tips;                  // 需要显示的文字
	public string Text;                  // 需要显示的文字
	public bool Localized = true;						// 是否是本地化字符串，如果是则使用 Tips 的值去获取本地化字符串，否则直接显示 Text
	public float time = 1f;
	
	private void OnClick()
	{
		if (Tips != null && enabled)
		{
			UITextTip.Instance.TipHideType = UITooltip.HideType.TimeOut;
			UITextTip.Instance.HideTimeOut = time;							
			if (Localized)
				UITextTip.Instance.ShowText("[FFFFFF]" + Localization.GetString(Tips));
			else
				UITextTip.Instance.ShowText("[FFFFFF]" + Text);
		}
	}
}
