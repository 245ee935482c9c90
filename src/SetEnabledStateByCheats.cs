/*
 * At start, keeps its GameObject active only when the global cheat flag matches the configured
 * target state.
 */
using UnityEngine;

namespace ELLEDEX.Cheats
{
    public class SetEnabledStateByCheats : MonoBehaviour
    {
        [SerializeField] bool m_bTargetCheatState;
        void Start ()
        {
            this.gameObject.SetActive ( CheatManager.s_bCheatsEnabled == m_bTargetCheatState );
        }
    }
}
