/*
 * Static helpers shared by the game: they format seconds, numbers, colours and Unix times as
 * display text, search and restyle GameObject hierarchies, start animations and particle systems,
 * build and read query strings, and produce MD5 hex digests. The only fields are two public flags.
 */
using UnityEngine;

namespace Assets.Core.Helper
{
    public static class DRAVEVANHelper
    {
        public static string Time2String(int seconds)
        {
            // Hours are not capped: 3725 gives 01:02:05 and 360000 gives 100:00:00.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }

        public static string Time3String(int seconds)
        {
            // Only hours and minutes are shown, with seconds dropped: 3725 gives 01:02.
            return string.Format("{0:D2}:{1:D2}", seconds / 3600, seconds % 3600 / 60);
        }

        /// <summary>
        /// The search is depth first: each child's name is tested before its subtree, so the first
        /// match in child order wins. The root itself is never tested.
        /// </summary>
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

        public static Transform GetChildRecursivelyIncludeInActive(GameObject root, string name)
        {
            // This is the same search, and iterating a Transform also visits inactive children.
            return GetChildRecursively(root, name);
        }

        public static void SetMaterialShader(GameObject go, string shaderName, int renderQueue)
        {
            // Reading renderer.material gives this renderer its own material instance, so other
            // objects sharing the material are unchanged.
            Material material = go.renderer.material;
            material.shader = Shader.Find(shaderName);
            material.renderQueue = renderQueue;
        }

        public static void SetLayer(GameObject go, int layer)
        {
            // The layer is set on the object and on its whole subtree.
            go.layer = layer;
            foreach (Transform child in go.transform)
            {
                SetLayer(child.gameObject, layer);
            }
        }

        public static void SetLayerRecursively(GameObject go, int layer)
        {
            SetLayer(go, layer);
        }

        /// <summary>
        /// A name or text the server sends as UTF-8 bytes, without the zero bytes that pad it.
        /// </summary>
        public static string ConvertToString(byte[] bytes)
        {
            return System.Text.Encoding.UTF8.GetString(bytes).TrimEnd('\0');
        }

        public static void UnlitMaterial(this GameObject go)
        {
            Shader unlit = Shader.Find("Unlit/Texture");
            // Passing true includes renderers on inactive children.
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
            {
                r.material.shader = unlit;
            }
        }

        public static void ClearChildren(Transform parent)
        {
            // The loop runs backwards because DestroyImmediate removes the child at once and
            // shifts the indices after it.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Object.DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Numbers from 100000 on are shown in units of ten thousand, e.g. 125000 as 12W.
        /// </summary>
        public static string ShortenNumberString(this uint value)
        {
            // Integer division truncates: 100000 gives 10W, 199999 gives 19W, and 99999 stays
            // 99999.
            return value < 100000 ? value.ToString() : (value / 10000) + "W";
        }

        /// <summary>
        /// The NGUI colour tag for a colour, e.g. [00ff00] for green.
        /// </summary>
        public static string ColorConvertCSS(Color color)
        {
            // Each channel is truncated, not rounded, and alpha is ignored: 0.5 gives 127, written
            // 7f.
            return "[" + ((int)(color.r * 255)).ToString("x2") + ((int)(color.g * 255)).ToString("x2") + ((int)(color.b * 255)).ToString("x2") + "]";
        }

        /// <summary>
        /// A span of seconds as days and hours:minutes:seconds, e.g. 90061 as 1d 01:01:01.
        /// </summary>
        public static string DayTime2String3(int seconds)
        {
            // Below one day there is no prefix: 3600 gives 01:00:00.
            return (seconds >= 86400 ? seconds / 86400 + "d " : string.Empty) + Time2String(seconds % 86400);
        }

        public static void EnableParticle(GameObject go, bool enable)
        {
            // Without true, only active particle systems are reached, including the object's own.
            foreach (ParticleSystem particle in go.GetComponentsInChildren<ParticleSystem>())
            {
                if (enable)
                {
                    particle.Play();
                }
                else
                {
                    particle.Stop();
                }
            }
        }

        /// <summary>
        /// Plays an action on a model, looping or once, cross-faded from the current one or at once.
        /// </summary>
        public static void DoAction(this Animation animation, string action, bool loop = true, bool crossFade = false)
        {
            animation.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
            if (crossFade)
            {
                animation.CrossFade(action);
            }
            else
            {
                animation.Play(action);
            }
        }

        public static string GetEquipColor(string prefix, byte level)
        {
            // A level of 0 gives empty text; the prefix "q" with level 3 gives q3.
            return level > 0 ? prefix + level : string.Empty;
        }

        /// <summary>
        /// A time given in Unix seconds, as local date and time.
        /// </summary>
        public static string GetNormalTime(string unixSeconds)
        {
            // long.Parse throws on text that is not a whole number. The epoch is taken in UTC,
            // then shown in the device's local time.
            return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(long.Parse(unixSeconds)).ToLocalTime().ToString("yyyy-MM-dd HH:mm");
        }

        public static bool LowMemWaring;

        public static bool LowMemDevice;

        public static void UnloadUnuseAndGC()
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        public static string deviceUniqueIdentifier
        {
            // This is an MD5 of the machine name, so two machines with the same name give the same
            // value.
            get { return Md5Sum(System.Environment.MachineName); }
        }

        /// <summary>
        /// The address with the data as its query: url?key=value&amp;key=value, values escaped.
        /// </summary>
        public static string DataToUrl(string url, System.Collections.Generic.Dictionary<string, string> data)
        {
            System.Collections.Generic.List<string> pairs = new System.Collections.Generic.List<string>();
            foreach (System.Collections.Generic.KeyValuePair<string, string> pair in data)
            {
                // Values are escaped and keys are not; an empty dictionary gives the address
                // followed by a bare ?.
                pairs.Add(pair.Key + "=" + System.Uri.EscapeDataString(pair.Value));
            }
            return url + "?" + string.Join("&", pairs);
        }

        public static string GetTimeDateMDayString()
        {
            return System.DateTime.Now.ToString("MM-dd");
        }

        public static string GetTimeDateString()
        {
            return System.DateTime.Now.ToString("dd");
        }

        public static float Round(float value, int digits)
        {
            // Math.Round's default rounds midpoints to the even digit: Round(0.125f, 2) gives
            // 0.12.
            return (float)System.Math.Round(value, digits);
        }

        /// <summary>
        /// The value of key in a "key=value&amp;key=value" text (a leading "...?" is skipped), or
        /// empty when it is not there.
        /// </summary>
        public static string ParseUrlParaByKey(string text, string key)
        {
            // With no ?, IndexOf gives -1, so the whole text is read as the query.
            string query = text.Substring(text.IndexOf('?') + 1);
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                // eq > 0 skips pieces without = or with an empty key. The first matching key wins,
                // e.g. x=1&y=2 with key y gives 2.
                if (eq > 0 && pair.Substring(0, eq) == key)
                {
                    return System.Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }
            return string.Empty;
        }

        public static string Md5Sum(string text)
        {
            // The UTF-8 bytes are hashed, and the digest is written as 32 lowercase hex
            // characters.
            byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(text));
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
