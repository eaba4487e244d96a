using System;

namespace Assets.Core
{
    /// <summary>
    /// Makes and keeps the single instance of a module; module constructors may be private.
    /// </summary>
    public static class Module<T> where T : class
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                    _instance = (T)Activator.CreateInstance(typeof(T), true);
                return _instance;
            }
        }
    }
}
