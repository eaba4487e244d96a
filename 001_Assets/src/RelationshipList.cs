/*
 * Builds the friends-style relationship list from a pool of child rows and snaps it after drags.
 * InitialList resizes the pool to the list length and refills every row in four passes. This
 * groups entries by InList and Online regardless of their input order. Start attaches
 * OnDragFinished to the enclosing draggable panel and measures how many rows fit in the clip area.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.RelationshipModule;
using Assets.Core;

// Begin 09 Relationship Part
public class RelationshipList : MonoBehaviour
{
	public GameObject RelationshipItem;
	
	private UIDraggablePanel	_draggablePanel;
	private int				_contentNum;
    private float				_itemHeight;
										
	// Use this for initialization
	void Start ()
	{
		if (_draggablePanel == null)
		{
			// Scroll view
			_draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);							
			if (_draggablePanel == null)
			{
				// Without an enclosing panel, the component disables itself and no drag snapping
				// is set up.
				enabled = false;
				return;
			}			
			
			_draggablePanel.onDragFinished = OnDragFinished;
			
			BoxCollider box = RelationshipItem.collider as BoxCollider;			
			if (box != null && _draggablePanel.panel != null)
			{				
				Vector4 clipRange = _draggablePanel.panel.clipRange;					
				_contentNum = Mathf.FloorToInt(clipRange.w / box.size.y);				
				_itemHeight = box.size.y;							
			}
		}		
	}
	
	public void InitialList(List<PlayerInfoFriend> list, bool resetPosition)
	{
		// Whether the scroll position resets is left to the caller.
		ResetItemCount(list.Count, resetPosition);		
		
		//reset the list position if moved;
		if(gameObject.transform.localPosition.x != 0){
			gameObject.transform.localPosition = new Vector3(0,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
			
			SpringPanel spr = transform.GetComponent<SpringPanel>();
			if(spr){
				spr.target = new Vector3(0,spr.target.y,spr.target.z);
			}
		}
		

		// i is the next row to fill. The four passes cover every InList/Online combination, so
		// each entry gets exactly one row and i ends at list.Count. For example, [A in/offline, B
		// out/online, C in/online] displays C, B, A.
		int i = 0;
		foreach (PlayerInfoFriend info in list)
		{
			if (info.InList && info.Online)
			{
				RelationshipItem relationshipItem = transform.GetChild(i).GetComponent<RelationshipItem>();
				relationshipItem.ShowItem(info);
				++i;
			}
		}	
		
		foreach (PlayerInfoFriend info in list)
		{
			if (!info.InList && info.Online)
			{
				RelationshipItem relationshipItem = transform.GetChild(i).GetComponent<RelationshipItem>();
				relationshipItem.ShowItem(info);
				++i;
			}
		}	
		
		foreach (PlayerInfoFriend info in list)
		{
			if (info.InList && !info.Online)
			{
				RelationshipItem relationshipItem = transform.GetChild(i).GetComponent<RelationshipItem>();
				relationshipItem.ShowItem(info);
				++i;
			}
		}	
		
		foreach (PlayerInfoFriend info in list)
		{
			if (!info.InList && !info.Online)
			{
				RelationshipItem relationshipItem = transform.GetChild(i).GetComponent<RelationshipItem>();
				relationshipItem.ShowItem(info);
				++i;
			}
		}	
	}
	
	private void ResetItemCount(int count, bool resetPos)
	{
		while(transform.childCount < count)
		{
			GameObject obj = NGUITools.AddChild(gameObject, RelationshipItem) as GameObject;
			// Rows stack 40 apart downward; for example, the fourth child sits at y -120.
			obj.transform.localPosition = new Vector3(0, -40 * (transform.childCount - 1), 0);
		}
		
		while(count < transform.childCount)
		{
			GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
			// Immediate destruction keeps childCount in step with the loop condition.
			DestroyImmediate(obj);
		}
		
		if (resetPos)
		{
			// Reset our position
			UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
			drag.ResetPosition();
		}
	}
	
	private void OnDragFinished()
	{
		if (_draggablePanel.panel == null || transform.childCount == 0) return;
		
		// Calculate the bounds
		Vector4 cr = _draggablePanel.panel.clipRange;
		Transform ct = _draggablePanel.panel.cachedTransform;
		
		// Half the clip height minus one row: the distance from the clip centre to the top and
		// bottom row slots.
		float halfHeight = (cr.w - _itemHeight) * 0.5f;
		
		Vector3 centerPos = ct.localPosition;
		centerPos.x += cr.x;
		// centerPos is the top slot and termPos the bottom slot, both converted to world space so
		// they can be compared with row positions.
		centerPos.y += cr.y + halfHeight;
		centerPos = ct.parent.TransformPoint(centerPos);
		Vector3 termPos = ct.localPosition;
		termPos.x += cr.x;
		termPos.y += cr.y - halfHeight;
		termPos = ct.parent.TransformPoint(termPos);
		
		
		Transform item = null;
		Vector3 targetPos = Vector3.zero;		
		Transform first = transform.GetChild(0);
		Transform last = transform.GetChild(transform.childCount - 1);
		
		if (transform.childCount > _contentNum)
		{
			float minDist = float.MaxValue;
			
			targetPos = centerPos;
			// The target is offset by momentum so the row chosen is the one the drag was heading
			// toward.
			Vector3 foutCorners = targetPos - _draggablePanel.currentMomentum * (_draggablePanel.momentumAmount * 0.1f);
			int idx = 0;
			for (int i = 0, imax = transform.childCount; i < imax; ++i)
			{
				Transform t = transform.GetChild(i);
				float sqrDist = Vector3.SqrMagnitude(t.position - foutCorners);
				
				if (sqrDist < minDist)
				{
					minDist = sqrDist;
					item = t;
					idx = i;
				}
			}
			// If the setter is at the end, then just snap to it
			if (transform.childCount - idx < _contentNum)
			{
				item = last;
				targetPos = termPos;
			}
		}		
		else if (transform.childCount > 0)
		{
			// Lists that fit entirely always snap their first row to the top slot.
			item = first;
			targetPos = centerPos;
		}
		
		_draggablePanel.currentMomentum = Vector3.zero;
		
		if (item != null)
		{
			Vector3 itemPos = ct.InverseTransformPoint(item.position);
			Vector3 targetLocalPos = ct.InverseTransformPoint(targetPos);
			Vector3 post = itemPos - targetLocalPos;
			
			if (_draggablePanel.scale.x == 0f) post.x = 0f;
			if (_draggablePanel.scale.y == 0f) post.y = 0f;
			if (_draggablePanel.scale.z == 0f) post.z = 0f;
			
			// Springs the panel by the computed offset with strength 12.
			SpringPanel.Begin(_draggablePanel.gameObject, ct.localPosition - post, 12f);
		}
		
	}
}
// End 09 Relationship Part
