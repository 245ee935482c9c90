/*
 * Runtime records for a generated floor: one entry per room in floor order, pairing a visited
 * slot, the room component and the room asset, with index 0 as the start room.
 */
using System.Collections.Generic;

namespace ELLEDEX.DungeonSystem
{
    public class DungeonRoomSlot
    {
        public bool bVisited { get; private set; }

        public void SetVisited(bool _bVisited)
        {
            bVisited = _bVisited;
        }
    }

    public class DungeonRoomRuntimeData
    {
        public DungeonRoomSlot m_slot;
        public DungeonRoom m_dungeonRoom;
        public DungeonRoomData_SO m_roomData;
    }

    public class DungeonRoomRuntimeCollection
    {
        public List<DungeonRoomRuntimeData> m_liRuntimeData = new List<DungeonRoomRuntimeData>();
    }
}
