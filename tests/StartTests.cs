using System.IO;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void ContinueWithAButtonOpensTheMainSceneAndTheNextRunReadsItsFilesBack()
        {
            string folder = Player.NewSaveFolder();
            string output = Player.Run("wait 7\nshow\npad Action1\nwait 3\n", folder);

            Assert.Contains("Logging successfully configured from embedded logConfig asset.", output);
            Assert.Contains("Platform initialized.", output);
            Assert.Contains("Loading: mainScene", output);
            Assert.Contains("| Press any button to continue", output);
            Assert.Contains("Received button input to continue", output);
            Assert.Contains("Active scene: mainScene", output);
            Assert.True(File.Exists(Path.Combine(folder, "playerSettings.xml")));
            Assert.True(File.Exists(Path.Combine(folder, "logConfig.xml")));

            string again = Player.Run("wait 1\n", folder);
            Assert.Contains("Logging successfully configured from external file.", again);
            Assert.DoesNotContain("playerSettings.xml does not exist", again);
        }

        [Fact]
        public void EscapeAtTheContinuePromptQuits()
        {
            string output = Player.Run("wait 7\nkey Escape\nwait 3\n");
            Assert.Contains("Active scene: loadingScene", output);
            Assert.DoesNotContain("to continue, loading main scene", output);
        }

        [Fact]
        public void ATooNarrowScreenFallsBackAndAWideOneIsKept()
        {
            Assert.Contains("Setting resolutions to fallback: 1280x720", Player.Run("wait 1\n", null, "-screen 800x1000"));
            Assert.Contains("Setting resolutions to fallback", Player.Run("wait 1\n", null, "-screen 0x0"));
            Assert.DoesNotContain("fallback", Player.Run("wait 1\n", null, "-screen 1280x1024"));
        }

        [Fact]
        public void UnreadablePlayerSettingsAreReplacedByDefaultsWrittenBack()
        {
            string folder = Player.NewSaveFolder();
            string path = Path.Combine(folder, "playerSettings.xml");
            File.WriteAllText(path, "not xml");
            Player.Run("wait 1\n", folder);
            Assert.Contains("<PlayerSettings", File.ReadAllText(path));
        }
    }
}
