/*
 * Skips Story Act 1 from the hub when cheats call Activate, which first refuses if a skip is
 * already running, the game is not in the hub state, or the configured milestone is already
 * unlocked. Otherwise it locks input to the UI rule set and starts a direct teleport to the hub
 * room. The teleport's callback fires the configured events on the first active player and saves
 * progression. The save-completion callback then clears the shared in-progress flag and restores
 * input.
 */
using ELLEDEX.Entities.PossessionSystem;
using ELLEDEX.GameState;
using ELLEDEX.GenericGameEvents;
using ELLEDEX.Hub;
using ELLEDEX.PlayerProgression;
using ELLEDEX.SaveLoad;

using UnityEngine;

namespace ELLEDEX.Cheats
{
    [CreateAssetMenu ( menuName = "SO/ELLEDEX/Debug/Cheats/Skip Story Act 1 Cheat" )]
    public class SkipStoryAct1Cheat_SO : ScriptableObject
    {
        [SerializeField] ProgressionMilestoneBase_SO m_dontActiveIfMilestoneUnlockedSO = null;
        [SerializeReference] GenericGameEventBase[] m_arInvokeEvents = null;


        /// <summary>
        /// Static, so it is shared by every instance of this asset; it is set when a skip starts
        /// and cleared only in the save callback, which blocks overlapping skips.
        /// </summary>
        static bool s_bCheatInProgress = false;

        internal void Activate ()
        {
            if ( s_bCheatInProgress )
            {
                Debug.LogError ( $"Cannot skip Story Act 1 because a skip is already in progress." );
                return;
            }

            if ( GameStateManager.eGameState != GameStateManager.GameState.HUB )
            {
                Debug.LogError ( $"Cannot skip Story Act 1 because Player is not in Hub." );
                return;
            }

            if ( ProgressionSaveData.bIsProgressionMilestoneUnlocked ( m_dontActiveIfMilestoneUnlockedSO ) )
            {
                Debug.LogError ( $"Cannot skip Story Act 1 because Player has already progressed past Game Intro." );
                return;
            }

            Debug.Log ( $"Skipping Story Act 1 via Cheat ..." );
            s_bCheatInProgress = true;
            // Pushed for all players here and popped in the save callback, so the push and pop
            // stay paired across the whole skip.
            InputUtils.RewiredControllerManager.Instance.PushControllerMapRuleSetAllPlayers ( InputUtils.ControllerMapRuleSet.UI, false );

            // The last argument is a predicate that becomes true only after the save callback
            // clears the in-progress flag.
            HubManager.DirectRoomTeleportation
                (
                HubRoomType.HUB_ROOM,
                () =>
                {
                    InvokeEvents();
                    SaveLoadManager.Instance.SaveProgressionToStorage ( () => { s_bCheatInProgress = false; InputUtils.RewiredControllerManager.Instance.PopControllerMapRuleSetAllPlayers ( InputUtils.ControllerMapRuleSet.UI ); Debug.Log ( $"Finished skipping Story Act 1." ); }, false );
                },
                () => !s_bCheatInProgress
                );
        }

        private void InvokeEvents ()
        {
            // Events fire on the first active player entity, so at least one must exist.
            Entities.Entity player = Entities.EntityManager.Instance.liActivePlayerEntities[0];
            for ( int ii = 0; ii < m_arInvokeEvents.Length; ii++ )
            {
                GenericGameEventBase GE = m_arInvokeEvents[ii];
                // Empty slots in the serialized array are skipped.
                if ( GE != null )
                {
                    GE.OnActivation ( player.gameObject, null );
                }
            }
        }
    }
}
