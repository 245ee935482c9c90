/*
 * Marker component added to every generated room object, holding whether the room was visited;
 * GenerateFloor sets it for the start room.
 */
using UnityEngine;

namespace ELLEDEX.DungeonSystem
{
    public class DungeonRoom : MonoBehaviour
    {
        public bool bVisited { get; private set; }

        public void SetVisited(bool _bVisited)
        {
            bVisited = _bVisited;
        }
    }
}
