// Stand-in for the engine's Java bridge (AndroidJavaClass, AndroidJavaObject): no Java runs here;
// each call is logged and does nothing.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            Debug.Log("AndroidJavaObject " + className);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Java call " + _className + "." + methodName);
        }

        /// <summary>
        /// This always returns default(T), while the engine's bridge returns what the Java method
        /// returns.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("Java call " + _className + "." + methodName);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Java static call " + _className + "." + methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log("Java static call " + _className + "." + methodName);
            return default(T);
        }

        public T Get<T>(string fieldName)
        {
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Java static field " + _className + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(_className + "." + fieldName);
            }
            return default(T);
        }

        /// <summary>
        /// Nothing is released here, unlike the engine, where Dispose frees the Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
