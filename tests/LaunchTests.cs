/*
 * Checks that the launch argument gates the cheat console in a separately started Example process,
 * and that SetEnabledStateByCheats shows its object only when the cheat state matches its target.
 * RunExample feeds console lines to the child process through standard input and collects
 * everything it prints. The in-process test switches cheats on or off through TestGame.Start and
 * reads the UI listing through the ui command.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ELLEDEX.Cheats;
using ELLEDEX.Example;
using UnityEngine;
using Xunit;

namespace ELLEDEX.Tests
{
    public class LaunchTests
    {
        /// <summary>
        /// Stdin is closed after the lines so the child reaches end of input. Stdout is read to its
        /// end before WaitForExit, so a full output pipe can't block the child.
        /// </summary>
        private static string RunExample(string _strArguments, params string[] _arLines)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " " + _strArguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            using Process process = Process.Start(startInfo);
            foreach (string strLine in _arLines)
                process.StandardInput.WriteLine(strLine);
            process.StandardInput.Close();
            string strOutput = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return strOutput;
        }

        [Fact]
        public void LaunchFlagOpensConsoleAndRunsCommands()
        {
            // The same run checks one valid command, an unknown command, a bad argument and the
            // help listing.
            string strOutput = RunExample("-YxHgySEQNr5j", "`", "player.ModifyCurrency 5", "no.SuchCommand", "entities.DamageEntity 1 x", "help");

            Assert.Contains("Modified the player's currency by 5.", strOutput);
            Assert.Contains("Error: Unknown command", strOutput);
            Assert.Contains("Error: Cannot convert 'x'", strOutput);
            Assert.Contains("dungeon.challenges.CompleteChallengeOfIndex", strOutput);
        }

        [Fact]
        public void WithoutLaunchFlagConsoleStaysClosed()
        {
            // This argument differs from the accepted one only in letter case, and the console
            // must stay disabled.
            string strOutput = RunExample("-yxhgyseqnr5j", "`", "player.ModifyCurrency 5");

            Assert.DoesNotContain("Modified the player's currency", strOutput);
            Assert.Contains("disabled", strOutput);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SetEnabledStateByCheatsShowsObjectOnlyForItsTarget(bool _bCheats)
        {
            TestGame.Start(_bCheats, false);
            // The object is deactivated before the component is added, so Unity defers the
            // component's Awake until the target field has been set to false.
            GameObject onlyWithoutCheats = new GameObject("Only Without Cheats");
            onlyWithoutCheats.SetActive(false);
            ExampleScene.SetField(onlyWithoutCheats.AddComponent<SetEnabledStateByCheats>(), "m_bTargetCheatState", false);
            onlyWithoutCheats.SetActive(true);

            string strOutput = TestGame.Type("ui");

            // The UI listing shows Quick Cheats only with cheats on. The object stays active only
            // without cheats.
            Assert.Equal(_bCheats, strOutput.Contains("Quick Cheats"));
            Assert.Equal(!_bCheats, onlyWithoutCheats.activeSelf);
        }
    }
}
