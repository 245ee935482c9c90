/*
 * A hidden test screen listing the lost schoolmate assets of the database passed through the
 * static delegate, which Awake binds, as toggles for their rescued state. Other asset types in the
 * database are skipped, the toggles appear at once in database order, and toggling changes
 * in-memory save data only.
 */
using System;
using System.Linq;
using ELLEDEX.Database;
using ELLEDEX.PlayerProgression;
using ELLEDEX.SaveLoad;
using UnityEngine;

namespace ELLEDEX.UI.Ingame.Schoolmates
{
    public class LostSchoolmateUnlockUI : MonoBehaviour
    {
        public static Action<ScriptableObjectDatabase> s_oOpenLostSchoolmateUnlockUI;

        private GameObject m_entries;

        private void Awake()
        {
            s_oOpenLostSchoolmateUnlockUI = Show;
            gameObject.SetActive(false);
        }

        private void Show(ScriptableObjectDatabase _databaseSO)
        {
            ScreenEntries.Open(gameObject, ref m_entries);
            foreach (LostSchoolmate_SO schoolmateSO in _databaseSO.CachedReferences.Select(x => x.ScriptableObject).OfType<LostSchoolmate_SO>())
            {
                ScreenEntries.AddToggle(m_entries, schoolmateSO.name, ProgressionSaveData.bIsLostSchoolmateRescued(schoolmateSO.strGuid),
                    () => ProgressionSaveData.RescueLostSchoolmate(schoolmateSO.strGuid),
                    () => ProgressionSaveData.RemoveRescuedLostSchoolmate(schoolmateSO.strGuid));
            }
        }
    }
}
