using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core
{
    /// <summary>
    /// Keeps the UI scene's root once it is loaded, across level loads.
    /// </summary>
    public class SceneManager
    {
        public delegate void SceneLoadedEventHandler(string sceneName);

        public event SceneLoadedEventHandler SceneLoadedEvent;

        private static SceneManager _instance;

        public static SceneManager Instance
        {
            get { return _instance ?? (_instance = new SceneManager()); }
        }

        public Transform UIRoot { get; private set; }

        private List<GameObject> _interchangeObjects = new List<GameObject>();

        /// <summary>
        /// Keeps an object that leaves the scene alive across scene loads, to be put back later.
        /// </summary>
        public void AddInterchangeObject(GameObject go)
        {
            Object.DontDestroyOnLoad(go);
            if (!_interchangeObjects.Contains(go))
            {
                _interchangeObjects.Add(go);
            }
        }

        public void OnUISceneLoaded(Transform root)
        {
            UIRoot = root;
            Object.DontDestroyOnLoad(root.gameObject);
        }

        public void LoadLevelScene(string name, bool additive)
        {
            Application.LoadLevel(name);
            if (SceneLoadedEvent != null)
            {
                SceneLoadedEvent(name);
            }
        }
    }
}
