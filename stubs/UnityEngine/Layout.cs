// Stand-in for the screen prefab assets that are not here: Resources.Load builds a prefab from a plain
// text layout (001_Assets/Resources/UI/NAME.txt). Its first line names the root's components by class
// name (comma-separated); each further line changes the prefab, in order:
//   Path+               adds a blank child at Path
//   Path:Types          adds the components to the child at Path
//   Path=Row            turns the child at Path into a prefab of its own (the row a list copies), set in
//                       its parent's field of the child's name: the layout Row, or else a blank prefab
//                       carrying the Types Row lists; "Path!Row" does the same and leaves it in place
//   Path#N              fills the array or list field named by Path's last part with N blank children
//                       ("Path#N=Row" with N prefabs); an array the code sizes keeps its size
//   Path>Other          moves the child at Path under the part Other (to the root when Other is empty);
//                       "Path-" removes it
//   Path.Member=Value   sets a field or property of the child's components or of its object ("x y ..."
//                       for a vector or colour, "@Other" the object at path Other, "@" the root, "" none,
//                       "@A @B ..." an array of parts)
//   Path:Function()     a tap on the child at Path (added where missing) calls Function on the nearest
//                       object from there up whose components have it
// An empty Path is the root.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Layout
    {
        internal static string File(string path)
        {
            string file = Resources.Root == null ? null : Path.Combine(Resources.Root, path + ".txt");
            return file != null && System.IO.File.Exists(file) ? file : null;
        }

        internal static GameObject Build(string file, string name)
        {
            string[] lines = System.IO.File.ReadAllLines(file);
            GameObject prefab = PlaceholderPrefab.Build(name, Types(lines[0]));
            foreach (string line in lines.Skip(1).Where(l => l.Length > 0))
            {
                Apply(prefab, line);
            }
            return prefab;
        }

        private static GameObject Row(string row, string name)
        {
            string file = File("UI/" + row);
            return file != null ? Build(file, name) : PlaceholderPrefab.Build(name, Types(row));
        }

        private static Type[] Types(string names)
        {
            return names.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Find).ToArray();
        }

        private static Type Find(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
                if (type != null)
                {
                    return type;
                }
            }
            foreach (AssemblyName reference in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetReferencedAssemblies()).ToList())
            {
                if (AppDomain.CurrentDomain.GetAssemblies().All(a => a.FullName != reference.FullName) && Assembly.Load(reference).GetType(name) != null)
                {
                    return Find(name);
                }
            }
            throw new ArgumentException("Layout: no class " + name);
        }

        private static void Apply(GameObject prefab, string line)
        {
            if (line.EndsWith("()"))
            {
                Wire(prefab, line.Substring(0, line.LastIndexOf(':')), line.Substring(line.LastIndexOf(':') + 1).TrimEnd('(', ')'));
            }
            else if (line.IndexOf('#') >= 0)
            {
                string[] countAndRow = line.Split('#')[1].Split('=');
                FillArray(prefab, line.Split('#')[0], int.Parse(countAndRow[0]), countAndRow.Length > 1 ? countAndRow[1] : null);
            }
            else if (line.EndsWith("+"))
            {
                string path = line.TrimEnd('+');
                Child(Part(prefab, Parent(path)), path.Substring(path.LastIndexOf('/') + 1));
            }
            else if (line.IndexOf('>') >= 0)
            {
                Part(prefab, line.Split('>')[0]).parent = Part(prefab, line.Split('>')[1]);
            }
            else if (line.EndsWith("-"))
            {
                Object.DestroyImmediate(Part(prefab, line.TrimEnd('-')).gameObject);
            }
            else if (line.IndexOf('.') >= 0 && line.IndexOf('.') < line.IndexOf('='))
            {
                SetField(prefab, line.Substring(0, line.IndexOf('.')), line.Substring(line.IndexOf('.') + 1).Split(new[] { '=' }, 2));
            }
            else if (line.IndexOf(':') >= 0)
            {
                string[] pathAndTypes = line.Split(':');
                foreach (Type type in Types(pathAndTypes[1]))
                {
                    Part(prefab, pathAndTypes[0]).gameObject.AddComponent(type);
                }
            }
            else
            {
                string[] pathAndRow = line.Split('=', '!');
                Transform child = Part(prefab, pathAndRow[0]);
                GameObject row = Row(pathAndRow[1], child.name);
                foreach (Component holder in child.parent.GetComponents<Component>())
                {
                    FieldInfo field = holder.GetType().GetField(child.name);
                    if (field != null && (field.FieldType == typeof(GameObject) || field.FieldType == typeof(Transform)))
                    {
                        field.SetValue(holder, field.FieldType == typeof(Transform) ? (object)row.transform : row);
                    }
                }
                if (line.IndexOf('!') >= 0)
                {
                    row.transform.SetParent(child.parent, false);
                }
                Object.DestroyImmediate(child.gameObject);
            }
        }

        private static void Wire(GameObject prefab, string path, string function)
        {
            Transform child = Part(prefab, path);
            if (child == null)
            {
                child = Child(Part(prefab, Parent(path)), path.Substring(path.LastIndexOf('/') + 1)).transform;
            }
            GameObject owner = Part(prefab, Parent(path)).gameObject;
            while (owner != prefab && !owner.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMember(function, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Length > 0))
            {
                owner = owner.transform.parent.gameObject;
            }
            Component message = child.gameObject.AddComponent(Find("UIButtonMessage"));
            message.GetType().GetField("target").SetValue(message, owner);
            message.GetType().GetField("functionName").SetValue(message, function);
        }

        private static void SetField(GameObject prefab, string path, string[] memberAndValue)
        {
            Transform child = Part(prefab, path);
            foreach (object target in child.GetComponents<Component>().Cast<object>().Concat(new object[] { child.gameObject }))
            {
                FieldInfo field = target.GetType().GetField(memberAndValue[0]);
                PropertyInfo property = field == null ? target.GetType().GetProperty(memberAndValue[0]) : null;
                Type type = field != null ? field.FieldType : property != null ? property.PropertyType : null;
                if (type == null)
                {
                    continue;
                }
                object value = Value(prefab, memberAndValue[1], type);
                if (field != null)
                {
                    field.SetValue(target, value);
                }
                else
                {
                    property.SetValue(target, value);
                }
            }
        }

        private static object Value(GameObject prefab, string text, Type type)
        {
            if (type.IsArray)
            {
                string[] items = text.Split(' ');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Value(prefab, items[i], type.GetElementType()), i);
                }
                return array;
            }
            if (text.StartsWith("@"))
            {
                Transform target = Part(prefab, text.Substring(1));
                return type == typeof(GameObject) ? (object)target.gameObject : target.GetComponent(type);
            }
            if (text.Length == 0 && typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type.IsValueType && type.Namespace == "UnityEngine")
            {
                return Activator.CreateInstance(type, text.Split(' ').Select(t => (object)float.Parse(t, CultureInfo.InvariantCulture)).ToArray());
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static string Parent(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? "" : path.Substring(0, slash);
        }

        private static Transform Part(GameObject prefab, string path)
        {
            return path.Length == 0 ? prefab.transform : prefab.transform.Find(path);
        }

        private static GameObject Child(Transform parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent, false);
            child.layer = parent.gameObject.layer;
            return child;
        }

        private static void FillArray(GameObject prefab, string path, int count, string row)
        {
            Transform holder = Part(prefab, Parent(path));
            string name = path.Substring(path.LastIndexOf('/') + 1);
            foreach (MonoBehaviour component in holder.GetComponents<MonoBehaviour>())
            {
                FieldInfo field = component.GetType().GetField(name);
                if (field != null && (field.FieldType.IsArray || field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
                    Array old = field.GetValue(component) as Array ?? new object[0];
                    foreach (Component item in old.OfType<Component>().Where(c => c != null))
                    {
                        Object.DestroyImmediate(item.gameObject);
                    }
                    Array array = Array.CreateInstance(element, Math.Max(count, old.Length));
                    for (int i = 0; i < count; i++)
                    {
                        if (row != null && element == typeof(GameObject))
                        {
                            array.SetValue(Row(row, name + i), i);
                            continue;
                        }
                        GameObject child = element == typeof(GameObject) ? new GameObject(name + i) : PlaceholderPrefab.Build(name + i, element);
                        child.transform.parent = holder;
                        array.SetValue(element == typeof(GameObject) ? (object)child : child.GetComponent(element), i);
                    }
                    field.SetValue(component, field.FieldType.IsArray ? array : Activator.CreateInstance(field.FieldType, array));
                }
            }
        }
    }
}
