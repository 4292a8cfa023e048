/*
 * Drives the main scene's entry flow. Child-process runs type keyboard and gamepad scripts into
 * the verification code screen and read back printed pages and saved progression. In-process cases
 * exercise the digit slots directly, and reload mainScene under different progression and demo
 * settings to see which first screen appears. Marker lines in a script let After find the text
 * printed by the show that follows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Progression;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MainFlowTests
    {
        /// <summary>
        /// Waits out the loading scene, continues and waits for the main scene.
        /// </summary>
        const string Continue = "wait 7\npad Action1\nwait 3\n";

        /// <summary>The texts printed by the `show` that follows each marker line ("#name").</summary>
        static string After(string output, string marker)
        {
            // The player echoes "unknown command: #name" for a marker line. Splitting there keeps
            // the text after it, and the lines starting with "| " until the first other line are
            // that show's output. Carriage returns are removed first.
            var lines = output.Replace("\r", "").Split("unknown command: #" + marker + "\n")[1].Split('\n');
            return string.Concat(lines.TakeWhile(l => l.StartsWith("| ")).Select(l => l + "\n"));
        }

        [Fact]
        public void WrongCodeClearsAndTheGamepadEntersTheRightCodeWhichIsSaved()
        {
            string folder = Player.NewSaveFolder();
            // The keyboard enters 1,2,3, which is wrong. The gamepad then picks 2, 4, 1 and visits
            // Learn More and the controls help before Submit.
            string output = Player.Run(Continue + "#screen\nshow\n"
                + "key Alpha1\nkey Alpha2\nkey Alpha3\n#typed\nshow\nkey Return\n#wrong\nshow\nwait 1\n"
                // 2, 4, 1 on the keypad, down to Learn More and its Back button, the controls screen on a mouse click and cancel, then Submit.
                + "pad DPadRight\npad Action1\npad DPadDown\npad DPadLeft\npad Action1\npad DPadUp\npad Action1\n"
                + "pad DPadDown\nwait 0.05\npad DPadDown\nwait 0.05\npad DPadDown\nwait 0.05\npad DPadDown\npad DPadRight\npad Action1\n#learn\nshow\n"
                + "pad Action1\nmouse 0\n#controls\nshow\npad Action2\n#back\nshow\npad DPadRight\npad Action1\nwait 3\n#next\nshow\n", folder);

            Assert.Contains("| Manual version 1\n| verification code", After(output, "screen"));
            Assert.EndsWith("| verification code\n| 1\n| 2\n| 3\n", After(output, "typed"));
            Assert.EndsWith("| verification code\n| Incorrect code\n", After(output, "wrong"));
            Assert.Contains("| Learn more text\n| Back", After(output, "learn"));
            Assert.Contains("| Controls help\n| Back", After(output, "controls"));
            // Returning from the controls help shows the entered digits again without the Learn
            // More text.
            Assert.EndsWith("| verification code\n| 2\n| 4\n| 1\n", After(output, "back"));
            Assert.DoesNotContain("Learn more text", After(output, "back"));
            Assert.Contains("| Controls tutorial intro\n| Continue\n", After(output, "next"));
            string progression = File.ReadAllText(Path.Combine(folder, "progression.xml"));
            Assert.Contains("<string>1</string>", progression);
            // The right code unlocks class 1 and is saved with the controls tutorial not yet done.
            Assert.Contains("<CompletedControlsTutorial>false</CompletedControlsTutorial>", progression);
        }

        [Fact]
        public void AProgressionWithEverythingDoneGoesStraightToSetup()
        {
            string folder = Player.NewSaveFolder();
            File.WriteAllText(Path.Combine(folder, "progression.xml"), "<ProgressionManager><UnlockedBombClasses><string>1</string></UnlockedBombClasses>"
                + "<WatchedGameOverview>true</WatchedGameOverview><CompletedControlsTutorial>true</CompletedControlsTutorial></ProgressionManager>");
            string output = Player.Run(Continue + "show\n", folder);
            Assert.Contains("Loaded " + Path.Combine(folder, "progression.xml"), output);
            Assert.Contains("Saved " + Path.Combine(folder, "records.xml"), output);
            // With all steps done, neither the code screen nor the tutorial intro appears.
            Assert.DoesNotContain("verification code", output);
            Assert.DoesNotContain("Controls tutorial intro", output);
        }

        [Fact]
        public void DigitEntryIgnoresAFourthDigitAndDeletingFromEmptyStaysAtTheFirstSlot()
        {
            Host.Reset();
            // The screen prefab is found in the unlock scene, inactive objects included.
            GameObject prefab = MainScene.Unlock().GetComponentInChildren<VerificationScreen>(true).gameObject;
            VerificationScreen screen = Object.Instantiate(prefab).GetComponent<VerificationScreen>();
            Host.RunFrame();
            string Digits() => string.Join(",", screen.Digits.Select(d => d.text));

            // There are three slots, so a fourth digit is ignored.
            screen.AddDigit(2); screen.AddDigit(4); screen.AddDigit(1); screen.AddDigit(9);
            Assert.Equal("2,4,1", Digits());
            screen.RemoveDigit();
            Assert.Equal("2,4,", Digits());
            screen.AddDigit(7);
            Assert.Equal("2,4,7", Digits());
            // Removing past empty stops at the first slot, and the next digit goes there.
            for (int i = 0; i < 5; i++) screen.RemoveDigit();
            Assert.Equal(",,", Digits());
            screen.AddDigit(5);
            Assert.Equal("5,,", Digits());

            // A wrong code clears the slots and shows its message for about a second.
            screen.CheckCode("5");
            Assert.Equal(",,", Digits());
            Assert.Contains("Incorrect code", Host.ActiveTexts());
            Host.RunFor(1.1f);
            Assert.DoesNotContain("Incorrect code", Host.ActiveTexts());
        }

        [Fact]
        public void TheFirstUnfinishedStepOrTheDemoSettingPicksTheFirstScreen()
        {
            string folder = Player.ContinueInProcess(false);

            // Writes the given progression, reloads mainScene and returns its texts once the
            // Unlock state is reached.
            string Launch(bool unlocked, bool overview, bool controls)
            {
                ProgressionManager p = ProgressionManager.Instance;
                p.UnlockedBombClasses = unlocked ? new List<string> { "1" } : new List<string>();
                p.WatchedGameOverview = overview;
                p.CompletedControlsTutorial = controls;
                p.WriteProgressionSaveData();
                Host.LoadScene("mainScene");
                Host.RunFor(1);
                Assert.Equal(SceneManager.State.Unlock, SceneManager.Instance.CurrentState);
                return string.Join("|", Host.ActiveTexts());
            }

            // The first unfinished step picks the screen: no unlocked class shows the code, no
            // tutorial shows its intro, and no overview shows the game overview.
            Assert.Contains("verification code", Launch(false, true, true));
            Assert.Contains("Controls tutorial intro", Launch(true, true, false));
            Assert.Contains("Game overview", Launch(true, false, true));
            // The demo setting forces the tutorial even when every step is done.
            File.WriteAllText(Path.Combine(folder, "demoSettings.xml"), "<DemoSettings><AlwaysShowControlsTutorial>true</AlwaysShowControlsTutorial></DemoSettings>");
            DemoManager.Instance.Initialize();
            Assert.Contains("Controls tutorial intro", Launch(true, true, true));

            // Deleting the file and re-initialising leaves DemoManager with no demo settings.
            File.Delete(Path.Combine(folder, "demoSettings.xml"));
            DemoManager.Instance.Initialize();
        }
    }
}
