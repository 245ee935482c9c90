// The host's part: Unity's player loop and input, read as typed lines from standard input.
using System;
using System.Globalization;
using System.Linq;
using DebuggingEssentials;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX.Example
{
    public static class Program
    {
        public static void Main()
        {
            ExampleScene.Build();
            StandInEngine.RunFrame();

            string strLine;
            while ((strLine = Console.ReadLine()) != null)
            {
                HandleLine(strLine);
            }
        }

        /// <summary>
        /// Handles one typed line, then runs one frame.
        /// </summary>
        public static void HandleLine(string _strLine)
        {
            // As Unity does for a script's exception, it is logged and the game goes on.
            try
            {
                HandleInput(_strLine);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            StandInEngine.RunFrame();
        }

        private static void HandleInput(string _strLine)
        {
            string strLine = _strLine.Trim();
            string[] arWords = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);

            if (strLine == "`")
            {
                RuntimeConsole.SetActive(!RuntimeConsole.bIsActive);
            }
            else if (strLine == "ui")
            {
                Selectable[] arSelectables = ActiveSelectables();
                for (int i = 0; i < arSelectables.Length; i++)
                {
                    string strState = arSelectables[i] is Toggle toggle ? (toggle.isOn ? " [on]" : " [off]") : string.Empty;
                    Console.WriteLine($"{i}: {arSelectables[i].name}{strState}");
                }
            }
            else if (arWords.Length == 2 && arWords[0] == "click" && int.TryParse(arWords[1], out int iIndex))
            {
                Selectable[] arSelectables = ActiveSelectables();
                if (iIndex < 0 || iIndex >= arSelectables.Length)
                    Console.WriteLine("No button " + iIndex + ".");
                else if (arSelectables[iIndex] is Toggle toggle)
                    toggle.isOn = !toggle.isOn;
                else if (arSelectables[iIndex] is Button button)
                    button.onClick.Invoke();
            }
            else if (arWords.Length == 3 && arWords[0] == "mouse"
                && float.TryParse(arWords[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float fX)
                && float.TryParse(arWords[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float fY))
            {
                Rewired.ReInput.controllers.Mouse.screenPosition = new Vector2(fX, fY);
            }
            else if (strLine.Length > 0)
            {
                RuntimeConsole.ExecuteCommand(strLine);
            }
        }

        private static Selectable[] ActiveSelectables()
        {
            return UnityEngine.Object.FindObjectsOfType<Selectable>().ToArray();
        }
    }
}
