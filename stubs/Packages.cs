// Stand-ins for the small package calls: Rewired's mouse, MagicaCloth's update rate, ECM's ground culling flag, URP's camera data.
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static ControllerHelper controllers { get; } = new ControllerHelper();

        public class ControllerHelper
        {
            public Mouse Mouse { get; } = new Mouse();
        }
    }

    public class Mouse
    {
        /// <summary>
        /// Holds whatever the host sets, starting at the screen centre. Rewired reports the real
        /// cursor position instead.
        /// </summary>
        public Vector2 screenPosition { get; set; } = new Vector2(Screen.width / 2f, Screen.height / 2f);
    }
}

namespace MagicaCloth
{
    public class MagicaPhysicsManager
    {
        private static MagicaPhysicsManager s_instance;
        private int m_iUpdatesPerSecond = 90;

        public static MagicaPhysicsManager Instance => s_instance ??= new MagicaPhysicsManager();

        /// <summary>
        /// Accepts 5, 10 ... 60 and 90, 120, 150, 180 updates per second.
        /// </summary>
        public bool bSetUpdateTime(int _iUpdatesPerSecond)
        {
            bool bValid = _iUpdatesPerSecond >= 5 && _iUpdatesPerSecond <= 60 && _iUpdatesPerSecond % 5 == 0
                || _iUpdatesPerSecond >= 90 && _iUpdatesPerSecond <= 180 && _iUpdatesPerSecond % 30 == 0;
            if (bValid)
                m_iUpdatesPerSecond = _iUpdatesPerSecond;
            return bValid;
        }
    }
}

namespace ECM.Components
{
    public class CharacterMovement : MonoBehaviour
    {
        public static bool bCullGroundDetectionWithYConstraint;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        public bool renderPostProcessing = true;
    }
}
