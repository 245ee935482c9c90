/*
 * Event payload types sent through UnityEventManager<DungeonEvent>; the floor-entered one carries
 * no data.
 */
namespace ELLEDEX.DungeonSystem
{
    public class DungeonEvent
    {
    }

    public class DungeonFloorEnteredEvent : DungeonEvent
    {
    }
}
