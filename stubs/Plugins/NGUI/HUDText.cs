// Stand-in for NGUI's HUDText add-on: floating text and sprite bubbles. Each added entry shows as a
// child label or sprite for stayDuration seconds on the frame clock and is then removed; while
// maxShowing entries are on screen, newer ones wait their turn.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    public float stayDuration = 2f;
    public int maxShowing = 3;

    private class Entry
    {
        public string text;
        public string spriteName;
        public UIFont font;
        public Vector2 size;
        public Color color;
        public GameObject go;
        public float hideTime;
    }

    private readonly List<Entry> _showing = new List<Entry>();
    private readonly List<Entry> _waiting = new List<Entry>();

    public bool isVisible
    {
        get { return _showing.Count > 0; }
    }

    public void AddLabel(string text, UIFont font, Vector2 size, Color color)
    {
        _waiting.Add(new Entry { text = text, font = font, size = size, color = color });
        ShowWaiting();
    }

    public void AddSprite(string spriteName)
    {
        _waiting.Add(new Entry { spriteName = spriteName });
        ShowWaiting();
    }

    public bool CheckShowingText(string text)
    {
        return _showing.Exists(e => e.spriteName == null && e.text == text);
    }

    public bool CheckWaitingText(string text)
    {
        return _waiting.Exists(e => e.spriteName == null && e.text == text);
    }

    void Update()
    {
        for (int i = _showing.Count - 1; i >= 0; i--)
        {
            if (Time.realtimeSinceStartup >= _showing[i].hideTime)
            {
                Destroy(_showing[i].go);
                _showing.RemoveAt(i);
            }
        }
        ShowWaiting();
    }

    private void ShowWaiting()
    {
        while (_showing.Count < maxShowing && _waiting.Count > 0)
        {
            Entry e = _waiting[0];
            _waiting.RemoveAt(0);
            if (e.spriteName != null)
            {
                e.go = NGUITools.AddSprite(gameObject, null, e.spriteName).gameObject;
            }
            else
            {
                UILabel label = NGUITools.AddWidget<UILabel>(gameObject);
                label.text = e.text;
                label.font = e.font;
                label.color = e.color;
                label.transform.localScale = new Vector3(e.size.x, e.size.y, 1f);
                e.go = label.gameObject;
            }
            e.hideTime = Time.realtimeSinceStartup + stayDuration;
            _showing.Add(e);
        }
        float y = 0f;
        for (int i = _showing.Count - 1; i >= 0; i--)
        {
            Transform t = _showing[i].go.transform;
            t.localPosition = new Vector3(0f, y, 0f);
            y += t.localScale.y;
        }
    }
}
