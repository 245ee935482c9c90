using System;
using System.Collections.Generic;
using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.Achievements
{
    public class AchievementUnlocker : MonoBehaviourSingleton<AchievementUnlocker>
    {
        [SerializeField]
        private string[] m_arPlatformAchievementIDs;

        private readonly HashSet<string> m_hsUnlockedAchievementIDs = new HashSet<string>();

        private void Awake()
        {
            CreateInstance();
        }

        public bool bIsPlatformAchievementUnlocked(string _strID) => m_hsUnlockedAchievementIDs.Contains(_strID);

        public void UnlockPlatformAchievement(string _strID)
        {
            if (Array.IndexOf(m_arPlatformAchievementIDs, _strID) < 0)
            {
                Debug.LogError($"Unknown platform achievement ID {_strID}.");
                return;
            }

            if (m_hsUnlockedAchievementIDs.Add(_strID))
            {
                Debug.Log($"Unlocked platform achievement {_strID}.");
            }
        }

        public void UnlockAllPlatformAchievements()
        {
            foreach (string strID in m_arPlatformAchievementIDs)
            {
                UnlockPlatformAchievement(strID);
            }
        }

        public void ResetPlatformAchievements()
        {
            m_hsUnlockedAchievementIDs.Clear();
            Debug.Log("Reset all platform achievements.");
        }
    }
}
