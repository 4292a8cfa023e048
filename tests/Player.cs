using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs player/ as a child process with typed input, in a save folder of its own.</summary>
    public static class Player
    {
        public static string NewSaveFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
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
