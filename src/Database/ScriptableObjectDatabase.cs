/*
 * Maps GUID strings to ScriptableObject assets for one database asset. The serialized
 * CachedReferences list is the source, and lookups go through a dictionary that is built from it
 * on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ELLEDEX.Database
{
    public enum ScriptableObjectDatabaseType
    {
        Milestone,
        EntityDatasheets,
        Spell,
        Artifact,
        Consumable,
        StatMods,
        CharacterCustomization,
        LostSchoolmates
    }

    public class ScriptableObjectDatabase : ScriptableObject
    {
        [Serializable]
        public class SOCacheEntry
        {
            public string strGuid;
            public ScriptableObject ScriptableObject;
        }

        public List<SOCacheEntry> CachedReferences = new List<SOCacheEntry>();

        /// <summary>
        /// Stays null until the first lookup. After that, later edits to CachedReferences are not
        /// seen by lookups.
        /// </summary>
        private Dictionary<string, ScriptableObject> m_dictGuidToObject;

        /// <summary>
        /// Built once from CachedReferences; it only ever grows by Add, so it enumerates in entry order.
        /// </summary>
        public Dictionary<string, ScriptableObject> GetGuidDictionary()
        {
            // ToDictionary throws if two entries share a strGuid or if one has a null strGuid.
            return m_dictGuidToObject ??= CachedReferences.ToDictionary(x => x.strGuid, x => x.ScriptableObject);
        }

        public bool bTryGetScriptableObject(string _strGuid, out ScriptableObject _scriptableObject)
        {
            return GetGuidDictionary().TryGetValue(_strGuid, out _scriptableObject);
        }
    }
}
