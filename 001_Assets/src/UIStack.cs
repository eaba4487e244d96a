/*
 * Named UI stack that registers with MainUI in Awake. A stack with sub-stacks only forwards pushes
 * and pops to them. A leaf keeps its own stack of UI blocks: pushing closes the current top,
 * popping reopens the block below. Sub-stack references are looked up in Start, so all stacks have
 * to register in Awake first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIStack : MonoBehaviour
{
    public enum StackName
    {
        None,
        Bottom,
        FullScreen,
        MidCenter,
        MidLeft,
        MidRight,
        TopLeft,
        TopRight,
        TopFullScreen,
        BottomRight,
        BottomLeft,
        Right,
        Left,
    }

    public StackName Name;
    public StackName[] SubStacks;

    void Awake()
    {
        MainUI.Instance.RegisterUIStack(this);
    }

    UIStack[] _subStacks;
    void Start()
    {
        _subStacks = new UIStack[SubStacks.Length];
        for (int i = 0; i < SubStacks.Length; ++i)
        {
            _subStacks[i] = MainUI.Instance.GetStack(SubStacks[i]);
        }
    }

    /// <summary>
    /// Collects every leaf stack reachable from here; each leaf is added once even when several
    /// branches reach it.
    /// </summary>
    public void GetLeafStack(List<UIStack> stacks)
    {
        if (_subStacks.Length > 0)
        {
            foreach (var subStack in _subStacks)
            {
                subStack.GetLeafStack(stacks);
            }
        }
        else
        {
            if (!stacks.Contains(this))
            {
                stacks.Add(this);
            }
        }
    }

    Stack<UIBlock> _stack = new Stack<UIBlock>();
    /// <summary>
    /// On a leaf, the old top is closed and stays underneath only if its KeepInStack is true.
    /// Otherwise it is dropped and will not reopen when the new block is popped.
    /// </summary>
    public void PushUI(UIBlock ui)
    {
        if (_subStacks.Length > 0)
        {
            foreach (var subStack in _subStacks)
            {
                subStack.PushUI(ui);
            }
        }
        else
        {
            if (_stack.Count > 0)
            {
                UIBlock peeked = _stack.Peek();
                if (peeked != null)
                {
                    peeked.Close();
                    if (!peeked.KeepInStack)
                    {
                        _stack.Pop();
                    }
                }
            }
            _stack.Push(ui);
        }
    }

    public void PopUI(UIBlock ui)
    {
        if (_subStacks.Length > 0)
        {
            foreach (var subStack in _subStacks)
            {
                subStack.PopUI(ui);
            }
        }
        else
        {
            // Only the current top may be popped; any other block logs an error and leaves the
            // stack unchanged. Peek on an empty stack throws.
            if (ui != _stack.Peek())
            {
                Debug.LogError("UIStack pop nontop ui");
                return;
            }
            _stack.Pop();
            if (_stack.Count > 0)
            {
                UIBlock peeked = _stack.Peek();
                if (peeked != null)
                {
                    peeked.Open();
                }
            }
        }
    }

    /// <summary>
    /// Reads only this stack's own entries, so a parent with sub-stacks adds nothing. The top is
    /// added only if it is open and not already listed.
    /// </summary>
    public void GetVisibleUI(List<UIBlock> toHideUIs)
    {
        if (_stack.Count > 0)
        {
            UIBlock peeked = _stack.Peek();
            if (peeked.Opened && !toHideUIs.Contains(peeked))
                toHideUIs.Add(peeked);
        }
    }

    public bool HavePopUpUI()
    {
        if (_stack.Count > 0)
        {
            UIBlock peeked = _stack.Peek();
            if (peeked.Opened && peeked.IsPopUpUI) return true;
        }
        return false;
    }

    public bool HaveVisibleUI()
    {
        if (_stack.Count > 0)
        {
            UIBlock peeked = _stack.Peek();
            if (peeked.Opened) return true;
        }
        return false;
    }
}
