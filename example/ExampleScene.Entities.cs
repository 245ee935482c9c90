using ELLEDEX.Cheats;
using ELLEDEX.Database;
using ELLEDEX.Entities;
using ELLEDEX.Entities.PossessionSystem;
using UnityEngine;

namespace ELLEDEX.Example
{
    public static partial class ExampleScene
    {
        private static EntityDataSheet s_playerDataSheet;

        static partial void RegisterEntityAssets()
        {
            s_playerDataSheet = DataSheet("Player", 100f, 20f, false);
            RegisterDatabase(ScriptableObjectDatabaseType.EntityDatasheets,
                ("guid_Goblin", DataSheet("Goblin", 80f, 40f, true)),
                ("guid_Villager", DataSheet("Villager", 50f, 0f, false)),
                ("guid_Player", s_playerDataSheet));
        }

        static partial void BuildEntities(GameObject _kept, GameObject _hub, CheatManager _cheatManager)
        {
            Child(_kept, "EntityManager").AddComponent<EntityManager>();
            Child(_kept, "EntityPossessionManager").AddComponent<EntityPossessionManager>();
            SetField(Child(_hub, "PlayerEntitySpawner").AddComponent<PlayerEntitySpawner>(), "m_playerDataSheet", s_playerDataSheet);
        }

        private static EntityDataSheet DataSheet(string _strName, float _fMaxHealth, float _fMaxShield, bool _bHostile)
        {
            EntityDataSheet dataSheet = Asset<EntityDataSheet>(_strName);
            dataSheet.fMaxHealth = _fMaxHealth;
            dataSheet.fMaxShield = _fMaxShield;
            dataSheet.bHostile = _bHostile;
            return dataSheet;
        }
    }
}
