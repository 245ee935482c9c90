/*
 * Helpers that drive the game through Program.HandleLine and return whatever it wrote to
 * Console.Out during that call. Start must run first in each test. Click reads the current "ui"
 * listing and clicks by number, so it depends on the screen left by earlier calls. Test
 * parallelization is disabled for the assembly so these process-wide statics and the redirected
 * console output are not shared between concurrent tests.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using DebuggingEssentials;
using ELLEDEX.Cheats;
using ELLEDEX.Example;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ELLEDEX.Tests
{
    /// <summary>
    /// Builds the example's scene afresh, turns cheats on as CheatEnabler does, and types lines
    /// as a user would, returning what the game printed.
    /// </summary>
    public static class TestGame
    {
        public static string Start(bool _bCheats = true, bool _bOpenConsole = true)
        {
            return Capture(() =>
            {
                // A console left open by an earlier test is closed first, so the backtick below
                // opens it rather than closing it.
                if (RuntimeConsole.bIsActive)
                    RuntimeConsole.SetActive(false);
                ExampleScene.Build();
                CheatManager.s_bCheatsEnabled = _bCheats;
                GameState.GameStateManager.s_bCheatsEnabled = _bCheats;
                WindowManager.s_bEnableConsoleAndInspector = _bCheats;
                // A frame runs after the three flags are set, before the console is opened.
                StandInEngine.RunFrame();
                if (_bOpenConsole)
                    Program.HandleLine("`");
            });
        }

        public static string Type(params string[] _arLines)
        {
            return Capture(() =>
            {
                foreach (string strLine in _arLines)
                    Program.HandleLine(strLine);
            });
        }

        public static T Load<T>(string _strKey) => Addressables.LoadAssetAsync<T>(_strKey).WaitForCompletion();

        /// <summary>
        /// Carriage returns are stripped so that patterns using "$" and "\n" match on every
        /// platform.
        /// </summary>
        public static string Ui() => Type("ui").Replace("\r", "");

        /// <summary>
        /// Clicks the listed button or toggle of that name; a toggle's name may carry its state.
        /// </summary>
        public static string Click(string _strName)
        {
            // Matches a whole line: number, colon, the escaped name, then an optional " [on]" or "
            // [off]". "7: Close" yields 7, and a name passed with its suffix matches with the
            // optional group empty.
            Match match = Regex.Match(Ui(), @"^(\d+): " + Regex.Escape(_strName) + @"( \[o(n|ff)\])?$", RegexOptions.Multiline);
            Assert.True(match.Success, _strName + " is not listed.");
            return Type("click " + match.Groups[1].Value);
        }

        private static string Capture(Action _action)
        {
            TextWriter previous = Console.Out;
            StringWriter writer = new StringWriter();
            // Output goes to a fresh writer. The finally block restores the previous writer even
            // if the action throws, so later output is not swallowed.
            Console.SetOut(writer);
            try
            {
                _action();
            }
            finally
            {
                Console.SetOut(previous);
            }
            return writer.ToString();
        }
    }
}
