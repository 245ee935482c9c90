// Stand-in for Unity Localization: the locales the host adds and the selected one.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string _strCode)
        {
            Code = _strCode;
        }

        public string Code { get; }
    }

    public class Locale : ScriptableObject
    {
        public LocaleIdentifier Identifier { get; private set; }

        public static Locale CreateLocale(string _strCode)
        {
            Locale locale = CreateInstance<Locale>();
            locale.name = _strCode;
            locale.Identifier = new LocaleIdentifier(_strCode);
            return locale;
        }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();

        public Locale GetLocale(LocaleIdentifier _identifier)
        {
            return Locales.FirstOrDefault(x => x.Identifier.Code == _identifier.Code);
        }
    }

    public static class LocalizationSettings
    {
        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();
        /// <summary>
        /// This setter only stores the locale. Unity's setter also raises its
        /// selected-locale-changed event.
        /// </summary>
        public static Locale SelectedLocale { get; set; }
    }
}
