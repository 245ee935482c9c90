/*
 * Global game state kept in static members, so other code reads it without the instance;
 * eGameState starts as HUB, the enum's first value. OnCoopPlayerJoined switches co-op on and
 * EntityPossessionManager.LeaveCoopMode switches it off.
 */
using WelroRix.Singletons;

namespace ELLEDEX.GameState
{
    public class GameStateManager : MonoBehaviourSingleton<GameStateManager>
    {
        public enum GameState
        {
            HUB,
            Dungeon,
            Loading,
            Other
        }

        public static bool s_bCheatsEnabled;

        public static GameState eGameState { get; private set; }
        public static bool bCoopActive { get; set; }

        private void Awake()
        {
            CreateInstance();
        }

        public static void SetGameState(GameState _eGameState)
        {
            eGameState = _eGameState;
        }

        public static void OnCoopPlayerJoined()
        {
            bCoopActive = true;
        }
    }
}
