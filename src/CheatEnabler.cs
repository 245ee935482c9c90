/*
 * Sets whether cheats are on, once during ordered initialization, by checking the command line for
 * one exact argument. OrderedAwake makes that check and copies the result into three static
 * switches before signalling that it is finished. OrderedStart only signals.
 */
using LB_Utility.Unity;
using UnityEngine;

namespace ELLEDEX.Cheats
{
    public class CheatEnabler : MonoBehaviour, IOrderedInitializable
    {
        private const string c_strEnableCheatsCmdArg = "-YxHgySEQNr5j";

        public void OrderedAwake(OrderedInitializer.InitializationCallback _finishedCallback)
        {
            TryEnableCheats();

            _finishedCallback?.Invoke();
        }

        public void OrderedStart(OrderedInitializer.InitializationCallback _finishedCallback)
        {
            _finishedCallback?.Invoke();
        }

        private void TryEnableCheats()
        {
            SetCheatsEnabled(bShouldEnableCheats());
        }

        private void SetCheatsEnabled(bool _bEnable)
        {
            // False is written as well when the argument is absent, so the three switches always
            // agree.
            CheatManager.s_bCheatsEnabled = _bEnable;
            ELLEDEX.GameState.GameStateManager.s_bCheatsEnabled = _bEnable;
            DebuggingEssentials.WindowManager.s_bEnableConsoleAndInspector = _bEnable;
        }

        private bool bShouldEnableCheats()
        {
            string[] commandLineArgs = System.Environment.GetCommandLineArgs();
            foreach (string argument in commandLineArgs)
            {
                // Matching is exact and case-sensitive. Any position in the argument list counts.
                if (argument == c_strEnableCheatsCmdArg)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
