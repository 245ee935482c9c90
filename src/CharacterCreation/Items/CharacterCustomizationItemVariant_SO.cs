using UnityEngine;

namespace ELLEDEX.CharacterCreation.Items
{
    public enum CustomizationPieceType
    {
        Default,
        DevReward,
        Pursuit,
        PromoCode
    }

    public class CharacterCustomizationItemVariant_SO : ScriptableObject
    {
        public CustomizationPieceType eType;
    }
}
