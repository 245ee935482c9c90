/*
 * In Awake, adds a toggle under this object that sets or clears the static flag for showing the
 * targeting penalty UI.
 */
using UnityEngine;

namespace ELLEDEX.UI.Ingame.DevSettings
{
    public class DevSettingsMenu : MonoBehaviour
    {
        public static bool bShowTargetingPenaltyUi;

        private void Awake()
        {
            ScreenEntries.AddToggle(gameObject, "Show Targeting Penalty", bShowTargetingPenaltyUi,
                () => bShowTargetingPenaltyUi = true, () => bShowTargetingPenaltyUi = false);
        }
    }
}
