// Stand-in for the Unity engine's object model: lifetime, components, scenes and the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool m_bDestroyed;

        public static implicit operator bool(Object _object)
        {
            return !ReferenceEquals(_object, null) && !_object.m_bDestroyed;
        }

        public static bool operator ==(Object _a, Object _b)
        {
            bool bALive = _a;
            bool bBLive = _b;
            if (!bALive || !bBLive)
                return bALive == bBLive;
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        public override bool Equals(object _other)
        {
            return _other is Object other && this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns only the name. Unity's ToString also appends the type in parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static T Instantiate<T>(T _original) where T : Object
        {
            // Components and GameObjects are refused here, while Unity clones them with their
            // hierarchy. Assets are copied with MemberwiseClone, so referenced objects stay
            // shared.
            if (_original is Component || _original is GameObject)
                throw new NotSupportedException("The stand-in copies assets only.");
            T copy = (T)_original.MemberwiseClone();
            copy.name = _original.name + "(Clone)";
            return copy;
        }

        private static readonly List<Object> s_liPendingDestroy = new List<Object>();

        /// <summary>
        /// As in Unity, the object lives on until the end of the current frame.
        /// </summary>
        public static void Destroy(Object _object)
        {
            if (_object && !s_liPendingDestroy.Contains(_object))
                s_liPendingDestroy.Add(_object);
        }

        internal static void DestroyPending()
        {
            while (s_liPendingDestroy.Count > 0)
            {
                Object pending = s_liPendingDestroy[0];
                s_liPendingDestroy.RemoveAt(0);
                DestroyImmediate(pending);
            }
        }

        internal static void DestroyImmediate(Object _object)
        {
            if (!_object)
                return;
            if (_object is GameObject gameObject)
                gameObject.DestroyNow();
            else if (_object is Component component)
                component.DestroyNow();
            else
                _object.m_bDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object _object)
        {
            GameObject gameObject = _object is Component component ? component.gameObject : (GameObject)_object;
            SceneManager.MoveGameObjectToScene(gameObject, SceneManager.s_dontDestroyOnLoadScene);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return SceneManager.AllRootObjects()
                .SelectMany(x => x.SelfAndChildren())
                .Where(x => x.activeInHierarchy)
                .SelectMany(x => x.m_liComponents)
                .OfType<T>()
                .ToArray();
        }

        internal static void CallMessage(object _target, string _strMethod)
        {
            MethodInfo method = _target.GetType().GetMethod(_strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(_target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T { name = typeof(T).Name };
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_liComponents = new List<Component>();
        internal Scene m_scene;
        private bool m_bActiveSelf = true;

        public Transform transform { get; }
        public Scene scene => transform.parent != null ? transform.parent.gameObject.scene : m_scene;
        public bool activeSelf => m_bActiveSelf;
        public bool activeInHierarchy => m_bActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string _strName)
        {
            name = _strName;
            transform = new Transform { m_gameObject = this };
            m_scene = SceneManager.GetActiveScene();
            m_scene.m_data.m_liRootObjects.Add(this);
        }

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// Activating here only runs pending Awake calls. OnEnable and OnDisable are never sent,
        /// unlike Unity.
        /// </summary>
        public void SetActive(bool _bActive)
        {
            m_bActiveSelf = _bActive;
            if (activeInHierarchy)
            {
                foreach (GameObject gameObject in SelfAndChildren().ToList())
                {
                    if (gameObject.activeInHierarchy)
                        gameObject.RunPendingAwakes();
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.m_gameObject = this;
            m_liComponents.Add(component);
            // Only Awake runs on an active object; Unity would also send OnEnable.
            if (activeInHierarchy)
                component.RunAwake();
            return component;
        }

        public T GetComponent<T>()
        {
            return m_liComponents.OfType<T>().FirstOrDefault();
        }

        public bool TryGetComponent<T>(out T _component)
        {
            _component = GetComponent<T>();
            return _component != null;
        }

        internal IEnumerable<GameObject> SelfAndChildren()
        {
            yield return this;
            foreach (Transform child in transform.m_liChildren.ToList())
            {
                foreach (GameObject gameObject in child.gameObject.SelfAndChildren())
                    yield return gameObject;
            }
        }

        private void RunPendingAwakes()
        {
            foreach (Component component in m_liComponents.ToList())
                component.RunAwake();
        }

        internal void DestroyNow()
        {
            if (m_bDestroyed)
                return;
            foreach (Transform child in transform.m_liChildren.ToList())
                child.gameObject.DestroyNow();
            foreach (Component component in m_liComponents.ToList())
                component.DestroyNow();
            m_bDestroyed = true;
            transform.SetParent(null);
            m_scene.m_data?.m_liRootObjects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_bAwoken;
        internal bool m_bStarted;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        internal void RunAwake()
        {
            if (m_bAwoken)
                return;
            m_bAwoken = true;
            CallMessage(this, "Awake");
        }

        internal void DestroyNow()
        {
            if (m_bDestroyed)
                return;
            if (m_bAwoken)
                CallMessage(this, "OnDestroy");
            m_bDestroyed = true;
            m_gameObject.m_liComponents.Remove(this);
        }
    }

    /// <summary>
    /// There is no enabled flag, so every awoken behaviour on an active object gets Start, Update
    /// and OnGUI. Unity skips disabled ones.
    /// </summary>
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> m_liChildren = new List<Transform>();

        /// <summary>
        /// A plain stored value: unlike Unity, moving a parent never moves its children.
        /// </summary>
        public Vector3 position { get; set; }
        public Transform parent { get; private set; }

        public void SetParent(Transform _parent)
        {
            if (parent != null)
                parent.m_liChildren.Remove(this);
            else if (_parent != null)
                gameObject.m_scene.m_data?.m_liRootObjects.Remove(gameObject);
            parent = _parent;
            if (parent != null)
                parent.m_liChildren.Add(this);
            else if (!gameObject.m_bDestroyed)
            {
                gameObject.m_scene = SceneManager.GetActiveScene();
                gameObject.m_scene.m_data.m_liRootObjects.Add(gameObject);
            }
        }
    }

    /// <summary>
    /// The host's side of the player loop: Unity itself would run these messages every frame.
    /// </summary>
    public static class StandInEngine
    {
        public static void RunFrame()
        {
            List<MonoBehaviour> liBehaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(x => x.m_bAwoken).ToList();
            foreach (MonoBehaviour behaviour in liBehaviours.Where(x => !x.m_bStarted))
            {
                behaviour.m_bStarted = true;
                Object.CallMessage(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in liBehaviours.Where(x => x && x.gameObject.activeInHierarchy))
                Object.CallMessage(behaviour, "Update");
            // OnGUI is sent once per frame here. Unity may call it several times per frame, once
            // for each GUI event.
            foreach (MonoBehaviour behaviour in liBehaviours.Where(x => x && x.gameObject.activeInHierarchy))
                Object.CallMessage(behaviour, "OnGUI");
            Object.DestroyPending();
        }

        /// <summary>
        /// Destroys every object of every scene, so that a host can build its scene again.
        /// </summary>
        public static void Reset()
        {
            Object.DestroyPending();
            SceneManager.UnloadAll();
        }
    }
}
