/*
 * Keeps one child row per delayed-reward entry in a scrolling column. It resizes the children to
 * match, then resets each non-null entry into the next row.
 */
using UnityEngine;
using CProto;

public class DelayedRewardActivityList : MonoBehaviour 
{
	public GameObject ActItemObj;

	public void InitialList(ActivityRewardRecoveryInfo[] list)
	{
		// A null array leaves the rows as they are.
		if (list == null)
			return;
		ResetRewardCount(list.Length);
		int i = 0;
		foreach (ActivityRewardRecoveryInfo info in list)
		{
			if (info != null)
			{
				DelayedRewardActivityItem item = transform.GetChild(i).GetComponent<DelayedRewardActivityItem>();
				item.Reset(info);
				i++;
			}
		}

	}

	public void ResetRewardCount(int count)
	{
		//增加
		while (transform.childCount < count)
		{
			GameObject obj = NGUITools.AddChild(gameObject, ActItemObj);
			// Rows step down 175 units: the first at y 0, the second at -175, the third at -350.
			obj.transform.localPosition = new Vector3(0, -175 * (transform.childCount - 1), 0);
		}

		while (count < transform.childCount)
		{
			GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
			DestroyImmediate(obj);
		}

		UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
		panel.ResetPosition();

	}
}
