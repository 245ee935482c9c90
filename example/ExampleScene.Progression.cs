using System.Linq;
using ELLEDEX.Achievements;
using ELLEDEX.Cheats;
using ELLEDEX.Database;
using ELLEDEX.EntityAbilities;
using ELLEDEX.GenericGameEvents;
using ELLEDEX.Hub;
using ELLEDEX.PlayerProgression;
using ELLEDEX.SaveLoad;
using ELLEDEX.StatTrackingSystem;
using ELLEDEX.StatTrackingSystem.EventListener;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace ELLEDEX.Example
{
    public static partial class ExampleScene
    {
        internal const string c_strMissingMilestone = "ms_missing", c_strSkipStorySpellKey = "Spell_Shadow";
        internal static readonly (string strField, string[] arGuids)[] s_arMilestoneArrays =
        {
            ("m_arFactionUnlockMilestoneGuids", new[] { "ms_faction_north", "ms_faction_south", c_strMissingMilestone }),
            ("m_arRitualPiecesFoundMilestoneGuids", new[] { "ms_ritual_found_1", "ms_ritual_found_2" }),
            ("m_arRitualPiecesPlacedMilestoneGuids", new[] { "ms_ritual_placed_1", "ms_ritual_placed_2" }),
            ("m_arDungeonModifierUnlockMilestoneGuids", new[] { "ms_modifier_hard", "ms_modifier_cursed" })
        };
        private static Stat_SO[] s_arGameplayPursuits;
        private static SkipStoryAct1Cheat_SO s_skipStoryAct1CheatSO;

        static partial void RegisterProgressionAssets()
        {
            ProgressionMilestoneBase_SO Milestone(string _strGuid, string _strLabel)
            {
                ProgressionMilestoneBase_SO milestoneSO = Asset<ProgressionMilestoneBase_SO>(_strGuid, _strLabel);
                milestoneSO.strGuid = _strGuid;
                return milestoneSO;
            }
            ProgressionMilestoneBase_SO gameIntroDoneSO = Milestone("ms_game_intro_done", "Milestones_Story");
            RegisterDatabase(ScriptableObjectDatabaseType.Milestone, new[] { Milestone("ms_teleport", "Milestones_Story"), gameIntroDoneSO }
                .Concat(s_arMilestoneArrays.SelectMany(x => x.arGuids).Where(x => x != c_strMissingMilestone).Select(x => Milestone(x, "Milestones_Faction")))
                .Select(x => (x.strGuid, (ScriptableObject)x)).ToArray());
            LostSchoolmate_SO[] arSchoolmates = { Asset<LostSchoolmate_SO>("Schoolmate_Mira", "LostSchoolmates"), Asset<LostSchoolmate_SO>("Schoolmate_Toban", "LostSchoolmates") };
            foreach (LostSchoolmate_SO schoolmateSO in arSchoolmates)
                schoolmateSO.strGuid = schoolmateSO.name;
            RegisterDatabase(ScriptableObjectDatabaseType.LostSchoolmates, arSchoolmates.Select(x => (x.strGuid, (ScriptableObject)x)).ToArray());
            foreach (string strCollectable in new[] { "Collectable_FireBanner", "Collectable_IceTotem" })
                Asset<FactionCollectable_SO>(strCollectable, "FactionCollectables").strGuid = strCollectable;
            s_arGameplayPursuits = new[] { "CombatPursuit", "ExplorationPursuit", "FactionPursuit" }.Select(x => Asset<Stat_SO>(x)).ToArray();

            UnlockMilestoneGameEvent milestoneEvent = new UnlockMilestoneGameEvent();
            SetField(milestoneEvent, "m_milestoneSO", gameIntroDoneSO);
            UnlockSpellGameEvent spellEvent = new UnlockSpellGameEvent();
            SetField(spellEvent, "m_spellSO", Addressables.LoadAssetAsync<EntityAbility_SO>(c_strSkipStorySpellKey).WaitForCompletion());
            s_skipStoryAct1CheatSO = Asset<SkipStoryAct1Cheat_SO>("SkipStoryAct1Cheat");
            SetField(s_skipStoryAct1CheatSO, "m_dontActiveIfMilestoneUnlockedSO", gameIntroDoneSO);
            SetField(s_skipStoryAct1CheatSO, "m_arInvokeEvents", new GenericGameEventBase[] { milestoneEvent, spellEvent });
        }

        static partial void BuildProgression(GameObject _kept, GameObject _hub, CheatManager _cheatManager)
        {
            SetField(_cheatManager, "m_teleportUnlockedMilestone", new AssetReference("ms_teleport"));
            foreach ((string strField, string[] arGuids) in s_arMilestoneArrays)
                SetField(_cheatManager, strField, arGuids);
            SetField(_cheatManager, "m_skipStoryAct1CheatSO", s_skipStoryAct1CheatSO);

            GameObject progression = Child(_kept, "Progression");
            progression.AddComponent<SaveLoadManager>();
            progression.AddComponent<StatTracker>();
            SetField(progression.AddComponent<StatTrackingEventListener>(), "m_arGameplayPursuits", s_arGameplayPursuits);
            SetField(progression.AddComponent<AchievementUnlocker>(), "m_arPlatformAchievementIDs", new[] { "ACH_FIRST_DUNGEON", "ACH_ALL_SCHOOLMATES", "ACH_STORY_ACT_1" });

            Child(_hub, "HubManager").AddComponent<HubManager>();
            GameObject hubRoom = Child(_hub, "HubRoom");
            hubRoom.transform.position = new Vector3(12f, 0f, -4f);
            SetField(Child(_hub, "HubFloorLayout").AddComponent<HubFloorLayout>(), "m_arRooms", new[] { hubRoom.transform });
        }
    }
}
