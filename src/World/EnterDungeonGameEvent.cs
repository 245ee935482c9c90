using System;
using ELLEDEX.GenericGameEvents;
using UnityEngine;

namespace ELLEDEX.World
{
    [Serializable]
    public class EnterDungeonGameEvent : GenericGameEventBase
    {
        /// <summary>
        /// The dungeon generation listens to this to start the dungeon.
        /// </summary>
        public static Action<GameObject, Action> s_enterDungeonEvent;

        public override void OnActivation(GameObject _activator, Action _onFinished)
        {
            s_enterDungeonEvent?.Invoke(_activator, _onFinished);
        }
    }
}
