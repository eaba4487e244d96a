using UnityEngine;

namespace Assets.Core.Helper
{
    public static class DRAVEVANHelper
    {
        public static Transform GetChildRecursively(GameObject root, string name)
        {
            foreach (Transform child in root.transform)
            {
                if (child.name == name)
                {
                    return child;
                }
                Transform found = GetChildRecursively(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static void SetLayer(GameObject go, int layer)
        {
            go.layer = layer;
            foreach (Transform child in go.transform)
            {
                SetLayer(child.gameObject, layer);
            }
        }

        public static void UnlitMaterial(GameObject go)
        {
            Shader unlit = Shader.Find("Unlit/Texture");
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
            {
                r.material.shader = unlit;
            }
        }

        public static void ClearChildren(Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Object.DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }
    }
}
