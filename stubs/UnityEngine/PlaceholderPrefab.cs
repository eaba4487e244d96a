// Stand-in for a prefab asset that is not here: a blank object carrying the components the code names
// for it. Each public field of an engine object type that is left null gets a blank child named after
// the field, of the field's type (a GameObject field gets a child carrying the component whose class
// has the field's name, where one exists); arrays and lists left null start empty and strings blank, as
// the engine's serializer leaves them; a component array the code sizes gets a blank child per element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlaceholderPrefab
    {
        public static GameObject Build(string name, params Type[] components)
        {
            var root = new GameObject(name);
            root._isAsset = true;
            EngineLoop.RemoveRoot(root);
            foreach (Type type in components)
            {
                Fill(root.AddComponent(type), new List<Type> { type }, 0);
            }
            return root;
        }

        private static void Fill(Component component, List<Type> outer, int depth)
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component) && type != null; type = type.BaseType)
            {
                if (type.Assembly == typeof(Object).Assembly)
                {
                    break;
                }
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsInitOnly)
                    {
                        continue;
                    }
                    object value = f.GetValue(component);
                    Type ft = f.FieldType;
                    if (ft == typeof(string) && value == null)
                    {
                        f.SetValue(component, "");
                    }
                    else if (ft.IsArray && value == null)
                    {
                        f.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsArray && typeof(Component).IsAssignableFrom(ft.GetElementType()) && depth < 3)
                    {
                        Array array = (Array)value;
                        for (int i = 0; i < array.Length; i++)
                        {
                            if ((Object)array.GetValue(i) == null)
                            {
                                array.SetValue(Blank(component.transform, f.Name + i, ft.GetElementType(), outer, depth), i);
                            }
                        }
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && value == null)
                    {
                        f.SetValue(component, Activator.CreateInstance(ft));
                    }
                    else if (typeof(Object).IsAssignableFrom(ft) && (Object)value == null && depth < 3)
                    {
                        f.SetValue(component, Blank(component.transform, f.Name, ft, outer, depth));
                    }
                }
            }
        }

        private static Object Blank(Transform parent, string name, Type type, List<Type> outer, int depth)
        {
            if (type == typeof(GameObject))
            {
                GameObject child = Child(parent, name);
                Type named = ComponentNamed(name);
                if (named != null && !outer.Contains(named))
                {
                    Fill(child.AddComponent(named), outer.Concat(new[] { named }).ToList(), depth + 1);
                }
                return child;
            }
            if (type == typeof(Transform))
            {
                return Child(parent, name).transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || outer.Contains(type))
                {
                    return null;
                }
                Component c = Child(parent, name).AddComponent(type);
                Fill(c, outer.Concat(new[] { type }).ToList(), depth + 1);
                return c;
            }
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        private static GameObject Child(Transform parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent, false);
            return child;
        }

        private static Type ComponentNamed(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes)
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
        }

        private static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
