// Stand-in for the engine's WWW: file:// addresses are read from disk; no other network is reached.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                string path = url.Substring("file://".Length);
                if (File.Exists(path))
                {
                    bytes = File.ReadAllBytes(path);
                }
                else
                {
                    error = "file not found: " + path;
                }
            }
            else
            {
                error = "no network in this player";
            }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public string url { get; private set; }
        public bool isDone
        {
            // Loading ends in the constructor, while Unity's WWW gives false until loading
            // finishes.
            get { return true; }
        }

        public string error { get; private set; }
        public byte[] bytes { get; private set; }

        public string text
        {
            get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); }
        }

        public void Dispose()
        {
        }
    }
}
