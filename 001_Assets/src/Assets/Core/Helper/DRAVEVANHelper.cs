using UnityEngine;

namespace Assets.Core.Helper
{
    public static class DRAVEVANHelper
    {
        public static string Time2String(int seconds)
        {
            return ATTAHelper.Time2String(seconds);
        }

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

        /// <summary>
        /// Numbers from 100000 on are shown in units of ten thousand, e.g. 125000 as 12W.
        /// </summary>
        public static string ShortenNumberString(uint value)
        {
            return value < 100000 ? value.ToString() : (value / 10000) + "W";
        }

        public static string GetEquipColor(string prefix, byte level)
        {
            return level > 0 ? prefix + level : string.Empty;
        }

        /// <summary>
        /// A time given in Unix seconds, as local date and time.
        /// </summary>
        public static string GetNormalTime(string unixSeconds)
        {
            return System.DateTimeOffset.FromUnixTimeSeconds(long.Parse(unixSeconds)).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
        }
    }
}
