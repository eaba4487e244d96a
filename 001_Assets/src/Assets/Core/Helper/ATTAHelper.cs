using System;

namespace Assets.Core.Helper
{
    public static class ATTAHelper
    {
        public static string Time2String(int seconds)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }

        public static string Time3String(int seconds)
        {
            return string.Format("{0:D2}:{1:D2}", seconds / 3600, seconds % 3600 / 60);
        }

        public static string GetTimeDateMDayString()
        {
            return DateTime.Now.ToString("MM-dd");
        }

        public static string GetTimeDateString()
        {
            return DateTime.Now.ToString("dd");
        }

        public static string ShortenNumberString(uint value)
        {
            return DRAVEVANHelper.ShortenNumberString(value);
        }

        public static string ConvertToString(byte[] bytes)
        {
            return DRAVEVANHelper.ConvertToString(bytes);
        }

        public static void SetLayer(UnityEngine.GameObject go, int layer)
        {
            DRAVEVANHelper.SetLayer(go, layer);
        }

        public static UnityEngine.Transform GetChildRecursively(UnityEngine.GameObject root, string name)
        {
            return DRAVEVANHelper.GetChildRecursively(root, name);
        }

        public static bool LowMemWaring
        {
            get { return DRAVEVANHelper.LowMemWaring; }
        }

        public static bool LowMemDevice
        {
            get { return DRAVEVANHelper.LowMemDevice; }
        }

        public static void UnloadUnuseAndGC()
        {
            DRAVEVANHelper.UnloadUnuseAndGC();
        }

        public static void UnlitMaterial(UnityEngine.GameObject go)
        {
            DRAVEVANHelper.UnlitMaterial(go);
        }

        public static void DoAction(UnityEngine.Animation animation, string action, bool loop, bool crossFade)
        {
            DRAVEVANHelper.DoAction(animation, action, loop, crossFade);
        }

        public static void SetLayerRecursively(UnityEngine.GameObject go, int layer)
        {
            DRAVEVANHelper.SetLayerRecursively(go, layer);
        }

        public static UnityEngine.Transform GetChildRecursivelyIncludeInActive(UnityEngine.GameObject root, string name)
        {
            return DRAVEVANHelper.GetChildRecursively(root, name);
        }
    }
}
