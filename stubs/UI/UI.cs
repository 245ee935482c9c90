// Stand-in for Unity's UnityEvents and UI selectables; the host lists the active ones and clicks them.
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action m_onInvoke;

        public void AddListener(Action _call) => m_onInvoke += _call;
        public void RemoveListener(Action _call) => m_onInvoke -= _call;
        public void Invoke() => m_onInvoke?.Invoke();
    }

    public class UnityEvent<T>
    {
        private Action<T> m_onInvoke;

        public void AddListener(Action<T> _call) => m_onInvoke += _call;
        public void RemoveListener(Action<T> _call) => m_onInvoke -= _call;
        public void Invoke(T _arg) => m_onInvoke?.Invoke(_arg);
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// This Selectable has no interactable state, navigation or graphics, unlike Unity's.
    /// </summary>
    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool m_bIsOn;

        public bool isOn
        {
            get => m_bIsOn;
            set
            {
                if (m_bIsOn == value)
                    return;
                m_bIsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
