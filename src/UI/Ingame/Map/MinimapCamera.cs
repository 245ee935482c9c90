/*
 * Grows an axis-aligned box around the positions of rooms added to it, for the minimap camera. The
 * first room sets both corners; each later one widens each axis on its own, and the box never
 * shrinks.
 */
using System;
using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.UI.Ingame.Map
{
    public class MinimapCamera : MonoBehaviourSingleton<MinimapCamera>
    {
        private bool m_bHasBounds;

        public Vector3 v3BoundsMin { get; private set; }
        public Vector3 v3BoundsMax { get; private set; }

        private void Awake()
        {
            CreateInstance();
        }

        public void AddRoomToCameraBounds(Transform _room)
        {
            Vector3 v3Position = _room.position;
            if (!m_bHasBounds)
            {
                m_bHasBounds = true;
                v3BoundsMin = v3Position;
                v3BoundsMax = v3Position;
                return;
            }

            // E.g. bounds (0,0,0)-(3,1,3) and a room at (-4,2,5) give (-4,0,0)-(3,2,5).
            v3BoundsMin = new Vector3(MathF.Min(v3BoundsMin.x, v3Position.x), MathF.Min(v3BoundsMin.y, v3Position.y), MathF.Min(v3BoundsMin.z, v3Position.z));
            v3BoundsMax = new Vector3(MathF.Max(v3BoundsMax.x, v3Position.x), MathF.Max(v3BoundsMax.y, v3Position.y), MathF.Max(v3BoundsMax.z, v3Position.z));
        }
    }
}
