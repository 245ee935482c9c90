/*
 * Cycles through the daytime names set in the inspector. LoadNextDaytime is static but works on
 * the singleton instance, so that instance must exist.
 */
using System.Collections.Generic;
using UnityEngine;
using WelroRix.Maths;
using WelroRix.Singletons;

namespace ELLEDEX.Environment
{
    public class DaytimeManager : MonoBehaviourSingleton<DaytimeManager>
    {
        [SerializeField]
        private List<string> m_liDaytimes = new List<string>();

        private int m_iDaytimeIndex;

        /// <summary>
        /// Starts at the first name; reading from an empty list throws.
        /// </summary>
        public string strCurrentDaytime => m_liDaytimes[m_iDaytimeIndex];

        private void Awake()
        {
            CreateInstance();
        }

        public static void LoadNextDaytime()
        {
            MathHelper.ModifyZeroBasedIndex(ref Instance.m_iDaytimeIndex, 1, Instance.m_liDaytimes.Count);
            Debug.Log($"Daytime is now {Instance.strCurrentDaytime}.");
        }
    }
}
