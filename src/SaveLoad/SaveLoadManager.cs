/*
 * Writes the five progression sets as one JSON file under Unity's persistent data path, replacing
 * the previous file each time. Awake registers the scene instance as the singleton that
 * ProgressionSaveData calls, and the static flag lets callers suppress the automatic save after
 * milestone unlocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.SaveLoad
{
    public class SaveLoadManager : MonoBehaviourSingleton<SaveLoadManager>
    {
        internal const string c_strProgressionFileName = "Progression.json";

        public static bool s_bDisableAutoSave;

        private void Awake()
        {
            CreateInstance();
        }

        public void SaveProgressionToStorage(Action _onSaved = null, bool _bLogSaved = true)
        {
            string strPath = Path.Combine(Application.persistentDataPath, c_strProgressionFileName);
            // Each key maps to its live set, serialised as a JSON array of guid strings.
            Dictionary<string, HashSet<string>> dictProgression = new Dictionary<string, HashSet<string>>
            {
                { "Milestones", ProgressionSaveData.s_hsMilestones },
                { "CustomizationPieces", ProgressionSaveData.s_hsCustomizationPieces },
                { "CollectedArtifacts", ProgressionSaveData.s_hsCollectedArtifacts },
                { "RescuedLostSchoolmates", ProgressionSaveData.s_hsRescuedLostSchoolmates },
                { "CollectedCollectables", ProgressionSaveData.s_hsCollectedCollectables }
            };
            // Synchronous; an IO failure throws before the log and the callback run.
            File.WriteAllText(strPath, JsonSerializer.Serialize(dictProgression));

            if (_bLogSaved)
            {
                Debug.Log($"Saved progression to {strPath}.");
            }
            _onSaved?.Invoke();
        }
    }
}
