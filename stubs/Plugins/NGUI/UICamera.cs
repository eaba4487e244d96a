// Stand-in for NGUI's UICamera, UIButtonMessage, UICursor and Localization. A click (from the player
// stand-in) reaches the clicked object's OnPress and OnClick, as NGUI sends them on a tap.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
    public static GameObject selectedObject;
    public static Camera currentCamera;

    public static void Click(GameObject go)
    {
        hoveredObject = go;
        selectedObject = go;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}

public class UIButtonMessage : MonoBehaviour
{
    /// <summary>
    /// OnMouseOver and OnMouseOut never fire in this stub, which has no OnHover handler; NGUI's
    /// UIButtonMessage sends on hover.
    /// </summary>
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;

    private void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    private void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick)
        {
            Send();
        }
    }

    private void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
        {
            Send();
        }
    }

    private void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        if (includeChildren)
        {
            foreach (Transform t in receiver.GetComponentsInChildren<Transform>())
            {
                t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UICursor : MonoBehaviour
{
    public static UICursor mInstance;

    void Awake()
    {
        mInstance = this;
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            transform.position = NGUITools.FindCameraForLayer(gameObject.layer).ScreenToWorldPoint(Input.GetTouch(0).position);
        }
    }

    public static UIAtlas atlas { get; private set; }
    public static string spriteName { get; private set; }

    /// <summary>
    /// Set and Clear only record the atlas and sprite name in this stub; NGUI's UICursor puts them
    /// on its instance's sprite, and its Clear restores the starting sprite.
    /// </summary>
    public static void Set(UIAtlas cursorAtlas, string sprite)
    {
        atlas = cursorAtlas;
        spriteName = sprite;
    }

    public static void Clear()
    {
        atlas = null;
        spriteName = null;
    }
}

public class Localization
{
    private static Dictionary<string, string> _table;

    public static Localization instance { get; } = new Localization();

    /// <summary>
    /// Setting this changes no text in this stub, which reads one Localization.txt table once;
    /// NGUI's Localization loads the chosen language's table when it is set.
    /// </summary>
    public string currentLanguage { get; set; } = "English";

    public string Get(string key)
    {
        return GetString(key);
    }

    public static string GetString(string key)
    {
        if (_table == null)
        {
            _table = new Dictionary<string, string>();
            string file = Resources.Root == null ? null : Path.Combine(Resources.Root, "Localization.txt");
            if (file != null && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        _table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
                    }
                }
            }
        }
        string value;
        return key != null && _table.TryGetValue(key, out value) ? value : key;
    }
}
