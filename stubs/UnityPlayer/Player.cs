// Stand-in for the Unity player: does the host's part. It creates the boot object with BootScript,
// runs frames, and takes a player's commands from standard input:
//   open NAME        clicks the UIToggleButton whose ToggleUIName is NAME, else the main button NAME
//   click PATH       the OnPress/OnClick that NGUI sends on a tap of the object at PATH; a part
//                    Name[N] of a PATH is the N-th child of that name, counted from 0
//   type PATH TEXT   puts TEXT into the input at PATH
//   drag FROM TO     a finger pressed on FROM, held, moved onto TO and lifted there: touches, and
//                    NGUI's OnPress/OnDrag to FROM and OnDrop to TO
//   wait N           runs N frames
//   show [PATH]      prints the active objects under PATH with each widget's text or sprite
//   quit
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace UnityPlayer
{
    public static class Player
    {
        public static GameObject Boot()
        {
            var boot = new GameObject("Boot");
            boot.AddComponent<BootScript>();
            EngineLoop.Frame();
            return boot;
        }

        public static void Main(string[] args)
        {
            Boot();
            string line;
            while (!Application.Quitting && (line = Console.ReadLine()) != null)
            {
                string result = Execute(line, true);
                if (result != null)
                {
                    Console.Write(result);
                }
            }
        }

        public static string Execute(string line, bool realTime = false)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "open":
                    UIToggleButton button = EngineLoop.RootObjects().SelectMany(r => r.GetComponentsInChildren<UIToggleButton>())
                        .FirstOrDefault(b => b.ToggleUIName == arg);
                    GameObject main = button != null ? button.gameObject : Find("UI Root/MainButtons/" + arg);
                    if (main == null)
                    {
                        return "no button opens " + arg + "\n";
                    }
                    UICamera.Click(main);
                    break;
                case "click":
                    GameObject target = Find(arg);
                    if (target == null)
                    {
                        return "no object " + arg + "\n";
                    }
                    UICamera.Click(target);
                    break;
                case "type":
                    int split = arg.IndexOf(' ');
                    while (split > 0 && Find(arg.Substring(0, split)) == null)
                    {
                        split = arg.IndexOf(' ', split + 1);
                    }
                    string[] pathText = split > 0 ? new[] { arg.Substring(0, split), arg.Substring(split + 1) } : new[] { arg };
                    GameObject field = Find(pathText[0]);
                    UIInput input = field == null ? null : field.GetComponent<UIInput>();
                    if (input == null)
                    {
                        return "no input " + pathText[0] + "\n";
                    }
                    input.text = pathText.Length > 1 ? pathText[1] : "";
                    break;
                case "drag":
                    int at = arg.IndexOf(' ');
                    while (at > 0 && (Find(arg.Substring(0, at)) == null || Find(arg.Substring(at + 1)) == null))
                    {
                        at = arg.IndexOf(' ', at + 1);
                    }
                    if (at < 0)
                    {
                        return "no objects " + arg + "\n";
                    }
                    Drag(Find(arg.Substring(0, at)), Find(arg.Substring(at + 1)), realTime);
                    break;
                case "wait":
                    Run(int.Parse(arg), realTime);
                    return null;
                case "show":
                    return Show(arg);
                case "quit":
                    Application.Quit();
                    return null;
                case "":
                    return null;
                default:
                    return "unknown command " + parts[0] + "\n";
            }
            Run(1, realTime);
            return null;
        }

        private static void Drag(GameObject from, GameObject to, bool realTime)
        {
            Vector2 start = NGUITools.FindCameraForLayer(from.layer).WorldToScreenPoint(from.transform.position);
            Vector2 end = NGUITools.FindCameraForLayer(to.layer).WorldToScreenPoint(to.transform.position);
            Input.FeedTouch(new Touch { phase = TouchPhase.Began, position = start });
            from.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            Run(1, realTime);
            for (int held = 0; held < 20; held++)
            {
                Input.FeedTouch(new Touch { phase = TouchPhase.Stationary, position = start });
                Run(1, realTime);
            }
            Input.FeedTouch(new Touch { phase = TouchPhase.Moved, position = end, deltaPosition = end - start });
            from.SendMessage("OnDrag", end - start, SendMessageOptions.DontRequireReceiver);
            Run(1, realTime);
            Input.FeedTouch(new Touch { phase = TouchPhase.Ended, position = end });
            from.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            to.SendMessage("OnDrop", from, SendMessageOptions.DontRequireReceiver);
        }

        private static void Run(int frames, bool realTime)
        {
            for (int i = 0; i < frames; i++)
            {
                if (realTime)
                {
                    Thread.Sleep(10);
                }
                EngineLoop.Frame();
            }
        }

        public static GameObject Find(string path)
        {
            string[] names = path.Trim('/').Split('/');
            GameObject root = EngineLoop.RootObjects().FirstOrDefault(r => r.name == names[0] && r.activeInHierarchy);
            Transform t = root != null ? root.transform : null;
            for (int i = 1; i < names.Length && t != null; i++)
            {
                string name = names[i];
                int index = 0;
                int bracket = name.LastIndexOf('[');
                if (bracket > 0 && name.EndsWith("]"))
                {
                    index = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2));
                    name = name.Substring(0, bracket);
                }
                t = t.Cast<Transform>().Where(c => c.name == name).Skip(index).FirstOrDefault();
            }
            return t != null ? t.gameObject : null;
        }

        public static string Show(string path)
        {
            var text = new StringBuilder();
            if (string.IsNullOrEmpty(path))
            {
                foreach (GameObject root in EngineLoop.RootObjects().Where(r => r.activeInHierarchy))
                {
                    Print(root.transform, root.name, text);
                }
            }
            else
            {
                GameObject go = Find(path);
                if (go == null)
                {
                    return "no object " + path + "\n";
                }
                Print(go.transform, path.Trim('/'), text);
            }
            return text.ToString();
        }

        private static void Print(Transform t, string path, StringBuilder text)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            text.Append(path);
            foreach (UIWidget w in t.gameObject.GetComponents<UIWidget>().Where(w => w.enabled))
            {
                UILabel label = w as UILabel;
                UISprite sprite = w as UISprite;
                if (label != null)
                {
                    text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
                }
                else if (sprite != null)
                {
                    text.Append(" [").Append(sprite.spriteName).Append(']');
                }
            }
            text.Append('\n');
            var seen = new System.Collections.Generic.Dictionary<string, int>();
            foreach (Transform child in t)
            {
                int index;
                seen[child.name] = index = seen.TryGetValue(child.name, out index) ? index + 1 : 0;
                Print(child, path + "/" + child.name + (index > 0 ? "[" + index + "]" : ""), text);
            }
        }
    }
}
