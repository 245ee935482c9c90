/*
 * Lost schoolmate asset; its guid string records the rescue in save data.
 */
using UnityEngine;

namespace ELLEDEX.PlayerProgression
{
    [CreateAssetMenu(menuName = "SO/ELLEDEX/Progression/Lost Schoolmate")]
    public class LostSchoolmate_SO : ScriptableObject
    {
        public string strGuid;
    }
}
