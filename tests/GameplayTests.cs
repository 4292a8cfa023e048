/*
 * Exercises the bomb gameplay loop in two ways. Some tests run the built player as a child process
 * with a typed input script and check its printed text and save files. Most tests instead load
 * gameplayScene in-process through Play, then reach into the scene's GameplayState, BombGenerator
 * and RecordManager singletons. Every in-process case starts with Host.Reset, so no scene or
 * singleton state carries over between cases. Generate only works after Play has loaded a scene.
 * The cases cover layout, timer, strikes, defusal, freeplay generation, weighted picks and
 * best-time records.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Missions;
using Assets.Scripts.Platform;
using Assets.Scripts.Records;
using Assets.Scripts.Settings;
using UnityEngine;
using Xunit;
using static Assets.Scripts.Missions.ComponentTypeEnum;
using static Assets.Scripts.Records.GameResultEnum;

namespace Tests
{
    public class GameplayTests
    {
        /// <summary>
        /// Progression that unlocks bomb class 1 and marks the overview and controls tutorial as
        /// done, so the main flow goes straight to setup.
        /// </summary>
        const string Progress = "<ProgressionManager><UnlockedBombClasses><string>1</string></UnlockedBombClasses>" +
            "<WatchedGameOverview>true</WatchedGameOverview><CompletedControlsTutorial>true</CompletedControlsTutorial></ProgressionManager>";

        /// <summary>Loads gameplayScene in-process (fresh save folder with the given progression, none when null) and runs a frame.</summary>
        static GameplayState Play(string mission, FreeplaySettings freeplay = null, string progress = Progress)
        {
            // The order matters here. State is reset and the save folder is pointed at a fresh
            // directory before anything loads or writes save data.
            Host.Reset();
            Application.persistentDataPath = Player.NewSaveFolder();
            // With null progress no file is written; a later case uses this to show gameplay still
            // loads without any progression.
            if (progress != null) File.WriteAllText(Path.Combine(Application.persistentDataPath, "progression.xml"), progress);
            Scenes.Register();
            AbstractPlatformUtil.Instance.Initialize();
            Object.Instantiate(InputManagerPrefab.Create());
            // Both statics are set before LoadScene so the loaded scene sees this mission and
            // these freeplay settings; null freeplay means a normal mission.
            GameplayState.MissionToLoad = mission;
            GameplayState.FreeplaySettings = freeplay;
            Host.LoadScene("gameplayScene");
            // A single frame is run so the bomb exists on the returned GameplayState.
            Host.RunFrame();
            return SceneManager.Instance.GameplayState;
        }

        /// <summary>
        /// Builds an extra bomb with the current scene's generator at its spawn point. The same
        /// setting and seed give the same layout.
        /// </summary>
        static Bomb Generate(GeneratorSetting setting, int seed = 1)
        {
            GameplayState state = SceneManager.Instance.GameplayState;
            return state.GetComponent<BombGenerator>().CreateBomb(setting, state.BombSpawnPoint, seed);
        }

        static List<ComponentTypeEnum> Of(ComponentTypeEnum t) => new List<ComponentTypeEnum> { t };

        /// <summary>
        /// All active texts joined by newlines, so page contents can be checked with Contains.
        /// </summary>
        static string Shown() => string.Join("\n", Host.ActiveTexts());

        /// <summary>
        /// Lists the component types in a face's slots. Null slots, such as the timer's slot on the
        /// timer face, are dropped by the Unity truthiness filter.
        /// </summary>
        static List<ComponentTypeEnum> Types(BombFace f) =>
            f.GetComponent<Selectable>().Children.Where(c => c).Select(c => c.GetComponent<BombComponent>().ComponentType).ToList();

        /// <summary>
        /// Counts non-overlapping occurrences by splitting: "a-b-c".Split("-") gives 3 pieces, so 2
        /// matches.
        /// </summary>
        static int Count(string text, string part) => text.Split(part).Length - 1;

        [Fact]
        public void AMissionFromTheBinderExplodesAtTimeOutThenRetryReplaysAndContinueReturnsToSetup()
        {
            string folder = Player.NewSaveFolder();
            File.WriteAllText(Path.Combine(folder, "progression.xml"), Progress);
            // The script waits out the loading scene, continues, moves down twice to the first
            // mission, then confirms twice to start it.
            string start = "wait 7\npad Action1\nwait 3\npad DPadDown\nwait 0.2\npad DPadDown\nwait 0.2\npad Action1\nwait 1\npad Action1\n";
            // Waiting 306 s outlasts the 5:00 timer. Action1 on the results page retries, and 320
            // s later the bomb explodes again. DPadLeft then Action1 continues back to setup.
            string output = Player.Run(start + "wait 306\nshow\npad Action1\nshow\nwait 1\npad Action1\nwait 320\n" +
                "pad DPadLeft\nwait 0.2\npad Action1\nwait 3\nshow\n", folder);

            Assert.Equal(2, Count(output, "GameplayState - Starting mission firsttime"));
            Assert.Equal(2, Count(output, "Bomb ended: ExplodedDueToTime"));
            // Splitting on the Continue button line puts the first results page in shows[1] and
            // the second in shows[2]. Only the second page says Time Ran Out.
            string[] shows = output.Split("| Continue\n");
            Assert.Contains("| EXPLODED", shows[1]);
            Assert.DoesNotContain("Time Ran Out", shows[1]);
            Assert.Contains("| Time Ran Out", shows[2]);
            Assert.EndsWith("| 1.3 The First Bomb\nActive scene: mainScene\n", output);
            // Both explosions are saved to records.xml.
            Assert.Equal(2, Count(File.ReadAllText(Path.Combine(folder, "records.xml")), "<Result>ExplodedDueToTime</Result>"));
        }

        [Fact]
        public void TheMissionsBombIsGeneratedOnTheFrontFaceAndItsTimerCountsDown()
        {
            Bomb bomb = Play("firsttime").Bomb;
            // The count is 12: eleven face slots (five on the front, six on the back) plus the
            // timer, which is itself a BombComponent.
            Assert.Equal(12, bomb.BombComponents.Count);
            // Only the front face is selectable on this mission bomb.
            Assert.Equal(new[] { bomb.Faces[0].GetComponent<Selectable>() }, bomb.GetComponent<Selectable>().Children);
            var front = Types(bomb.Faces[0]);
            Assert.Equal(new[] { Button, Empty, Empty, Keypad, Wires }, front.OrderBy(t => t.ToString()));
            Assert.Equal(Enumerable.Repeat(Empty, 6), Types(bomb.Faces[1]));
            Host.RunFor(2);
            // 04:58 is the 5:00 start less the 2 s just run.
            Assert.InRange(bomb.GetTimer().TimeRemaining, 297.5f, 298.5f);
            Assert.Contains("04:58", Shown());

            var setting = MissionManager.Instance.GetMission("firsttime").GeneratorSetting;
            // Two bombs built with seed 42 have the same front layout.
            Assert.Equal(Types(Generate(setting, 42).Faces[0]), Types(Generate(setting, 42).Faces[0]));

            bomb = Play("firsttime", progress: null).Bomb;
            Assert.Equal(SceneManager.State.Gameplay, SceneManager.Instance.CurrentState);
            Assert.Equal(12, bomb.BombComponents.Count);
        }

        [Fact]
        public void AFreeplayRoundUsesTheSettingsAndShowsTheFreeplayExplodedPage()
        {
            var settings = new FreeplaySettings { Time = 90, ModuleCount = 5, HasNeedy = true, IsHardCore = true };
            Bomb bomb = Play(FreeplayMissionGenerator.FREEPLAY_MISSION_ID, settings).Bomb;
            var modules = bomb.BombComponents.Where(c => c.IsSolvable).ToList();
            // ModuleCount 5 with HasNeedy becomes 4 solvable modules plus 1 needy module.
            Assert.Equal(4, modules.Count);
            Assert.Single(bomb.BombComponents.OfType<NeedyComponent>());
            // In hardcore mode one strike ends the round.
            modules[0].OnStrike(modules[0]);
            Assert.True(bomb.HasEnded);
            Assert.Same(settings, RecordManager.Instance.GetCurrentRecord().FreeplaySettings);
            Host.RunFor(15);
            string shown = Shown();
            // The 90 s time is shown as 1:30, and the cause of explosion is named by the struck
            // module.
            foreach (var s in new[] { "Free Play", "1:30", "5 Modules", "Needy: ON", "Hardcore: ON", "Cause of Explosion", MissionUtil.ModuleNameMapping[modules[0].ComponentType] })
                Assert.Contains(s, shown);
        }

        [Fact]
        public void TimerVisibleModulesGoOnTheTimersFaceUntilItIsFull()
        {
            // This changes the scene generator's Wires prefab so that every generated Wires module
            // must be visible with the timer.
            Play("firsttime").GetComponent<BombGenerator>().componentPrefabs.First(c => c.ComponentType == Wires).RequiresTimerVisibility = true;
            var setting = new GeneratorSetting { ComponentPools = { new ComponentPool { Count = 7, ComponentTypes = Of(Wires) } } };
            for (int seed = 0; seed < 5; seed++)
            {
                Bomb bomb = Generate(setting, seed);
                // The timer face is the one whose slots include the null timer slot.
                var timerFace = bomb.Faces.Single(f => f.GetComponent<Selectable>().Children.Contains(null));
                // The timer face fills its five module slots with Wires first. The other two of
                // the seven overflow to the opposite face, for each of seeds 0 to 4.
                Assert.Equal(Enumerable.Repeat(Wires, 5), Types(timerFace));
                Assert.Equal(2, Types(bomb.Faces.Single(f => f != timerFace)).Count(t => t == Wires));
            }
        }

        [Fact]
        public void EmptyComponentsFillEverySlotAndStrikeIndicatorsAreClamped()
        {
            Play("firsttime");
            Bomb bomb = Generate(new GeneratorSetting { ComponentPools = { new ComponentPool { Count = 2, ComponentTypes = Of(Dial) } } });
            // Unlike the single selectable face of the mission bomb, both faces are selectable
            // children here.
            Assert.Equal(2, bomb.GetComponent<Selectable>().Children.Length);
            Assert.Equal(11, bomb.Faces.Sum(f => Types(f).Count));
            // The 11 slots hold the 2 dials and 9 Empty fillers.
            Assert.Equal(9, bomb.BombComponents.Count(c => c.ComponentType == Empty));
            Assert.Equal(2, bomb.BombComponents.Count(c => c.ComponentType == Dial));

            // Lit inactive indicators equal strikes minus one, capped at two: 1→0, 2→1, 3→2, 5→2.
            foreach (var (strikes, lit) in new[] { (1, 0), (2, 1), (3, 2), (5, 2) })
            {
                bomb = Generate(new GeneratorSetting { NumStrikes = strikes });
                    Assert.Equal(lit, bomb.StrikeIndicator.InactiveStrikeIndicators.Count(g => g.activeSelf));
                Assert.Equal(strikes, bomb.NumStrikesToLose);
                // A setting with no pools fills all 11 slots with Empty.
                Assert.Equal(11, bomb.BombComponents.Count(c => c.ComponentType == Empty));
            }
        }

        /// <summary>
        /// Subclass that exposes the generator's protected weighted pick, its weight table and its
        /// random source.
        /// </summary>
        class Weighted : BombGenerator
        {
            public ComponentTypeEnum Pick(List<ComponentTypeEnum> types) => SelectWeightedRandomComponentType(types);
            public float this[ComponentTypeEnum t] => componentWeights[t];
            /// <summary>
            /// Reseeds and clears the weights, so each trial starts with every type at weight 1.
            /// </summary>
            public void Restart(int seed) { rand = new System.Random(seed); componentWeights.Clear(); }
        }

        [Fact]
        public void APickedTypeIsWeightedDownSoPoolsSpreadTheirPicks()
        {
            Host.Reset();
            var go = new GameObject("g");
            go.SetActive(false);
            var gen = go.AddComponent<Weighted>();
            var types = new List<ComponentTypeEnum> { Wires, Button, Keypad };
            var pair = types.GetRange(0, 2);
            gen.Restart(7);
            var first = gen.Pick(types);
            // After a pick, the picked type's weight drops to 0.2 and the other two stay at 1.
            Assert.Equal(0.2f, gen[first], 3);
            Assert.Equal(2, types.Count(t => gen[t] == 1f));
            int distinct = 0;
            for (int seed = 0; seed < 1000; seed++)
            {
                gen.Restart(seed);
                if (gen.Pick(pair) != gen.Pick(pair)) distinct++;
            }
            // The first pick from the pair is at 1:1. The second faces weights 0.2 and 1, so it
            // differs with chance 1/1.2 ≈ 0.833, about 833 of 1000 seeds.
            Assert.InRange(distinct, 790, 880);
        }

        [Fact]
        public void StrikesUpToTheLimitExplodeAndPassingEverySolvableDefusesWithABestTime()
        {
            Bomb bomb = Play("firsttime").Bomb;
            var modules = bomb.BombComponents.Where(c => c.IsSolvable).ToList();
            var button = modules.First(c => c.ComponentType == Button);
            modules[0].OnStrike(modules[0]);
            modules[0].OnStrike(modules[0]);
            Assert.False(bomb.HasEnded);
            // The third strike reaches the mission's limit, so it explodes on the Button.
            button.OnStrike(button);
            GameRecord record = RecordManager.Instance.GetCurrentRecord();
            Assert.Equal(ExplodedDueToStrikes, record.Result);
            // Strikes are recorded in order, with the module that caused each.
            Assert.Equal(new[] { modules[0].ComponentType, modules[0].ComponentType, Button }, record.Strikes.Select(s => s.ComponentType));
            Host.RunFor(15);
            Assert.Contains("The Button", Shown());

            bomb = Play("firsttime").Bomb;
            modules = bomb.BombComponents.Where(c => c.IsSolvable).ToList();
            var empty = bomb.BombComponents.First(c => c.ComponentType == Empty);
            // Passing an Empty or the timer does not count toward defusal; only the third solvable
            // module does.
            foreach (var c in modules.Take(2).Append(empty).Append(bomb.GetTimer())) c.OnPass(c);
            Assert.False(bomb.HasEnded);
            Host.RunFor(10);
            modules[2].OnPass(modules[2]);
            record = RecordManager.Instance.GetCurrentRecord();
            Assert.Equal(Defused, record.Result);
            // About 290 s remain: the 300 s start less the 10 s run.
            Assert.InRange(record.TimeRemaining, 289.5f, 290.5f);
            Host.RunFor(25);
            string shown = Shown();
            Assert.Contains("DEFUSED", shown);
            // A best time is marked by an asterisk after the formatted time.
            Assert.Contains(Assets.Scripts.Utility.Util.GetResultsFormattedTimeRemaining(System.TimeSpan.FromSeconds(record.TimeRemaining)) + "*", shown);
            Assert.Contains("New Best Time!", shown);

            bomb = Play("firsttime").Bomb;
            // A stored defuse with all 300 s remaining can't be beaten, so this round is not a
            // best.
            RecordManager.Instance.AddRecord(new GameRecord { MissionID = "firsttime", Result = Defused, TimeRemaining = 300 });
            foreach (var c in bomb.BombComponents.Where(c => c.IsSolvable)) c.OnPass(c);
            Host.RunFor(10.5f);
            // Continue moves the defused page on before the texts are checked for the asterisk and
            // best-time banner.
            SceneManager.Instance.PostGameState.DefusedPage.Continue();
            Host.RunFrame();
            shown = Shown();
            Assert.Contains("DEFUSED", shown);
            Assert.DoesNotContain("*", shown);
            Assert.DoesNotContain("New Best Time!", shown);
        }

        [Fact]
        public void FreeplayKeepsOnlyTheFirstThreeVetoesAndSplitsOffANeedySlot()
        {
            Play("firsttime");
            var vetoes = KTInputManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto;
            // The veto list is given every solvable type.
            vetoes.AddRange(MissionUtil.GetSpecialComponentList(SpecialComponentTypeEnum.ALL_SOLVABLE));
            var setting = FreeplayMissionGenerator.Generate(new FreeplaySettings { Time = 120, ModuleCount = 11, HasNeedy = true }).GeneratorSetting;
            // Only the first three vetoes become the pool's all-solvable vetoes; the rest become
            // the pool's component types.
            Assert.Equal(vetoes.Take(3), setting.ComponentPools[0].AllSolvableVetoComponentTypes);
            Assert.Equal(vetoes.Skip(3), setting.ComponentPools[0].GetComponentTypes());
            // 11 modules with a needy split into a pool of 10 and a needy pool of 1; the default
            // is 3 strikes.
            Assert.Equal(new[] { 10, 1 }, setting.ComponentPools.Select(p => p.Count));
            Assert.Equal(SpecialComponentTypeEnum.ALL_NEEDY, setting.ComponentPools[1].SpecialComponentType);
            Assert.Equal(3, setting.NumStrikes);

            // With accessibility settings null there are no vetoes. Without a needy there is one
            // pool, and hardcore gives 1 strike.
            KTInputManager.Instance.PlayerSettings.AccessibilitySettings = null;
            setting = FreeplayMissionGenerator.Generate(new FreeplaySettings { ModuleCount = 4, IsHardCore = true }).GeneratorSetting;
            Assert.Empty(setting.ComponentPools[0].AllSolvableVetoComponentTypes);
            Assert.Equal(4, setting.ComponentPools.Single().Count);
            Assert.Equal(1, setting.NumStrikes);
        }

        [Fact]
        public void OnlyADefuseWithMoreTimeThanEveryEarlierDefuseOfThatMissionIsBest()
        {
            Host.Reset();
            Application.persistentDataPath = Player.NewSaveFolder();
            RecordManager.Instance.Initialize();
            // Stores a record, then asks whether it is the best for its mission.
            bool Add(string id, GameResultEnum result, float time)
            {
                var r = new GameRecord { MissionID = id, Result = result, TimeRemaining = time };
                RecordManager.Instance.AddRecord(r);
                return RecordManager.Instance.IsBestRecord(r);
            }
            Assert.True(Add("a", Defused, 100));
            // An explosion is never best, whatever its time.
            Assert.False(Add("a", ExplodedDueToTime, 200));
            Assert.True(Add("b", Defused, 300));
            // A defuse is best only with strictly more time than each earlier defuse of the same
            // mission: 50 and a tie at 100 fail, 150 wins.
            Assert.False(Add("a", Defused, 50));
            Assert.False(Add("a", Defused, 100));
            Assert.True(Add("a", Defused, 150));
            // After re-initialising, the 150 s record still counts, so 120 fails and 151 wins.
            RecordManager.Instance.Initialize();
            Assert.False(Add("a", Defused, 120));
            Assert.True(Add("a", Defused, 151));
        }
    }
}
