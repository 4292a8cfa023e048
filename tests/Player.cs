using System;
using System.Diagnostics;
using System.IO;
using InControl;
using UnityEngine;
using UnityEngine.VR;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs player/ as a child process with typed input, in a save folder of its own, or the game in-process.</summary>
    public static class Player
    {
        public static string NewSaveFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// In-process: starts loadingScene in a fresh save folder (in VR when asked), continues (a tap in VR, which
        /// gives gaze controls, else Action1) and opens mainScene. Returns the folder.
        /// </summary>
        public static string ContinueInProcess(bool vr)
        {
            Host.Reset();
            KTInputManager.CurrentDevice = KTInputManager.CurrentSecondScreenDevice = InputDevice.Null;
            VRSettings.enabled = vr;
            string folder = NewSaveFolder();
            Application.persistentDataPath = folder;
            Scenes.Register();
            Host.LoadScene("loadingScene");
            Host.RunFor(7);
            if (vr) Host.PressMouse(0); else Host.PressPad(InputControlType.Action1);
            Host.RunFor(3);
            return folder;
        }

        /// <summary>Runs the player in <paramref name="folder"/> (working and save folder) and returns what it printed.</summary>
        public static string Run(string input, string folder = null, string args = "")
        {
            folder = folder ?? NewSaveFolder();
            var info = new ProcessStartInfo("dotnet", $"exec \"{Path.Combine(AppContext.BaseDirectory, "player.dll")}\" {args}")
            {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                Assert.True(process.WaitForExit(120000), "player did not finish");
                return output.Result + error.Result;
            }
        }
    }
}
