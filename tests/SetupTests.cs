/*
 * Runs the player from a scripted command list (wait, pad, show) against a prepared save folder,
 * then checks what each `show` printed to test the binder's contents pages, page turning, locked
 * entries, the tutorial and mission pages, and the conference contents. The later tests skip the
 * script: they build a page prefab in-process and call PopulatePage page after page to check how
 * entries carry over to later pages and how defuse records unlock sections. Every scripted run
 * begins with Start and a folder from SetupFolder, and PagePrefab must reset the host world before
 * Populate is used.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.BombBinder;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SetupTests
    {
        /// <summary>
        /// Waits for the continue prompt, passes it with Action1 and waits again, so the commands
        /// appended after it reach the scene that progression leads to.
        /// </summary>
        const string Start = "wait 7\npad Action1\nwait 4\n";

        /// <summary>A save folder whose progression goes straight to setup, with the given extra files.</summary>
        static string SetupFolder(params (string name, string text)[] files)
        {
            string folder = Player.NewSaveFolder();
            // Setting the overview and controls-tutorial flags to true lets progression skip those
            // first steps; only bomb class 1 is unlocked.
            File.WriteAllText(Path.Combine(folder, "progression.xml"), "<ProgressionManager><UnlockedBombClasses><string>1</string></UnlockedBombClasses>"
                + "<WatchedGameOverview>true</WatchedGameOverview><CompletedControlsTutorial>true</CompletedControlsTutorial></ProgressionManager>");
            // The extra files are written after progression.xml, so an extra file with that same
            // name would replace it.
            foreach (var f in files) File.WriteAllText(Path.Combine(folder, f.name), f.text);
            return folder;
        }

        static string Defused(params string[] ids)
        {
            // One Defused GameRecord per id. For example, Defused("firsttime") is the record that
            // makes "Completed" appear under 1.3 in the first binder test.
            return "<ArrayOfGameRecord>" + string.Concat(ids.Select(id => $"<GameRecord><MissionID>{id}</MissionID><Result>Defused</Result></GameRecord>")) + "</ArrayOfGameRecord>";
        }

        /// <summary>What each `show` printed: runs of "| " lines.</summary>
        static List<List<string>> Shows(string output)
        {
            var shows = new List<List<string>>();
            List<string> cur = null;
            // Trimming '\r' lets output with CRLF line endings split the same way as output with
            // LF.
            foreach (string line in output.Split('\n').Select(l => l.TrimEnd('\r')))
            {
                // Any other log line ends the current run. Two shows with nothing printed between
                // them would therefore merge into one list.
                if (!line.StartsWith("| ")) { cur = null; continue; }
                if (cur == null) shows.Add(cur = new List<string>());
                // Drops the "| " prefix so the assertions compare bare text.
                cur.Add(line.Substring(2));
            }
            return shows;
        }

        [Fact]
        public void TheBinderListsTheMissionsTurnsPagesAndKeepsLockedEntriesShut()
        {
            // From the first page, DPadRight selects Next and Action1 turns the page, then Action1
            // again turns to section 3. DPadUp and Action1 there leave the page unchanged, so no
            // locked entry opens. DPadDown and Action1 go back to section 2.
            string output = Player.Run(Start + "show\npad DPadRight\npad Action1\nwait 1\nshow\npad Action1\nwait 1\nshow\n"
                + "pad DPadUp\nwait 0.2\npad Action1\nwait 1\nshow\npad DPadDown\nwait 0.2\npad Action1\nwait 1\nshow\n", SetupFolder(("records.xml", Defused("firsttime"))));
            var shows = Shows(output);
            Assert.Equal(5, shows.Count);
            // A mark prints as its own line after its entry's title. Only 1.3 is marked Completed,
            // because the records hold a defuse of firsttime only.
            Assert.Equal(new[] { "Section 1: Introduction", "Next", "1.1 Game Overview", "1.2 Controls Tutorial", "1.3 The First Bomb", "Completed" }, shows[0]);
            Assert.Equal(new[] { "Section 2: The Basics", "Next", "Previous", "2.1 One Step Up", "2.2 A Giant Leap" }, shows[1]);
            // The last section has no Next line, and each of its entries prints a Locked line.
            Assert.Equal(new[] { "Section 3: Moderate", "Previous", "3.1 Fiendish", "Locked", "3.2 The One With Everything", "Locked" }, shows[2]);
            Assert.Equal(shows[2], shows[3]);
            Assert.Equal(shows[1], shows[4]);
        }

        [Fact]
        public void ATutorialEntryOpensItsPageAndStartEntersTheUnlockStateWithItsType()
        {
            // One DPadDown from 1.1 selects 1.2 Controls Tutorial. The second Action1 presses
            // Start on its page.
            string output = Player.Run(Start + "pad DPadDown\nwait 0.2\npad Action1\nwait 1\nshow\npad Action1\nwait 3\nshow\n", SetupFolder());
            var shows = Shows(output);
            Assert.Equal(new[] { "Controls Tutorial", "How to pick up the bomb, turn it and work its modules.", "Start" }, shows[0]);
            Assert.Equal(new[] { "Controls tutorial intro", "Continue" }, shows[1]);
            // The intro prompt and this scene message are how the test sees the unlock state for
            // the tutorial type.
            Assert.Contains("Active scene: mainScene", output);
        }

        [Fact]
        public void AMissionPageCancelsBackToTheContentsAndStartLoadsGameplay()
        {
            // Two DPadDowns select 1.3 The First Bomb. The sequence is sent again after Action2
            // cancels back to the contents.
            string open = "pad DPadDown\nwait 0.2\npad DPadDown\nwait 0.2\npad Action1\nwait 1\n";
            string output = Player.Run(Start + open + "show\npad Action2\nwait 1\nshow\n" + open + "pad Action1\nwait 2\n", SetupFolder());
            var shows = Shows(output);
            Assert.Equal(new[] { "The First Bomb", "Three modules on the front face. Take your time.", "Start" }, shows[0]);
            Assert.Equal("Section 1: Introduction", shows[1][0]);
            Assert.Contains("DetailPage - Starting mission firsttime", output);
            Assert.Contains("Active scene: gameplayLoadingScene", output);
        }

        [Fact]
        public void TheConferenceContentsAreOneUnlockedSectionOfTheFiveConferenceMissions()
        {
            // Three DPadDowns select entry 1.4. With CustomToC set to Conference, the section
            // title comes from ConferenceToCSectionName.
            string output = Player.Run(Start + "show\npad DPadDown\nwait 0.2\npad DPadDown\nwait 0.2\npad DPadDown\nwait 0.2\npad Action1\nwait 1\nshow\n",
                SetupFolder(("demoSettings.xml", "<DemoSettings><CustomToC>Conference</CustomToC><ConferenceToCSectionName>Expo</ConferenceToCSectionName></DemoSettings>")));
            var shows = Shows(output);
            // A single section with no Next, Previous or Locked lines, even though only bomb class
            // 1 is unlocked.
            Assert.Equal(new[] { "Section 1: Expo", "1.1 The First Bomb", "1.2 One Step Up", "1.3 A Giant Leap", "1.4 Fiendish", "1.5 The One With Everything" }, shows[0]);
            Assert.Equal("Fiendish", shows[1][0]);
        }

        /// <summary>A fresh world with the mission database loaded and no records, saving to a folder of its own.</summary>
        static MissionTableOfContentsPage PagePrefab()
        {
            // Host.Reset clears the previous test's world. The fresh persistentDataPath keeps
            // records written here out of other tests.
            Host.Reset();
            Application.persistentDataPath = Player.NewSaveFolder();
            // The mission database must be loaded before populating, because entry titles such as
            // "1.3 The First Bomb" show mission names.
            MissionManager.Instance.Initialize();
            RecordManager.Instance.Initialize();
            // The entry prefab carries a Title text and two mark children, whose active state the
            // tests read.
            var entry = Host.NewPrefab("Entry").AddComponent<MissionTableOfContentsMissionEntry>();
            entry.gameObject.AddComponent<Selectable>();
            entry.Title = Build.Text(entry.gameObject, "Title", "");
            entry.CompletedMark = Build.Child(entry.gameObject, "Completed");
            entry.LockedMark = Build.Child(entry.gameObject, "Locked");
            var page = Host.NewPrefab("Page").AddComponent<MissionTableOfContentsPage>();
            page.EntryPrefab = entry;
            page.SectionTitle = Build.Text(page.gameObject, "SectionTitle", "");
            page.NextButton = Build.Add<Selectable>(page.gameObject, "Next").gameObject;
            page.PreviousButton = Build.Add<Selectable>(page.gameObject, "Previous").gameObject;
            return page;
        }

        /// <summary>Fills pages as the page manager does, one PopulatePage after another.</summary>
        static List<(MissionTableOfContentsPage page, SectionMetaData section, string id)> Populate(MissionTableOfContentsPage prefab, TableOfContentsMetaData toc)
        {
            var pages = new List<(MissionTableOfContentsPage, SectionMetaData, string)>();
            // Starts at the first mission of the first section. Each PopulatePage call returns
            // through its out parameters where the next page should begin, and a null section or
            // id ends the loop.
            SectionMetaData section = toc.Sections[0];
            string id = section.MissionIDs[0];
            while (section != null && id != null)
            {
                var page = Object.Instantiate(prefab);
                page.PopulatePage(toc, section, id, out section, out id);
                // The section and id stored with each page are its continuation point, not where
                // that page began.
                pages.Add((page, section, id));
            }
            return pages;
        }

        static string[] Titles(MissionTableOfContentsPage page)
        {
            return page.GetComponentsInChildren<MissionTableOfContentsMissionEntry>().Select(e => e.Title.text).ToArray();
        }

        [Fact]
        public void PagesHoldFiveEntriesAndHandOnToTheRestOfTheSectionThenTheNextSection()
        {
            var prefab = PagePrefab();
            var toc = new TableOfContentsMetaData();
            // Seven missions in one section at five per page. Page 1 holds 1.1 to 1.5 and hands on
            // to fiendish in the same section. Page 2 holds 1.6 and 1.7 and hands on to section
            // 2's firsttime. Page 3 ends with nulls.
            toc.AddSection("All", new List<string> { "gameoverview", "controls", "firsttime", "onestepup", "giantleap", "fiendish", "onewitheverything" });
            toc.AddSection("Again", new List<string> { "firsttime" });
            var pages = Populate(prefab, toc);

            Assert.Equal(3, pages.Count);
            Assert.Equal(new[] { "1.1 Game Overview", "1.2 Controls Tutorial", "1.3 The First Bomb", "1.4 One Step Up", "1.5 A Giant Leap" }, Titles(pages[0].page));
            Assert.Same(toc.Sections[0], pages[0].section);
            Assert.Equal("fiendish", pages[0].id);
            Assert.Equal(new[] { "1.6 Fiendish", "1.7 The One With Everything" }, Titles(pages[1].page));
            // A page that continues a section keeps that section's title.
            Assert.Equal("Section 1: All", pages[1].page.SectionTitle.text);
            Assert.Same(toc.Sections[1], pages[1].section);
            Assert.Equal("firsttime", pages[1].id);
            Assert.Equal(new[] { "2.1 The First Bomb" }, Titles(pages[2].page));
            Assert.Null(pages[2].section);
            Assert.Null(pages[2].id);
            // Previous is hidden only on the first page and Next only on the last.
            Assert.Equal(new[] { false, true, true }, pages.Select(p => p.page.PreviousButton.activeSelf));
            Assert.Equal(new[] { true, true, false }, pages.Select(p => p.page.NextButton.activeSelf));
        }

        [Fact]
        public void ASectionUnlocksOnEnoughDefusesInTheSectionBeforeAndTheFirstAlways()
        {
            var prefab = PagePrefab();
            var toc = new TableOfContentsMetaData();
            toc.AddSection("A", new List<string> { "firsttime", "onestepup" });
            toc.AddSection("B", new List<string> { "giantleap", "fiendish" });
            toc.AddSection("C", new List<string> { "onewitheverything" });
            // The first section asks for 9 defuses yet unlocks anyway. Section B needs 2 defuses
            // in A, but A has only firsttime defused because onestepup exploded. Section C needs 1
            // in B, and giantleap supplies it.
            toc.Sections[0].PreviousSectionCompletionCountRequiredBeforeUnlock = 9;
            toc.Sections[1].PreviousSectionCompletionCountRequiredBeforeUnlock = 2;
            toc.Sections[2].PreviousSectionCompletionCountRequiredBeforeUnlock = 1;
            RecordManager.Instance.AddRecord(new GameRecord { MissionID = "firsttime", Result = GameResultEnum.Defused });
            RecordManager.Instance.AddRecord(new GameRecord { MissionID = "onestepup", Result = GameResultEnum.ExplodedDueToTime });
            RecordManager.Instance.AddRecord(new GameRecord { MissionID = "giantleap", Result = GameResultEnum.Defused });
            var pages = Populate(prefab, toc).Select(p => p.page).ToList();

            // Unlock state is already set on the sections once Populate has run.
            Assert.Equal(new[] { true, false, true }, toc.Sections.Select(s => s.IsUnlocked));
            Assert.True(pages[0].GetEntry("firsttime").CompletedMark.activeSelf);
            Assert.False(pages[0].GetEntry("onestepup").CompletedMark.activeSelf);
            Assert.True(pages[1].GetEntry("fiendish").LockedMark.activeSelf);
            Assert.False(pages[2].GetEntry("onewitheverything").LockedMark.activeSelf);

            // This second defuse in A brings the count to 2. RefreshCompletionOfEntries
            // re-evaluates page 2 without repopulating it, and that unlocks B and clears
            // fiendish's Locked mark.
            RecordManager.Instance.AddRecord(new GameRecord { MissionID = "onestepup", Result = GameResultEnum.Defused });
            pages[1].RefreshCompletionOfEntries();
            Assert.True(toc.Sections[1].IsUnlocked);
            Assert.False(pages[1].GetEntry("fiendish").LockedMark.activeSelf);
        }
    }
}
