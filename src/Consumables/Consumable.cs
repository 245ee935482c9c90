/*
 * An empty ScriptableObject type, so each consumable is an asset with no data of its own.
 */
using UnityEngine;

namespace ELLEDEX.Consumables
{
    public class Consumable : ScriptableObject
    {
    }
}
