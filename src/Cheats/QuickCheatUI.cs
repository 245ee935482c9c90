using System.Linq;
using System.Reflection;
using ELLEDEX.UI;
using UnityEngine;

namespace ELLEDEX.Cheats
{
    /// <summary>
    /// The reader of QuickCheatAttribute: one button per quick cheat of the cheat manager.
    /// </summary>
    public class QuickCheatUI : MonoBehaviour
    {
        private GameObject m_entries;

        public void Show()
        {
            ScreenEntries.Open(gameObject, ref m_entries);

            var quickCheats = typeof(CheatManager).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(x => (method: x, attribute: x.GetCustomAttribute<QuickCheatAttribute>()))
                .Where(x => x.attribute != null)
                .OrderBy(x => x.attribute.m_strCategory);

            foreach ((MethodInfo method, QuickCheatAttribute attribute) in quickCheats)
            {
                ScreenEntries.AddButton(m_entries, attribute.m_strCategory + "/" + attribute.m_strButtonName + (attribute.m_bHasIcon ? " [icon]" : ""), () =>
                {
                    method.Invoke(CheatManager.Instance, null);
                    if (attribute.m_bHideQuickCheatUI)
                        gameObject.SetActive(false);
                });
            }
        }
    }
}
