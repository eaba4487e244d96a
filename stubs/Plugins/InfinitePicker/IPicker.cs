// Stand-in for the Infinite Picker add-on of NGUI (IPTextPicker, IPCycler): a wheel of elements.
// The picker keeps its elements' texts and sprites and the selected one; it starts with the five
// slots its wheel shows. The cycler turns while started and, one frame after it is stopped, sends
// onStopMessage to notifyTarget.
using System.Collections.Generic;
using UnityEngine;

public class IPTextPicker : MonoBehaviour
{
    public class Element
    {
        public string Title;
        public string SubTitle;
        public string Icon;
        public string Highlight;
        public string Frame;
        public string Background;
        public string Quality;
    }

    private List<Element> _elements = new List<Element> { new Element(), new Element(), new Element(), new Element(), new Element() };
    private int _index;

    public string CurrentLabelTitle
    {
        get { return _index < _elements.Count ? _elements[_index].Title : null; }
    }

    public int getElementCount()
    {
        return _elements.Count;
    }

    public void RemoveElementAtIndex(int index)
    {
        _elements.RemoveAt(index);
    }

    public void EditElement(int index, string title, string subTitle, string icon, string highlight, string frame, string background, string quality)
    {
        _elements[index] = new Element { Title = title, SubTitle = subTitle, Icon = icon, Highlight = highlight, Frame = frame, Background = background, Quality = quality };
    }

    public void InsertElement(int index, string title, string subTitle, string icon, string highlight, string frame, string background, string quality)
    {
        _elements.Insert(index, new Element { Title = title, SubTitle = subTitle, Icon = icon, Highlight = highlight, Frame = frame, Background = background, Quality = quality });
    }

    public void ResetPickerAtContentIndex(int index)
    {
        _index = index;
    }
}

public class IPCycler : MonoBehaviour
{
    public GameObject notifyTarget;
    public string onStopMessage;

    private float _position;
    private bool _turning;
    private bool _stopping;

    public void Scroll(float delta)
    {
        if (_turning)
        {
            _position += delta;
        }
    }

    public void CenterOnChild()
    {
        _position = Mathf.Round(_position);
    }

    public void ScrollWheelStartOrStop(bool start)
    {
        _turning = start;
        _stopping = !start;
    }

    void Update()
    {
        if (_stopping)
        {
            _stopping = false;
            if (notifyTarget != null && !string.IsNullOrEmpty(onStopMessage))
            {
                notifyTarget.SendMessage(onStopMessage, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
