/*
 * Holds progression as five static sets of guid strings, which SaveLoadManager serialises as they
 * stand. Adding a guid twice changes nothing, and removing an absent one is ignored. Only a first
 * milestone unlock and SaveUnlockedCustomizationPieces write to storage; every other call changes
 * memory only.
 */
using System.Collections.Generic;
using ELLEDEX.PlayerProgression;

namespace ELLEDEX.SaveLoad
{
    /// <summary>
    /// The player's progression as it is saved; SaveLoadManager writes these sets to storage.
    /// </summary>
    public static class ProgressionSaveData
    {
        internal static readonly HashSet<string> s_hsMilestones = new HashSet<string>();
        internal static readonly HashSet<string> s_hsCustomizationPieces = new HashSet<string>();
        internal static readonly HashSet<string> s_hsCollectedArtifacts = new HashSet<string>();
        internal static readonly HashSet<string> s_hsRescuedLostSchoolmates = new HashSet<string>();
        internal static readonly HashSet<string> s_hsCollectedCollectables = new HashSet<string>();

        /// <summary>
        /// Returns true only when the milestone was not unlocked before; only then the game saves by
        /// itself, unless auto save is disabled.
        /// </summary>
        public static bool bUnlockProgressionMilestone(ProgressionMilestoneBase_SO _milestoneSO)
        {
            if (!s_hsMilestones.Add(_milestoneSO.strGuid))
            {
                return false;
            }

            // The flag is read on each unlock, so setting it first lets many milestones unlock
            // without a file write for each one.
            if (!SaveLoadManager.s_bDisableAutoSave)
            {
                // Needs a SaveLoadManager whose Awake has set Instance.
                SaveLoadManager.Instance.SaveProgressionToStorage();
            }
            return true;
        }

        public static bool bIsProgressionMilestoneUnlocked(ProgressionMilestoneBase_SO _milestoneSO) => s_hsMilestones.Contains(_milestoneSO.strGuid);

        /// <summary>
        /// The file still lists the guid until the next save.
        /// </summary>
        public static void RemoveProgressionMilestone(ProgressionMilestoneBase_SO _milestoneSO) => s_hsMilestones.Remove(_milestoneSO.strGuid);

        /// <summary>
        /// Call SaveUnlockedCustomizationPieces afterwards to write the unlock.
        /// </summary>
        public static void UnlockNonDefaultCustomizationPiece(string _strGuid) => s_hsCustomizationPieces.Add(_strGuid);

        /// <summary>
        /// Writes all five sets, not just the customization pieces.
        /// </summary>
        public static void SaveUnlockedCustomizationPieces() => SaveLoadManager.Instance.SaveProgressionToStorage();

        /// <summary>
        /// Memory only; the guid is written by the next save.
        /// </summary>
        public static void SaveCollectedArtifact(string _strGuid) => s_hsCollectedArtifacts.Add(_strGuid);

        public static bool bIsLostSchoolmateRescued(string _strGuid) => s_hsRescuedLostSchoolmates.Contains(_strGuid);

        /// <summary>
        /// Rescue and collection changes below also stay in memory until a save.
        /// </summary>
        public static void RescueLostSchoolmate(string _strGuid) => s_hsRescuedLostSchoolmates.Add(_strGuid);

        public static void RemoveRescuedLostSchoolmate(string _strGuid) => s_hsRescuedLostSchoolmates.Remove(_strGuid);

        public static bool bIsCollectableCollected(string _strGuid) => s_hsCollectedCollectables.Contains(_strGuid);

        public static void CollectCollectable(string _strGuid) => s_hsCollectedCollectables.Add(_strGuid);

        public static void RemoveCollectedCollectable(string _strGuid) => s_hsCollectedCollectables.Remove(_strGuid);
    }
}
