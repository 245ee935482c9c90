using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.Hub
{
    public class HubFloorLayout : MonoBehaviourSingleton<HubFloorLayout>
    {
        /// <summary>
        /// One room per HubRoomType, in the enum's order.
        /// </summary>
        [SerializeField]
        private Transform[] m_arRooms;

        private void Awake()
        {
            CreateInstance();
        }

        public Vector3 v3GetRoomPosition(HubRoomType _eRoomType) => m_arRooms[(int)_eRoomType].position;
    }
}
