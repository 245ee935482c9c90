/*
 * Runs OrderedAwake, and separately OrderedStart, on the listed behaviours one at a time, each
 * only after the previous one calls back. Unity's Awake and Start each start a chain at index 0. A
 * behaviour that never calls back stops its chain, and the Start chain begins when Unity calls
 * Start, whether or not the Awake chain has finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LB_Utility.Unity
{
    public interface IOrderedInitializable
    {
        void OrderedAwake(OrderedInitializer.InitializationCallback _finishedCallback);
        void OrderedStart(OrderedInitializer.InitializationCallback _finishedCallback);
    }

    /// <summary>
    /// Each behaviour is initialised only after the previous one has called back.
    /// </summary>
    public class OrderedInitializer : MonoBehaviour
    {
        public delegate void InitializationCallback();

        [SerializeField]
        private List<MonoBehaviour> m_liInitializables = new List<MonoBehaviour>();

        private void Awake()
        {
            Initialize(0, (IOrderedInitializable x, InitializationCallback _callback) => x.OrderedAwake(_callback));
        }

        private void Start()
        {
            Initialize(0, (IOrderedInitializable x, InitializationCallback _callback) => x.OrderedStart(_callback));
        }

        private void Initialize(int _iIndex, Action<IOrderedInitializable, InitializationCallback> _initialize)
        {
            if (_iIndex >= m_liInitializables.Count)
                return;

            // Throws InvalidCastException for an entry that does not implement
            // IOrderedInitializable.
            _initialize((IOrderedInitializable)m_liInitializables[_iIndex], () => Initialize(_iIndex + 1, _initialize));
        }
    }
}
