using System;
using System.Collections.Generic;
using System.Linq;
using ELLEDEX.Artifacts;
using ELLEDEX.CharacterCreation.Items;
using ELLEDEX.Cheats;
using ELLEDEX.Consumables;
using ELLEDEX.Database;
using ELLEDEX.EntityAbilities;
using ELLEDEX.EntityStatSystem;
using ELLEDEX.StatTrackingSystem;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace ELLEDEX.Example
{
    public static partial class ExampleScene
    {
        private const string c_strDefaultSpellsKey = "AbilityContainer_DefaultSpells";
        private static readonly string[] s_arArtifactPools = { "core", "advanced", "synergy", "support" };

        static partial void RegisterDatabaseAssets()
        {
            List<EntityAbility_SO> liSpells = new[] { "Frost", "Jostle", "Fireball", "Shadow", "Vortex" }
                .Select(x => Asset<EntityAbility_SO>("Spell_" + x, "Spells")).ToList();
            RegisterDatabase(ScriptableObjectDatabaseType.Spell, DatabaseEntries(liSpells));
            Asset<AbilityContainer>(c_strDefaultSpellsKey).liAbilities.AddRange(liSpells.Take(2));

            // Two artifacts per pool: the first modifies a default spell, the second a spell locked at start; the last is in no pool.
            string[] arArtifacts = { "Frost_Shards", "Shadow_Cloak", "Jostle_Shockwave", "Fireball_Burn", "Frost_Nova", "Shadow_Veil", "Jostle_Guard", "Shadow_Mend", "Vortex_Pull" };
            List<AbilityArtifact_SO> liArtifacts = new List<AbilityArtifact_SO>();
            foreach (string strArtifact in arArtifacts)
            {
                AbilityArtifact_SO artifact = Asset<AbilityArtifact_SO>("Artifact_" + strArtifact, "Artifacts");
                SetField(artifact, "m_strGuid", "guid_" + artifact.name);
                SetField(artifact, "m_modifiedAbility", liSpells.Find(x => x.name == "Spell_" + strArtifact.Split('_')[0]));
                SetField(artifact, "m_collectedAmountStatSO", Asset<Stat_SO>("Stat_Collected_" + artifact.name));
                liArtifacts.Add(artifact);
            }
            for (int i = 0; i < s_arArtifactPools.Length; i++)
                Asset<ArtifactContainer>("ArtifactContainer_" + s_arArtifactPools[i]).liArtifacts.AddRange(liArtifacts.GetRange(2 * i, 2));
            RegisterDatabase(ScriptableObjectDatabaseType.Artifact, DatabaseEntries(liArtifacts));

            RegisterDatabase(ScriptableObjectDatabaseType.Consumable, DatabaseEntries(new[] { "Consumable_Bombpotion", "Consumable_Healthpotion" }
                .Select(x => Asset<Consumable>(x, "Consumables"))));

            EntityStatMod_SO StatMod(EntityStat _eStat, float _fAmount)
            {
                EntityStatMod_SO statMod = Asset<EntityStatMod_SO>("StatMod_" + _eStat, "StatMods");
                statMod.StatModificationList.liModifications.Add(new EntityStatModification { eStat = _eStat, fAmount = _fAmount });
                return statMod;
            }
            RegisterDatabase(ScriptableObjectDatabaseType.StatMods, DatabaseEntries(new[] { StatMod(EntityStat.MaxHealth, 25f), StatMod(EntityStat.MaxShield, 10f) }));

            RegisterDatabase(ScriptableObjectDatabaseType.CharacterCustomization, DatabaseEntries(Enum.GetValues<CustomizationPieceType>().Select(x =>
            {
                CharacterCustomizationItemVariant_SO piece = Asset<CharacterCustomizationItemVariant_SO>("Customization_" + x);
                piece.eType = x;
                return piece;
            })));
        }

        static partial void BuildDatabases(GameObject _kept, GameObject _hub, CheatManager _cheatManager)
        {
            SetField(_cheatManager, "m_defaultSpellsRef", new AssetReference(c_strDefaultSpellsKey));
            foreach (string strPool in s_arArtifactPools)
                SetField(_cheatManager, "m_" + strPool + "Artifacts", new AssetReference("ArtifactContainer_" + strPool));
        }

        internal static void RegisterDatabase(ScriptableObjectDatabaseType _eType, params (string strGuid, ScriptableObject asset)[] _arEntries)
        {
            ScriptableObjectDatabase database = Asset<ScriptableObjectDatabase>("Database_" + _eType);
            foreach ((string strGuid, ScriptableObject asset) in _arEntries)
                database.CachedReferences.Add(new ScriptableObjectDatabase.SOCacheEntry { strGuid = strGuid, ScriptableObject = asset });
        }

        private static (string, ScriptableObject)[] DatabaseEntries(IEnumerable<ScriptableObject> _assets)
        {
            return _assets.Select(x => ("guid_" + x.name, x)).ToArray();
        }
    }
}
