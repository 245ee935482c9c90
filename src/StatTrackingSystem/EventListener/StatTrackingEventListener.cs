/*
 * Cheat entry points that add points to gameplay pursuits, the stat assets listed in the
 * inspector, by changing StatTracker's lifetime stats and logging the new total.
 */
using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.StatTrackingSystem.EventListener
{
    /// <summary>
    /// Turns gameplay into pursuit points. Each gameplay pursuit is a lifetime stat named after it.
    /// </summary>
    public class StatTrackingEventListener : MonoBehaviourSingleton<StatTrackingEventListener>
    {
        /// <summary>
        /// Added, not set, to every pursuit, so a pursuit at 10 ends at 100009; nothing caps the
        /// total.
        /// </summary>
        private const int c_iMaxPursuitPoints = 99999;

        [SerializeField]
        private Stat_SO[] m_arGameplayPursuits;

        private void Awake()
        {
            CreateInstance();
        }

        public void CheatAddPursuitPoints(string _strPursuitName, int _iAddPoints)
        {
            foreach (Stat_SO pursuitSO in m_arGameplayPursuits)
            {
                // Exact, case-sensitive name match; only the first listed pursuit with that name
                // is changed.
                if (pursuitSO.name == _strPursuitName)
                {
                    AddPursuitPoints(pursuitSO, _iAddPoints);
                    return;
                }
            }
            // Reached only when no pursuit matched; nothing is changed.
            Debug.LogError($"There is no Gameplay Pursuit named {_strPursuitName}.");
        }

        public void CheatMaxAllPursuits()
        {
            foreach (Stat_SO pursuitSO in m_arGameplayPursuits)
            {
                AddPursuitPoints(pursuitSO, c_iMaxPursuitPoints);
            }
        }

        private void AddPursuitPoints(Stat_SO _pursuitSO, int _iAddPoints)
        {
            // Needs StatTracker's Awake to have set Instance.
            StatTracker.Instance.LifeTimeStats.ModifyStat(_pursuitSO, _iAddPoints);
            Debug.Log($"Gameplay Pursuit {_pursuitSO.name} now has {StatTracker.Instance.LifeTimeStats.GetStat(_pursuitSO)} points.");
        }
    }
}
