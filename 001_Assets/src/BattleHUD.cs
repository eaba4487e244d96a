/*
 * Shows floating combat numbers, text and icons. Each Add call creates an NGUI widget under this
 * object and wraps it in an Entry, which Create reuses from mUnused when one is available. Entries
 * stay in mList, sorted by when they start moving. Every frame, Update animates each entry by its
 * age, deletes the ones that have expired and stacks the rest vertically so they don't overlap.
 * Delete sends emptied entries back to mUnused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飘浮字的样式
/// </summary>
public class BattleHUD : MonoBehaviour
{
	public UIAtlas SpriteAtlas;									//加载图标的Atlas资源
	
	public UIFont NormalNumber;									//常规攻击字体
	public Vector2 NormalSize;									//常规攻击字号
	public UIFont CriticalNumber;								//暴击攻击或者治疗字体
	public Vector2 CriticalSize;								//暴击、治疗字号
	public Color HitColor;										//攻击颜色
	public Color HealColor;										//治疗颜色

	public UIFont TextFont;										//文字字体
	public Color TextColor;										//文字颜色
	public Color TextOutlineColor;								//文字外框颜色

	public AnimationCurve offsetCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(3.0f, 40.0f));
	public AnimationCurve alphaCurve  = new AnimationCurve(new Keyframe(1.0f, 1.0f), new Keyframe(3.0f, 0.0f));

	public float Duration;
	int counter;

	/// <summary>
	/// One floating item: time is its creation moment, stay is the wait before the curves start,
	/// offset is the current curve height, and scale multiplies size for the pop-in animation.
	/// </summary>
	protected class Entry
	{
		public float time;
		public float stay;
		public float offset;
		public UIWidget widget;
		public bool enlarge;
		public float scale;
		public Vector2 size=new Vector2(0,0);
		/// <summary>
		/// The curves are evaluated against this moment, so an entry's age is negative until its
		/// stay has passed.
		/// </summary>
		public float movementStart { get { return time + stay; } }
	}

	List<Entry> mList = new List<Entry>();
	List<Entry> mUnused = new List<Entry>();

	/// <summary>
	/// Sorts by ascending movementStart, so the end of mList holds the entries that started moving
	/// most recently.
	/// </summary>
	static int Comparison (Entry a, Entry b)
	{
		if (a.movementStart < b.movementStart) return -1;
		if (a.movementStart > b.movementStart) return 1;
		return 0;
	}
	
	/// <summary>
	/// Whether the battle HUD is currently visible.
	/// </summary>

	public bool isVisible { get { return mList.Count > 0; } }

	void Start () { }
	
	/// <summary>
	/// Create a new entry on the battle HUD.
	/// </summary>

	Entry Create (UIWidget widget)
	{
		// Takes the last released entry; its old widget was destroyed in Delete, so the new widget
		// is attached and the animation fields are reset.
		if (mUnused.Count > 0)
		{
			Entry ent = mUnused[mUnused.Count - 1];
			mUnused.RemoveAt(mUnused.Count - 1);
			
			ent.time = Time.realtimeSinceStartup;
			ent.enlarge=true;
			ent.scale=0;

			ent.widget = widget;
			ent.widget.depth = NGUITools.CalculateNextDepth(gameObject);
			ent.widget.gameObject.active=true;
			ent.offset = 0;
			ent.widget.depth=20;
			ent.widget.cachedTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			mList.Add(ent);
			return ent;
		}

		Entry ent2 = new Entry();
		ent2.time = Time.realtimeSinceStartup;
		ent2.widget = widget;
		ent2.widget.name=counter.ToString();
		ent2.widget.depth = 20;
		ent2.enlarge=true;
		ent2.scale=0;
		ent2.widget.cachedTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		mList.Add(ent2);
		counter++;
		return ent2;
	}

	/// <summary>
	/// Clean up and delete the entry.
	/// </summary>

	void Delete (Entry ent)
	{
		mList.Remove(ent);
		mUnused.Add(ent);
		
		ent.widget.gameObject.active = false;
		UnityEngine.Object.Destroy(ent.widget.gameObject);
		ent.widget = null;
	}
	
	/// <summary>
	/// Spawn a new sprite and have it float away.
	/// </summary>
	
	public void AddSprite (string spriteName, float sizeX, float sizeY)
	{
		if (!enabled) return;
		
		UISprite sp = NGUITools.AddSprite(gameObject, SpriteAtlas, spriteName);
		
		Entry ent = Create(sp);
		
		ent.stay = Duration;
		ent.size.x=sizeX;
		ent.size.y=sizeY;

		mList.Sort(Comparison);
	}

	/// <summary>
	/// Spawn an animated number.
	/// </summary>
	
	public void AddHit (int number)
	{
		UILabel lb=AddLabel(number.ToString(), NormalNumber, NormalSize, HitColor);
		if(lb) {
			lb.effectStyle = UILabel.Effect.Outline;
			lb.effectColor = Color.black;
		}
	}

	public void AddHeal(int number) {
		AddLabel("+"+number.ToString(), NormalNumber, NormalSize, HealColor);
	}

	public void AddCriticalHit (int number)
	{
		AddLabel(number.ToString(), CriticalNumber, CriticalSize, Color.white);
	}
	
	/// <summary>
	/// Spawn an animated text.
	/// </summary>
	public void AddText (string text)
	{
		UILabel lb=AddLabel(text, TextFont, new Vector2(30,30), TextColor);
		if(lb) {
			lb.effectStyle=UILabel.Effect.Outline;
			lb.effectColor=TextOutlineColor;
		}
	}
	
	/// <summary>
	/// Spawn an animated label.
	/// </summary>
	
	UILabel AddLabel (string text, UIFont font, Vector2 size, Color color)
	{
		if (!enabled) return null;
		
		UILabel lbl = NGUITools.AddWidget<UILabel>(gameObject);
		lbl.font = font;
		lbl.text = text;
		lbl.color = color;
		
		Entry ent = Create(lbl);
		
		ent.stay = Duration;
		ent.size=size;
	
		mList.Sort(Comparison);
		
		return lbl;
	}
	
	void OnDisable ()
	{
		// Walks backwards so RemoveAt doesn't shift entries not yet visited; widgets are only
		// hidden, and Update turns the remaining ones back on.
		int i = mList.Count;
		while (i > 0)
		{
			Entry ent = mList[--i];
			
			if (ent.widget != null) ent.widget.enabled = false;
			else mList.RemoveAt(i);
		}
	}
	
	void Update ()
	{
		float time = Time.realtimeSinceStartup;
		
		Keyframe[] keys1 = offsetCurve.keys;
		Keyframe[] keys2 = alphaCurve.keys;
		// An entry is deleted once its age passes the later of the two curves' last keys: 3
		// seconds with the default curves.
		float max1 = keys1[keys1.Length - 1].time;
		float max2 = keys2[keys2.Length - 1].time;
		float max = Mathf.Max(max1, max2);
		
		int i = mList.Count;
		while (i > 0)
		{
			Entry ent = mList[--i];

			float age = time - ent.movementStart;
			
			ent.offset = offsetCurve.Evaluate(age);
			ent.widget.alpha = alphaCurve.Evaluate(age);
			// Pop-in: scale grows by 8 per second until it passes 1.5 (about 0.19 s), then jumps
			// to 1.2 and shrinks to 1, so a 30x30 size settles at 30.
			if(ent.enlarge){
				ent.scale+=Time.deltaTime*8;
				if(ent.scale>1.5) {
					ent.scale=1.2f;
					ent.enlarge=false;
				}
			}else{
				ent.scale-=Time.deltaTime*8;
				if(ent.scale<1f) {
					ent.scale=1f;
				}
			}
			ent.widget.cachedTransform.localScale = new Vector3(ent.size.x*ent.scale, ent.size.y*ent.scale, 1);
			
			
			if (age > max) Delete(ent);
			else ent.widget.enabled = true;
		}
		
		// Stacking starts from the newest entry: each widget sits at the larger of its own offset
		// and the top of the one below, then depth grows by its rounded height. For example, a
		// newest entry with offset 0 and height 30 sits at y 0, so an older entry with offset 10
		// is pushed up to y 30.
		float depth = 0;
		
		i = mList.Count;
		
		while (i > 0)
		{
			Entry ent = mList[--i];

			depth = Mathf.Max(depth, ent.offset);
			ent.widget.cachedTransform.localPosition = new Vector3(0, depth, -10f);
			depth += Mathf.Round(ent.widget.cachedTransform.localScale.y);
		}
	}
}
