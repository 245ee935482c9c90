/*
 * Per-room asset; its name labels the room GameObject and the room-clear log.
 */
using UnityEngine;

namespace ELLEDEX.DungeonSystem
{
    public class DungeonRoomData_SO : ScriptableObject
    {
    }
}
