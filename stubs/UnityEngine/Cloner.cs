// Stand-in for the engine's Instantiate: a deep copy of a GameObject tree whose references inside the
// copied tree point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                copy._destroyed = false;
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var order = new List<Component>();
            foreach (Transform t in root.transform.SelfAndDescendants())
            {
                var g = (GameObject)t.gameObject.ShallowCopy();
                g._components = new List<Component>();
                map[t.gameObject] = g;
                foreach (Component c in t.gameObject._components)
                {
                    var cc = (Component)c.ShallowCopy();
                    cc._awoken = cc._started = cc._enabledCalled = false;
                    map[c] = cc;
                    g.Attach(cc);
                    order.Add(cc);
                }
            }
            foreach (Transform t in root.transform.SelfAndDescendants())
            {
                var tc = (Transform)map[t];
                tc._parent = t == root.transform ? null : (Transform)map[t.parent];
                tc._children = t._children.Select(c => (Transform)map[c]).ToList();
            }
            foreach (Component c in order)
            {
                for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Unity copies only serialized fields, but every field is copied here. Remap
                    // then gives fresh arrays (other than byte[]) and List<T>, shares any other
                    // reference object such as a Dictionary, and points references into the copied
                    // tree at their copies.
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (type == typeof(Transform) && (f.Name == "_parent" || f.Name == "_children"))
                        {
                            continue;
                        }
                        f.SetValue(c, Remap(f.GetValue(c), map));
                    }
                }
            }
            var copyRoot = (GameObject)map[root];
            copyRoot.name = root.name + "(Clone)";
            copyRoot._isAsset = false;
            foreach (Object o in map.Values.OfType<GameObject>())
            {
                o._isAsset = false;
            }
            copyRoot.transform._parent = null;
            EngineLoop.AddRoot(copyRoot);
            if (parent != null)
            {
                copyRoot.transform.SetParent(parent, false);
            }
            foreach (Component c in order)
            {
                EngineLoop.Added(c);
            }
            return map[original];
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array a && !(value is byte[]))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
