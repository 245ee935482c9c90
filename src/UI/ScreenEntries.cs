/*
 * Builds bare test screens in code. Each entry is a new child GameObject carrying a Button or
 * Toggle with its listener, and Open also adds a Close button that hides the screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ELLEDEX.UI
{
    /// <summary>
    /// A screen holds its entries under one child object, so opening it again replaces them all.
    /// </summary>
    public static class ScreenEntries
    {
        public static void Open(GameObject _screen, ref GameObject _entries)
        {
            // Unity destroys the old child at the end of the frame, so it briefly sits beside the
            // new one.
            Object.Destroy(_entries);
            _screen.SetActive(true);
            _entries = Entry(_screen, "Entries");
            AddButton(_entries, "Close", () => _screen.SetActive(false));
        }

        public static void AddButton(GameObject _entries, string _strName, Action _onClick)
        {
            Entry(_entries, _strName).AddComponent<Button>().onClick.AddListener(_onClick);
        }

        public static void AddToggle(GameObject _entries, string _strName, bool _bOn, Action _onSwitchedOn, Action _onSwitchedOff)
        {
            Toggle toggle = Entry(_entries, _strName).AddComponent<Toggle>();
            // Set before the listener is added, so the starting state fires no callback.
            toggle.isOn = _bOn;
            toggle.onValueChanged.AddListener((bool _bIsOn) => (_bIsOn ? _onSwitchedOn : _onSwitchedOff)());
        }

        private static GameObject Entry(GameObject _parent, string _strName)
        {
            GameObject entry = new GameObject(_strName);
            entry.transform.SetParent(_parent.transform);
            return entry;
        }
    }
}
