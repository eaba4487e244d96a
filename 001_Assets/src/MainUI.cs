/*
 * Keeps one block per name, loaded once from Resources and then cached, and opens or closes it
 * through ShowUIBlock. ShowUIBlock pushes the block onto, or pops it from, the UIStack registered
 * under its Stack name. Areas and stacks are registered by their own objects, so they must exist
 * before a block that uses them loads; otherwise the block is left unparented or unstacked.
 * PopedUIEvent tells listeners false as a block opens and true after one closes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens, stacks and closes the UI blocks by name; a block's prefab is loaded from UI/NAME.
/// </summary>
public class MainUI : MonoBehaviour
{
    public enum UIAreas
    {
        Default
    }

    public delegate void PopedUI(bool poped);

    public delegate void MiniCloseUI();

    public static MainUI Instance;

    public event PopedUI PopedUIEvent;
    public event MiniCloseUI MiniCloseUIEvent;

    public GameObject revert;

    public MainButtonController ButtonController
    {
        get { return MainButtonController.Instance; }
    }

    private Dictionary<UIAreas, Transform> _areas = new Dictionary<UIAreas, Transform>();
    private Dictionary<UIStack.StackName, UIStack> _stacks = new Dictionary<UIStack.StackName, UIStack>();
    private Dictionary<string, UIBlock> _blocks = new Dictionary<string, UIBlock>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void RegisterUIArea(UIAreas area, Transform root)
    {
        _areas[area] = root;
    }

    public void RegisterUIStack(UIStack stack)
    {
        _stacks[stack.Name] = stack;
    }

    public UIStack GetStack(UIStack.StackName name)
    {
        UIStack stack;
        return _stacks.TryGetValue(name, out stack) ? stack : null;
    }

    public UIBlock GetUIBlock(string name)
    {
        UIBlock block;
        // A cached block whose object was destroyed compares equal to null under Unity, so it
        // counts as absent and LoadUIBlock builds a new one.
        return _blocks.TryGetValue(name, out block) && block != null ? block : null;
    }

    public void ToggleUIBlock(string name)
    {
        UIBlock block = LoadUIBlock(name);
        if (block != null)
        {
            ShowUIBlock(block, !block.Opened);
        }
    }

    public void ShowUIBlock(string name, bool show = true)
    {
        // Showing loads the block if needed, but hiding only looks in the cache, so hiding a name
        // that was never loaded does nothing.
        UIBlock block = show ? LoadUIBlock(name) : GetUIBlock(name);
        if (block != null)
        {
            ShowUIBlock(block, show);
        }
    }

    public void ShowUIBlock(UIBlock ui, bool show)
    {
        // Asking for the state a block already has returns early, so a block is never pushed or
        // popped twice.
        if (ui.Opened == show)
        {
            return;
        }
        UIStack stack = GetStack(ui.Stack);
        if (show)
        {
            if (stack != null)
            {
                stack.PushUI(ui);
            }
            if (PopedUIEvent != null)
            {
                PopedUIEvent(false);
            }
            ui.Open();
        }
        else
        {
            // Closing runs before the pop, the reverse of opening, and listeners hear true only
            // after both steps.
            ui.Close();
            if (stack != null)
            {
                stack.PopUI(ui);
            }
            if (PopedUIEvent != null)
            {
                PopedUIEvent(true);
            }
        }
    }

    public bool IsMiniCloseUIEventNull()
    {
        return MiniCloseUIEvent == null;
    }

    public void showMainUIbyMaster()
    {
        if (PopedUIEvent != null)
        {
            PopedUIEvent(false);
        }
    }

    public void RevertActive()
    {
        revert.SetActive(true);
    }

    public void TriggerEvent()
    {
        if (MiniCloseUIEvent != null)
        {
            MiniCloseUIEvent();
        }
    }

    public void MiniMultiClose()
    {
        if (MiniCloseUIEvent != null)
        {
            MiniCloseUIEvent();
        }
    }

    public UIBlock LoadUIBlock(string name)
    {
        UIBlock block = GetUIBlock(name);
        if (block != null)
        {
            return block;
        }
        GameObject prefab = Resources.Load("UI/" + name) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("MainUI: no UI block " + name);
            return null;
        }
        // Deactivating the prefab makes the copy start inactive, so its scripts' Awake does not
        // run until the block is activated.
        prefab.SetActive(false);
        GameObject go = (GameObject)Instantiate(prefab);
        go.name = name;
        block = go.GetComponent<UIBlock>();
        if (block == null)
        {
            // Adding the component when it is missing means every cached entry holds a UIBlock.
            block = go.AddComponent<UIBlock>();
        }
        Transform area;
        if (_areas.TryGetValue(block.Area, out area))
        {
            go.transform.parent = area;
        }
        // The block is cached under the requested name, which is also its object's name, so
        // ShowUIBlock(gameObject.name, false) called from a block's own script finds it.
        _blocks[name] = block;
        return block;
    }
}
