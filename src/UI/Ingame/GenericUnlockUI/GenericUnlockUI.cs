/*
 * A hidden screen with one button per ScriptableObject carrying any of the set labels; a click
 * applies that asset to the first player's controller or to progression save data, chosen by the
 * asset's type. Awake sets the singleton, binds the static OnShow delegate and hides the object.
 * The labels must be set with SetAssetLabel before the screen is shown, since Show passes the
 * stored array as it is.
 */
using System;
using ELLEDEX.Consumables;
using ELLEDEX.Entities.PossessionSystem;
using ELLEDEX.EntityAbilities;
using ELLEDEX.EntityStatSystem;
using ELLEDEX.PlayerProgression;
using ELLEDEX.SaveLoad;
using UnityEngine;
using UnityEngine.AddressableAssets;
using WelroRix.Singletons;
using Object = UnityEngine.Object;

namespace ELLEDEX.UI.Ingame.GenericUnlockUI
{
    /// <summary>
    /// One button per asset under the set labels; a click unlocks or adds it as the console commands do.
    /// </summary>
    public class GenericUnlockUI : MonoBehaviourSingleton<GenericUnlockUI>
    {
        public static Action OnShow;

        private string[] m_arAssetLabels;
        private GameObject m_entries;

        private void Awake()
        {
            CreateInstance();
            OnShow = Show;
            gameObject.SetActive(false);
        }

        public void SetAssetLabel(string _strLabel)
        {
            // Replaces, rather than adds to, any labels set earlier.
            SetAssetLabel(new[] { _strLabel });
        }

        public void SetAssetLabel(string[] _arLabels)
        {
            m_arAssetLabels = _arLabels;
        }

        private void Show()
        {
            ScreenEntries.Open(gameObject, ref m_entries);
            Addressables.LoadAssetsAsync<ScriptableObject>(m_arAssetLabels,
                (ScriptableObject _asset) => ScreenEntries.AddButton(m_entries, _asset.name, () => Unlock(_asset)), Addressables.MergeMode.Union);
        }

        private static void Unlock(ScriptableObject _asset)
        {
            PlayerEntityController playerController = EntityPossessionManager.Instance.GetPlayerController(0);
            // The first matching case wins, so an asset that is both an artifact and an ability
            // getter is handled as an artifact; an asset matching no case changes nothing yet is
            // still logged as unlocked.
            switch (_asset)
            {
                case IAbilityArtifact artifact:
                    PlayerEntityController.UnlockAbility(artifact.IModifyAbility);
                    playerController.AddArtifact(artifact);
                    break;
                case IAbilityGetter spell:
                    PlayerEntityController.UnlockAbility(spell);
                    break;
                case Consumable consumable:
                    playerController.SpellHandler.SetConsumable(consumable, Object.Instantiate(consumable));
                    break;
                case EntityStatMod_SO statMod:
                    playerController.AddModificationList(statMod.StatModificationList);
                    break;
                case ProgressionMilestoneBase_SO milestone:
                    // Saves only on a first unlock and only while auto save is on.
                    ProgressionSaveData.bUnlockProgressionMilestone(milestone);
                    break;
                case LostSchoolmate_SO schoolmate:
                    // Memory only; nothing saves here.
                    ProgressionSaveData.RescueLostSchoolmate(schoolmate.strGuid);
                    break;
            }

            Debug.Log("Unlocked " + _asset.name + ".");
        }
    }
}
