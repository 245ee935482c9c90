using System;
using UnityEngine;

namespace ELLEDEX.GenericGameEvents
{
    /// <summary>
    /// An event that assets hold by reference and fire for an activating object; _onFinished, when
    /// given, runs once the event is done.
    /// </summary>
    [Serializable]
    public abstract class GenericGameEventBase
    {
        public abstract void OnActivation(GameObject _activator, Action _onFinished);
    }
}
