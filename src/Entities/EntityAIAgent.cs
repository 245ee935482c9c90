using UnityEngine;

namespace ELLEDEX.Entities
{
    public class EntityAIAgent : MonoBehaviour
    {
        // While true, every agent stops acting.
        public static bool s_bAICheatEnabled;
    }
}
