/*
 * Builds and scrolls the nearby-players list as a pool of child rows. InitialList grows the pool
 * to match the data and fills only the rows from _index on, so pages appended later leave earlier
 * rows untouched. A clear call empties the pool first. Start hooks OnDragFinished to the enclosing
 * draggable panel, which then snaps a row to the top or bottom of the clipped view.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.RelationshipModule;
using Assets.Core;
using ProtoType;

//Begin 09 Relationship Part
public class PlayersNearbyList : MonoBehaviour
{
	public GameObject PlayersNearbyItem;
	/// <summary>
	/// Counts the rows already filled; it persists between calls until a clear resets it.
	/// </summary>
	private int _index = 0;
	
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
				enabled = false;
				return;
			}			
			
			_draggablePanel.onDragFinished = OnDragFinished;
			
			BoxCollider box = PlayersNearbyItem.collider as BoxCollider;			
			if (box != null && _draggablePanel.panel != null)
			{				
				Vector4 clipRange = _draggablePanel.panel.clipRange;					
				// This is the number of rows that fit in the view; for example, a 400 clip height
				// over 80-high colliders gives 5.
				_contentNum = Mathf.FloorToInt(clipRange.w / box.size.y);				
				_itemHeight = box.size.y;							
			}
		}		
	}
	
	public void InitialList(List<PlayerInfoNearby> list, bool clear)
	{
		if(clear){
			ResetItemCount(0);
			_index = 0;
		}
		// The scroll position is reset only on a clear, so appending a page keeps the current
		// scroll.
		ResetItemCount(list.Count, clear);
		
		
		//reset the nearby list position if moved 
		if(gameObject.transform.localPosition.x != 0){
			gameObject.transform.localPosition = new Vector3(0,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
			
			// The spring target is reset as well; otherwise a running spring would pull the list
			// back sideways.
			SpringPanel spr = transform.GetComponent<SpringPanel>();
			if(spr){
				spr.target = new Vector3(0,spr.target.y,spr.target.z);
			}
		}
		while(_index < list.Count)
		{
			PlayersNearbyItem temp =  transform.GetChild(_index).GetComponent<PlayersNearbyItem>();
			temp.ShowItem(list[_index]);
			++_index;
		}
	}
	
	private void ResetItemCount(int count, bool resetPos = true)
	{
		while(transform.childCount < count)
		{
			GameObject obj = NGUITools.AddChild(gameObject, PlayersNearbyItem) as GameObject;
			// Rows stack 80 apart downward by index; for example, the third child sits at y -160.
			obj.transform.localPosition = new Vector3(0, -80 * (transform.childCount - 1), 0);
		}
		
		while(count < transform.childCount)
		{
			GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
			// DestroyImmediate lowers childCount at once, whereas a deferred Destroy would leave
			// the loop condition unchanged.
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
		
		// With a 400 clip height and 80-high rows this is 160, the offset from the clip centre to
		// the middle of the top and bottom row slots.
		float halfHeight = (cr.w - _itemHeight) * 0.5f;
		
		Vector3 centerPos = ct.localPosition;
		centerPos.x += cr.x;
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
			// Projects where the drag momentum would carry the view, so the row nearest that point
			// is the one chosen.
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
			item = first;
			targetPos = centerPos;
		}
		
		// Momentum is cleared so the panel does not keep coasting against the spring.
		_draggablePanel.currentMomentum = Vector3.zero;
		
		if (item != null)
		{
			Vector3 itemPos = ct.InverseTransformPoint(item.position);
			Vector3 targetLocalPos = ct.InverseTransformPoint(targetPos);
			Vector3 post = itemPos - targetLocalPos;
			
			// Offsets on axes the panel does not scroll along are dropped.
			if (_draggablePanel.scale.x == 0f) post.x = 0f;
			if (_draggablePanel.scale.y == 0f) post.y = 0f;
			if (_draggablePanel.scale.z == 0f) post.z = 0f;
			
			SpringPanel.Begin(_draggablePanel.gameObject, ct.localPosition - post, 12f);
		}
		
	}
}
//End 09 Relationship Part
