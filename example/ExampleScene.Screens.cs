using ELLEDEX.Cheats;
using ELLEDEX.InputUtils;
using ELLEDEX.UI.Ingame.DevSettings;
using ELLEDEX.UI.Ingame.Dungeon;
using ELLEDEX.UI.Ingame.FactionCollections;
using ELLEDEX.UI.Ingame.GenericUnlockUI;
using ELLEDEX.UI.Ingame.ProgressionMilestones;
using ELLEDEX.UI.Ingame.Schoolmates;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

namespace ELLEDEX.Example
{
    public static partial class ExampleScene
    {
        static partial void RegisterScreenAssets()
        {
            foreach (string strCode in new[] { "en", "de", "fr" })
                LocalizationSettings.AvailableLocales.Locales.Add(Locale.CreateLocale(strCode));
        }

        static partial void BuildScreens(GameObject _kept, GameObject _hub, CheatManager _cheatManager)
        {
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[0];
            Child(_kept, "GameConstants").AddComponent<GameConstants.GameConstants>();
            Child(_kept, "RewiredControllerManager").AddComponent<RewiredControllerManager>();

            // Each screen hides itself in Awake once it has registered its opener.
            GameObject screens = Child(_kept, "Screens");
            QuickCheatUI quickCheatUI = Child(screens, "QuickCheatUI").AddComponent<QuickCheatUI>();
            quickCheatUI.gameObject.SetActive(false);
            Child(screens, "GenericUnlockUI").AddComponent<GenericUnlockUI>();
            Child(screens, "ProgressionMilestoneTestUI").AddComponent<ProgressionMilestoneTestUI>();
            Child(screens, "FactionCollectionsTestUI").AddComponent<FactionCollectionsTestUI>();
            Child(screens, "LostSchoolmateUnlockUI").AddComponent<LostSchoolmateUnlockUI>();
            Child(screens, "DungeonSelectionUI").AddComponent<DungeonSelectionUI>();

            GameObject quickCheatsButton = Child(screens, "Quick Cheats");
            quickCheatsButton.AddComponent<Button>().onClick.AddListener(quickCheatUI.Show);
            SetField(quickCheatsButton.AddComponent<SetEnabledStateByCheats>(), "m_bTargetCheatState", true);
            Child(screens, "DevSettingsMenu").AddComponent<DevSettingsMenu>();
        }
    }
}
