/*
 * Checks start-up behaviour through scripted player runs: the logging set-up, settings files
 * written and read back across runs, the continue prompt, Escape quitting, the screen-resolution
 * fallback and the repair of unreadable settings. The VR tests instead run in-process on the host.
 * One instantiates the input manager prefab after Host.Reset, and others continue in-process to
 * time the headset volume popup and count orientation recenters.
 */
using System.IO;
using Assets.Scripts.Input;
using UnityEngine;
using UnityEngine.VR;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void ContinueWithAButtonOpensTheMainSceneAndTheNextRunReadsItsFilesBack()
        {
            string folder = Player.NewSaveFolder();
            // Seven seconds of waiting reaches the continue prompt, and show prints it as a "| "
            // line.
            string output = Player.Run("wait 7\nshow\npad Action1\nwait 3\n", folder);

            Assert.Contains("Logging successfully configured from embedded logConfig asset.", output);
            Assert.Contains("Platform initialized.", output);
            Assert.Contains("Loading: mainScene", output);
            Assert.Contains("| Press any button to continue", output);
            Assert.Contains("Received button input to continue", output);
            Assert.Contains("Active scene: mainScene", output);
            Assert.True(File.Exists(Path.Combine(folder, "playerSettings.xml")));
            Assert.True(File.Exists(Path.Combine(folder, "logConfig.xml")));

            // The second run in the same folder finds the logConfig.xml and playerSettings.xml the
            // first run wrote.
            string again = Player.Run("wait 1\n", folder);
            Assert.Contains("Logging successfully configured from external file.", again);
            Assert.DoesNotContain("playerSettings.xml does not exist", again);
        }

        [Fact]
        public void EscapeAtTheContinuePromptQuits()
        {
            // Run without a save folder. Escape at the prompt leaves loadingScene active and never
            // starts the main-scene load.
            string output = Player.Run("wait 7\nkey Escape\nwait 3\n");
            Assert.Contains("Active scene: loadingScene", output);
            Assert.DoesNotContain("to continue, loading main scene", output);
        }

        [Fact]
        public void ATooNarrowScreenFallsBackAndAWideOneIsKept()
        {
            // A width of 800 falls back and a width of 1280 is kept, so the width limit lies
            // between the two. A 0x0 screen falls back too.
            Assert.Contains("Setting resolutions to fallback: 1280x720", Player.Run("wait 1\n", null, "-screen 800x1000"));
            Assert.Contains("Setting resolutions to fallback", Player.Run("wait 1\n", null, "-screen 0x0"));
            Assert.DoesNotContain("fallback", Player.Run("wait 1\n", null, "-screen 1280x1024"));
        }

        [Fact]
        public void UnreadablePlayerSettingsAreReplacedByDefaultsWrittenBack()
        {
            string folder = Player.NewSaveFolder();
            string path = Path.Combine(folder, "playerSettings.xml");
            // Content that cannot be parsed as XML is overwritten by the run with a default
            // PlayerSettings document.
            File.WriteAllText(path, "not xml");
            Player.Run("wait 1\n", folder);
            Assert.Contains("<PlayerSettings", File.ReadAllText(path));
        }

        /// <summary>
        /// The subclass gives the test access to the inherited static currentControlType, so a
        /// stored choice can be preset before the manager starts.
        /// </summary>
        class StoredControlType : KTInputManager
        {
            public static void Set(ControlType type) { currentControlType = type; }
        }

        [Fact]
        public void InVRWithoutAGazeControlsPrefabTheInputManagerStartsOnTheGamepad()
        {
            Host.Reset();
            // VR is enabled only around Instantiate, so start-up sees VR. The stored Gaze choice
            // still yields Gamepad because the gaze controls prefab is null.
            VRSettings.enabled = true;
            Application.persistentDataPath = Player.NewSaveFolder();
            StoredControlType.Set(ControlType.Gaze);
            GameObject prefab = InputManagerPrefab.Create();
            prefab.GetComponent<KTInputManager>().GazeControlsPrefab = null;
            Object.Instantiate(prefab);
            VRSettings.enabled = false;
            Assert.Equal(ControlType.Gamepad, KTInputManager.Instance.CurrentControlType);
            Assert.True(KTInputManager.Instance.IsActiveController(KTInputManager.Instance.GamepadControls));
        }

        [Fact]
        public void AHeadsetVolumeChangeShowsItsStepForOneAndAHalfSecondsThenFadesOut()
        {
            Player.ContinueInProcess(true);
            Assert.Equal(ControlType.Gaze, KTInputManager.Instance.CurrentControlType);
            Renderer popup = KTInputManager.Instance.GazeControls.VolumeControl.GetComponent<Renderer>();
            Assert.False(popup.enabled);

            // Each volume level shows as a vertical texture offset: 0.6 gives 0.375 and 0 gives
            // 0.9375. Each change is picked up within one frame.
            AudioListener.volume = 0.6f;
            Host.RunFrame();
            Assert.True(popup.enabled);
            Assert.Equal(0.375f, popup.material.mainTextureOffset.y, 4);
            AudioListener.volume = 0f;
            Host.RunFrame();
            Assert.Equal(0.9375f, popup.material.mainTextureOffset.y, 4);

            // Timed from the last volume change. At 1.4 s the popup is still fully opaque, at 1.75
            // s it is part way through fading, and by 2.25 s it is hidden.
            Host.RunFor(1.4f);
            Assert.True(popup.enabled);
            Assert.Equal(1f, popup.sharedMaterial.color.a);
            Host.RunFor(0.35f);
            Assert.True(popup.enabled);
            Assert.InRange(popup.sharedMaterial.color.a, 0.01f, 0.99f);
            Host.RunFor(0.5f);
            Assert.False(popup.enabled);
        }

        [Fact]
        public void ResettingTheOrientationInVRRecentersOnceWhileBlackAndOutsideVRDoesNothing()
        {
            Player.ContinueInProcess(true);
            // Recenters from earlier in the run are counted in before, so only the difference is
            // asserted.
            int before = InputTracking.RecenterCount;

            // The second reset arrives 0.2 s after the first, while the first is still in
            // progress, and no recenter has happened yet. Within the next 0.5 s exactly one
            // recenter occurs, and it is not repeated later.
            SceneManager.Instance.ResetOrientation();
            Host.RunFor(0.2f);
            SceneManager.Instance.ResetOrientation();
            Assert.Equal(before, InputTracking.RecenterCount);
            Host.RunFor(0.5f);
            Assert.Equal(before + 1, InputTracking.RecenterCount);
            Host.RunFor(2);
            Assert.Equal(before + 1, InputTracking.RecenterCount);

            // A reset after the first has finished recenters again.
            SceneManager.Instance.ResetOrientation();
            Host.RunFor(2);
            Assert.Equal(before + 2, InputTracking.RecenterCount);

            // With VR disabled, a reset leaves the recenter count unchanged.
            VRSettings.enabled = false;
            SceneManager.Instance.ResetOrientation();
            Host.RunFor(2);
            Assert.Equal(before + 2, InputTracking.RecenterCount);
        }
    }
}
