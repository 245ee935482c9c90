// Stand-in for UnityEngine.SceneManagement: scenes are lists of root objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal SceneData m_data;

        public string name => m_data?.m_strName;
        public bool isLoaded => m_data != null && m_data.m_bLoaded;

        public override bool Equals(object _other)
        {
            return _other is Scene other && other.m_data == m_data;
        }

        public override int GetHashCode()
        {
            return m_data?.GetHashCode() ?? 0;
        }

        public static bool operator ==(Scene _a, Scene _b) => _a.Equals(_b);
        public static bool operator !=(Scene _a, Scene _b) => !_a.Equals(_b);
    }

    internal class SceneData
    {
        internal string m_strName;
        internal bool m_bLoaded = true;
        internal readonly List<GameObject> m_liRootObjects = new List<GameObject>();
    }

    public static class SceneManager
    {
        private static readonly List<Scene> s_liScenes = new List<Scene>();
        private static Scene s_activeScene;
        internal static Scene s_dontDestroyOnLoadScene = new Scene { m_data = new SceneData { m_strName = "DontDestroyOnLoad" } };

        public static int sceneCount => s_liScenes.Count;

        public static Scene CreateScene(string _strName)
        {
            Scene scene = new Scene { m_data = new SceneData { m_strName = _strName } };
            s_liScenes.Add(scene);
            if (s_activeScene.m_data == null || !s_activeScene.isLoaded)
                s_activeScene = scene;
            return scene;
        }

        public static Scene GetActiveScene()
        {
            if (!s_activeScene.isLoaded)
                s_activeScene = s_liScenes.FirstOrDefault(x => x.isLoaded);
            if (s_activeScene.m_data == null)
                CreateScene("Main");
            return s_activeScene;
        }

        public static void SetActiveScene(Scene _scene)
        {
            s_activeScene = _scene;
        }

        public static Scene GetSceneAt(int _iIndex)
        {
            return s_liScenes[_iIndex];
        }

        /// <summary>
        /// Accepts any object, even a child, where Unity accepts only root objects.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject _gameObject, Scene _scene)
        {
            _gameObject.m_scene.m_data?.m_liRootObjects.Remove(_gameObject);
            _gameObject.m_scene = _scene;
            _scene.m_data.m_liRootObjects.Add(_gameObject);
        }

        /// <summary>
        /// Unloads at once and returns nothing. Unity's call returns an AsyncOperation and finishes
        /// later.
        /// </summary>
        public static void UnloadSceneAsync(Scene _scene)
        {
            if (!_scene.isLoaded)
                return;
            foreach (GameObject gameObject in _scene.m_data.m_liRootObjects.ToList())
                Object.DestroyImmediate(gameObject);
            _scene.m_data.m_bLoaded = false;
            s_liScenes.Remove(_scene);
        }

        internal static IEnumerable<GameObject> AllRootObjects()
        {
            return s_liScenes.Append(s_dontDestroyOnLoadScene).SelectMany(x => x.m_data.m_liRootObjects).ToList();
        }

        internal static void UnloadAll()
        {
            foreach (Scene scene in s_liScenes.ToList())
                UnloadSceneAsync(scene);
            foreach (GameObject gameObject in s_dontDestroyOnLoadScene.m_data.m_liRootObjects.ToList())
                Object.DestroyImmediate(gameObject);
        }
    }
}
