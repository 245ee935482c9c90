/*
 * Debug overlay. GUI.Label draws only during an OnGUI call, so the caller runs this from one and
 * supplies the world-to-GUI mapping.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace ELLEDEX.Entities
{
    public static class PlayerTargetingTrigger
    {
        private const float c_fTargetingRange = 15f;

        /// <summary>
        /// Labels each hostile entity in a player's targeting range with its targeting penalty, its distance to that player.
        /// </summary>
        public static void TryDrawTargetingDebugGUI(Func<Vector3, Vector2> _worldToGUIPosition)
        {
            if (EntityManager.Instance == null)
                return;

            foreach (Entity player in EntityManager.Instance.liActivePlayerEntities)
            {
                foreach (Entity target in EntityManager.Instance.liActiveEntities)
                {
                    float fPenalty = Vector3.Distance(player.transform.position, target.transform.position);
                    // The range is inclusive: a distance of 15 is labelled and 15.01 is not. A
                    // hostile within range of two players gets one label per player at the same
                    // spot. The label is formatted invariantly, so 12.345 shows as 12.3 with a dot
                    // in any locale.
                    if (target.bIsHostile && fPenalty <= c_fTargetingRange)
                        GUI.Label(new Rect(_worldToGUIPosition(target.transform.position), new Vector2(200f, 50f)), fPenalty.ToString("0.0", CultureInfo.InvariantCulture), GUI.skin.label);
                }
            }
        }
    }
}
