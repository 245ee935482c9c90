/*
 * One lazily created manager per base type maps each exact event type to a combined delegate of
 * its listeners.
 */
using System;
using System.Collections.Generic;

namespace WelroRix.Unity.EventManager
{
    public class UnityEventManager<TBase>
    {
        private static UnityEventManager<TBase> s_instance;
        private readonly Dictionary<Type, Delegate> m_dictListeners = new Dictionary<Type, Delegate>();

        public static UnityEventManager<TBase> Instance => s_instance ??= new UnityEventManager<TBase>();

        public void AddListener<T>(Action<T> _listener) where T : TBase
        {
            m_dictListeners.TryGetValue(typeof(T), out Delegate listeners);
            // Combine with null yields the listener itself; adding one listener twice makes it run
            // twice.
            m_dictListeners[typeof(T)] = Delegate.Combine(listeners, _listener);
        }

        public void RemoveListener<T>(Action<T> _listener) where T : TBase
        {
            if (m_dictListeners.TryGetValue(typeof(T), out Delegate listeners))
                m_dictListeners[typeof(T)] = Delegate.Remove(listeners, _listener);
        }

        public void TriggerEvent<T>(T _event) where T : TBase
        {
            if (m_dictListeners.TryGetValue(typeof(T), out Delegate listeners))
                (listeners as Action<T>)?.Invoke(_event);
        }
    }
}
