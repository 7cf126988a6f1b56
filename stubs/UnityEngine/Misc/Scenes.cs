// Stand-in for Unity's UnityEngine.SceneManagement: scenes are names only; loading raises sceneLoaded.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal string _name;
        internal int _buildIndex;

        public string name { get { return _name; } }
        public string path { get { return "Assets/" + _name + ".unity"; } }
        public int buildIndex { get { return _buildIndex; } }
        public bool isLoaded { get { return _name != null; } }
        public bool IsValid() { return _name != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public GameObject[] GetRootGameObjects()
        {
            var list = new System.Collections.Generic.List<GameObject>();
            foreach (GameObject go in EngineLoop.AllGameObjects())
                if (go.transform.parent == null) list.Add(go);
            return list.ToArray();
        }
    }

    public static class SceneManager
    {
        private static Scene _active = new Scene { _name = "Main", _buildIndex = 0 };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return 1; } }
        /// <summary>
        /// This is fixed at 1, unlike Unity, which reports how many scenes the build settings list.
        /// </summary>
        public static int sceneCountInBuildSettings { get { return 1; } }

        public static Scene GetActiveScene() { return _active; }
        public static Scene GetSceneAt(int index) { return _active; }
        public static Scene GetSceneByName(string name) { return _active._name == name ? _active : new Scene(); }
        public static bool SetActiveScene(Scene scene) { _active = scene; return true; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene("Scene" + sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene("Scene" + sceneBuildIndex, mode); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Scene old = _active;
            // An additive load also becomes the active scene here, unlike Unity. Build index is
            // always 0, even when LoadScene was called with an index. The events fire at once,
            // before LoadScene returns.
            _active = new Scene { _name = sceneName, _buildIndex = 0 };
            Time._levelLoadTime = Time.time;
            if (sceneUnloaded != null && mode == LoadSceneMode.Single) sceneUnloaded(old);
            if (activeSceneChanged != null) activeSceneChanged(old, _active);
            if (sceneLoaded != null) sceneLoaded(_active, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            return new AsyncOperation(true);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return new AsyncOperation(true); }
    }
}
