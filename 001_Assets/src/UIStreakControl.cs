/*
 * Shows a combo counter and delays battle notices. Awake deactivates the object, makes the
 * AutoDisable event clear the label, and publishes Instance. Streak stores the count, and Show
 * toggles the object and replays the scale tween. StreakNotify gives ResourceMgr a coroutine that
 * calls UIMsgCenter.Notify three seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 连击显示控制器
/// </summary>
public class UIStreakControl : MonoBehaviour
{
	public static UIStreakControl Instance;

	public AutoDisable _autoDisable;
	public TweenScale _tweenScale;
	
	public UILabel _numLabel;
	int _streak;
	
	void Awake()
	{
		gameObject.SetActiveRecursively(false);
		_autoDisable.onDisableEvent += OnDisableEventCb;

		Instance = this;
	}

	// 设置连击数
	public int Streak
	{
		set
		{
			_streak = value;
		}
	}

	public void Show(bool show)
	{
		// Counts of 0 or 1 are ignored for both showing and hiding.
		if (_streak > 1)
		{
			gameObject.SetActiveRecursively(show);
			if(show)
			{
				_autoDisable.Refresh();

				_tweenScale.Reset();
				_tweenScale.Play(true);
				
				_numLabel.text = _streak.ToString();
				_numLabel.transform.localScale = Vector3.zero;
			}
		}
	}

	// 延时显示战报
	public void StreakNotify(string msg)
	{
		ResourceMgr.Instance.RunTask(DelayNotify(msg, 3.0f));
    }

	// 延迟显示战报
	IEnumerator DelayNotify(string msg, float second)
	{
		yield return new WaitForSeconds(second);
		UIMsgCenter.Notify(msg);
	}
	
	void OnDisableEventCb()
	{
		_numLabel.text = string.Empty;
	}
}
