/*
 * Marks a method as a quick cheat, holding its category, button label, tooltip and two display
 * flags.
 */
using System;

namespace ELLEDEX.Cheats
{
    /// <summary>
    /// Each method can carry at most one of these attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class QuickCheatAttribute : Attribute
    {
        public string m_strCategory;
        public string m_strButtonName;
        public string m_strTooltip;
        public bool m_bHasIcon;
        public bool m_bHideQuickCheatUI;

        /// <summary>
        /// Both flags default to false when omitted.
        /// </summary>
        public QuickCheatAttribute(string _strCategory, string _strButtonName, string _strTooltip, bool _bHasIcon = false, bool _bHideQuickCheatUI = false)
        {
            m_strCategory = _strCategory;
            m_strButtonName = _strButtonName;
            m_strTooltip = _strTooltip;
            m_bHasIcon = _bHasIcon;
            m_bHideQuickCheatUI = _bHideQuickCheatUI;
        }
    }
}
