/*
 * Counts stats per Stat_SO asset in one lifetime table and writes them as JSON, keyed by asset
 * name, under Unity's persistent data path. An unset stat reads as zero; the singleton is set in
 * Awake.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.StatTrackingSystem
{
    public class StatTracker : MonoBehaviourSingleton<StatTracker>
    {
        internal const string c_strStatTrackingFileName = "StatTracking.json";

        public class Stats
        {
            internal readonly Dictionary<Stat_SO, int> m_dictValues = new Dictionary<Stat_SO, int>();

            public void ModifyStat(Stat_SO _statSO, int _iAmount = 1)
            {
                // The default 1 counts one occurrence; negative amounts subtract with no floor,
                // e.g. 3 plus -5 gives -2.
                m_dictValues[_statSO] = GetStat(_statSO) + _iAmount;
            }

            public int GetStat(Stat_SO _statSO)
            {
                return m_dictValues.TryGetValue(_statSO, out int iValue) ? iValue : 0;
            }
        }

        public Stats LifeTimeStats { get; } = new Stats();

        private void Awake()
        {
            CreateInstance();
        }

        public void SaveStatTrackingData()
        {
            // Two stat assets sharing a name make ToDictionary throw ArgumentException, so nothing
            // is written.
            Dictionary<string, int> dictStats = LifeTimeStats.m_dictValues.ToDictionary(x => x.Key.name, x => x.Value);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, c_strStatTrackingFileName), JsonSerializer.Serialize(dictStats));
        }
    }
}
