/*
 * Lists the hub room kinds; HUB_ROOM is the only one defined.
 */
namespace ELLEDEX.Hub
{
    public enum HubRoomType
    {
        HUB_ROOM
    }
}
