/*
 * Register builds the music-controller prefab and the unlock, setup, gameplay and post-game state
 * prefabs once and keeps them in static fields. It then registers three scene names whose builders
 * call Scene, which makes a Prefabs object and a SceneManager pointing at those prefabs. The state
 * builders share helpers for buttons, menu screens, detail pages, bomb modules and result pages,
 * and wire Selectable parents and children by hand. Page fills text fields by reflection, so a new
 * TypewrittenText or TextMeshPro field on a result page gets an object without changes here.
 */
using System.Collections.Generic;
using Assets.Scripts.Missions;
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;

/// <summary>mainScene (unlock, setup, gameplay and post-game states) and gameplayScene / gameplayLoadingScene (gameplay and post-game only).</summary>
public static class MainScene
{
    /// <summary>
    /// These are filled only by Register; a scene built before Register would get null prefabs.
    /// </summary>
    static GameObject musicPrefab, unlock, setup, gameplay, postgame;
    public static void Register()
    {
        musicPrefab = Host.NewPrefab("MusicController");
        musicPrefab.AddComponent<PlaylistController>();
        musicPrefab.AddComponent<MusicController>();
        unlock = Unlock(); setup = Setup(); gameplay = Gameplay(); postgame = PostGame();
        Host.RegisterScene("mainScene", () => Scene(true));
        Host.RegisterScene("gameplayScene", () => Scene(false));
        Host.RegisterScene("gameplayLoadingScene", () => Scene(false));
    }

    static void Scene(bool main)
    {
        var prefabs = new GameObject("Prefabs").AddComponent<Prefabs>();
        prefabs.MusicControllerPrefab = musicPrefab;
        var sm = new GameObject("SceneManager").AddComponent<SceneManager>();
        sm.Prefabs = prefabs;
        if (main) { sm.UnlockStatePrefab = unlock; sm.SetupStatePrefab = setup; }
        sm.GameplayStatePrefab = gameplay; sm.PostGameStatePrefab = postgame;
    }

    static Selectable Button(GameObject parent, string name, string text)
    {
        var s = Build.Add<Selectable>(parent, name);
        Build.Text(s.gameObject, "Text", text);
        return s;
    }

    /// <summary>
    /// The screen's Selectable, on the MenuScreen's own object, has the button as its only child in
    /// a one-wide row. The button points back to it as Parent and is handed out through b.
    /// </summary>
    static MenuScreen Screen(GameObject parent, string name, string text, string button, out Selectable b)
    {
        var screen = Build.Add<MenuScreen>(parent, name);
        var sel = screen.gameObject.AddComponent<Selectable>();
        Build.Text(screen.gameObject, "Title", text);
        b = Button(screen.gameObject, button, button);
        b.Parent = sel; sel.Children = new[] { b }; sel.ChildRowLength = 1;
        return screen;
    }

    public static GameObject Unlock()
    {
        var root = Host.NewPrefab("UnlockState");
        var state = root.AddComponent<UnlockState>();
        var room = Build.Add<Room>(root, "UnlockRoom");
        state.Room = room.gameObject;
        var mm = Build.Add<MenuManager>(room.gameObject, "MenuManager");
        // Verification
        var vs = Build.Child(mm.gameObject, "VerificationScreen");
        var sel = vs.AddComponent<Selectable>();
        // Fifteen keys in rows of three give a five-row keypad: 1-2-3, 4-5-6, 7-8-9,
        // blank-0-Delete, blank-Learn More-Submit.
        sel.ChildRowLength = 3;
        sel.Children = new Selectable[15];
        string[] labels = { "1","2","3","4","5","6","7","8","9","","0","Delete","","Learn More","Submit" };
        // Each key is named "Key" plus its label and gets sel as Parent, matching its slot in
        // sel.Children.
        for (int i = 0; i < 15; i++) { sel.Children[i] = Button(vs, "Key" + labels[i], labels[i]); sel.Children[i].Parent = sel; }
        // VerificationScreen goes on the keypad's object and is listed below as the first
        // MenuScreen.
        var v = vs.AddComponent<VerificationScreen>();
        v.DescriptionText = Build.Text(vs, "Desc", "");
        v.VeriCodeFieldLabelText = Build.Text(vs, "Label", "");
        v.Digits = new TextMeshPro[3]; v.DigitBackings = new VerificationDigitBacking[3];
        // Digits and backings are paired by index, 0 to 2.
        for (int i = 0; i < 3; i++) { v.Digits[i] = Build.Text(vs, "Digit" + i, ""); v.DigitBackings[i] = Build.Add<VerificationDigitBacking>(vs, "Backing" + i); }
        v.IncorrectBacking = Build.Add<FlashAndFadeVertAlpha>(vs, "Incorrect");
        // The "Incorrect code" text starts at alpha 0, fully transparent.
        Build.Text(v.IncorrectBacking.gameObject, "Text", "Incorrect code").color = new Color(1, 1, 1, 0);
        v.CorrectBacking = Build.Add<VertexColor>(vs, "Correct");
        // Each Screen call overwrites b. Only the tutorial-intro and game-overview buttons are
        // kept on the state; the two Back buttons live only in the hierarchy.
        Selectable b;
        var controls = Screen(mm.gameObject, "ControlsScreen", "Controls help", "Back", out b);
        var learn = Screen(mm.gameObject, "LearnMoreScreen", "Learn more text", "Back", out b);
        var intro = Screen(mm.gameObject, "ControlsTutorialIntro", "Controls tutorial intro", "Continue", out b);
        state.ControlsTutorialDoneButton = b;
        var overview = Screen(mm.gameObject, "GameOverviewScreen", "Game overview", "Continue", out b);
        state.GameOverviewDoneButton = b;
        mm.Screens = new MenuScreen[] { v, controls, learn, intro, overview };
        return root;
    }

    static GameObject Setup()
    {
        var root = Host.NewPrefab("SetupState");
        var state = root.AddComponent<SetupState>();
        var room = Build.Add<Room>(root, "SetupRoom");
        Rooms.Light(room.gameObject);
        state.Room = room.gameObject;
        var binder = Build.Add<BombBinder>(room.gameObject, "BombBinder");
        binder.Selectable = binder.gameObject.AddComponent<Selectable>();
        state.BombBinder = binder;
        // The table of contents starts inactive. Its page prefab and that page's entry prefab are
        // separate roots made with Host.NewPrefab.
        var toc = Build.Add<MissionTableOfContentsPageManager>(binder.gameObject, "TableOfContents", false);
        binder.TableOfContents = toc;
        var page = Host.NewPrefab("TocPage").AddComponent<MissionTableOfContentsPage>();
        page.SectionTitle = Build.Text(page.gameObject, "SectionTitle", "");
        page.NextButton = Button(page.gameObject, "Next", "Next").gameObject;
        page.PreviousButton = Button(page.gameObject, "Previous", "Previous").gameObject;
        var entry = Host.NewPrefab("Entry").AddComponent<MissionTableOfContentsMissionEntry>();
        entry.gameObject.AddComponent<Selectable>();
        entry.Title = Build.Text(entry.gameObject, "Title", "");
        entry.CompletedMark = Build.Text(entry.gameObject, "Completed", "Completed").gameObject;
        entry.LockedMark = Build.Text(entry.gameObject, "Locked", "Locked").gameObject;
        page.EntryPrefab = entry;
        toc.PagePrefab = page;
        binder.MissionDetailPage = Detail<DetailPage>(binder.gameObject, "MissionDetail");
        var tut = Detail<TutorialDetailPage>(binder.gameObject, "TutorialDetail");
        tut.Photo = Build.Quad(tut.gameObject, "Photo").gameObject;
        tut.DefaultPhotoMaterial = Build.Blank("DefaultPhoto");
        binder.TutorialDetailPage = tut;
        return root;
    }

    static T Detail<T>(GameObject parent, string name) where T : DetailPage
    {
        // The page is built inactive; its title is a MissionIdentifierText with a TextMeshPro
        // added to the same object.
        var d = Build.Add<T>(parent, name, false);
        d.TextTitle = Build.Add<MissionIdentifierText>(d.gameObject, "Title");
        d.TextTitle.gameObject.AddComponent<TextMeshPro>();
        d.TextDescription = Build.Text(d.gameObject, "Description", "");
        d.StartButton = Button(d.gameObject, "Start", "Start");
        return d;
    }

    static BombComponent Module<T>(string name, ComponentTypeEnum type) where T : BombComponent
    {
        // Each module is its own prefab named by the caller, tagged with its ComponentTypeEnum and
        // given a Selectable.
        var c = Host.NewPrefab(name).AddComponent<T>();
        c.ComponentType = type;
        c.gameObject.AddComponent<Selectable>();
        return c;
    }

    static GameObject Gameplay()
    {
        var root = Host.NewPrefab("GameplayState");
        var state = root.AddComponent<GameplayState>();
        // Here Room is assigned as the Room component, not as its GameObject as in the other
        // states.
        state.Room = Build.Add<Room>(root, "GameplayRoom");
        state.BombSpawnPoint = Build.Add<HoldableSpawnPoint>(state.Room.gameObject, "SpawnPoint");
        var gen = root.AddComponent<BombGenerator>();
        // bomb case
        var bomb = Host.NewPrefab("BombCase");
        var b = bomb.AddComponent<Bomb>();
        bomb.AddComponent<FloatingHoldable>();
        var bsel = bomb.AddComponent<Selectable>();
        b.visualTransform = Build.Child(bomb, "Visual").transform;
        // Each of the two faces has a Selectable under the bomb's Selectable, with six spawn slots
        // in rows of three, so two rows per face.
        for (int f = 0; f < 2; f++)
        {
            var face = Build.Add<BombFace>(b.visualTransform.gameObject, "Face" + f);
            var fsel = face.gameObject.AddComponent<Selectable>();
            fsel.ChildRowLength = 3; fsel.Children = new Selectable[6]; fsel.Parent = bsel;
            // The face's own transform is its only anchor here.
            face.Anchors.Add(face.transform);
            for (int i = 0; i < 6; i++)
            {
                var sp = Build.Child(face.gameObject, "Spawn" + i);
                var backing = sp.AddComponent<BombComponentBacking>();
                backing.BackingNormal = Build.Child(sp, "Normal"); backing.BackingDeep = Build.Child(sp, "Deep");
                // SelectableIndex i ties spawn point i to slot i of the face's six-slot Children
                // array.
                face.ComponentSpawnPoints.Add(new BombFace.ComponentSpawnPoint { Transform = sp.transform, Backing = backing, SelectableIndex = i });
            }
            b.Faces.Add(face);
        }
        gen.bombCasePrefab = bomb;
        // Passing the visual object makes Rooms.Light also add the bomb's Classification label
        // there.
        Rooms.Light(state.Room.gameObject, b.visualTransform.gameObject);
        var timer = Host.NewPrefab("Timer").AddComponent<TimerComponent>();
        timer.ComponentType = ComponentTypeEnum.Timer;
        timer.Display = Build.Text(timer.gameObject, "Display", "");
        timer.StrikeIndicator = Build.Add<StrikeIndicator>(timer.gameObject, "Strikes");
        timer.StrikeIndicator.InactiveStrikeIndicators = new[] { Build.Child(timer.StrikeIndicator.gameObject, "S1"), Build.Child(timer.StrikeIndicator.gameObject, "S2") };
        gen.timerComponentPrefab = timer;
        gen.emptyComponentPrefab = Module<BombComponent>("Empty", ComponentTypeEnum.Empty);
        gen.componentPrefabs = new List<BombComponent>();
        // Solvable types become plain BombComponent prefabs and needy types become NeedyComponent
        // prefabs. Each is named by its enum name, and solvable ones come first in the list.
        foreach (var t in MissionUtil.GetSpecialComponentList(SpecialComponentTypeEnum.ALL_SOLVABLE)) gen.componentPrefabs.Add(Module<BombComponent>(t.ToString(), t));
        foreach (var t in MissionUtil.GetSpecialComponentList(SpecialComponentTypeEnum.ALL_NEEDY)) gen.componentPrefabs.Add(Module<NeedyComponent>(t.ToString(), t));
        return root;
    }

    static ResultPage Page<T>(GameObject parent, BombBinder binder, bool retry) where T : ResultPage
    {
        // Pages are built inactive and named after their type, e.g. "ResultDefusedPage".
        var p = Build.Add<T>(parent, typeof(T).Name, false);
        p.BombBinder = binder;
        p.ContinueButton = Button(p.gameObject, "Continue", "Continue");
        if (retry) p.RetryButton = Button(p.gameObject, "Retry", "Retry");
        p.MissionName = Build.Add<MissionIdentifierText>(p.gameObject, "MissionName");
        p.MissionName.gameObject.AddComponent<TextMeshPro>();
        // The stamp follows the type name: ResultDefusedPage and ResultFreeplayDefusedPage get
        // "DEFUSED", the two exploded pages "EXPLODED".
        p.Stamp = Build.Text(p.gameObject, "Stamp", typeof(T).Name.Contains("Defused") ? "DEFUSED" : "EXPLODED").gameObject;
        // GetFields returns T's public fields, inherited ones included. Each TypewrittenText field
        // gets a text child named after the field, with Label's caption and a TypewrittenText on
        // it. Each TextMeshPro field that is still null gets a blank text; fields set above keep
        // their objects.
        foreach (var f in typeof(T).GetFields())
        {
            if (f.FieldType == typeof(TypewrittenText)) { var tm = Build.Text(p.gameObject, f.Name, Label(f.Name)); var t = tm.gameObject.AddComponent<TypewrittenText>(); f.SetValue(p, t); }
            if (f.FieldType == typeof(TextMeshPro) && f.GetValue(p) == null) f.SetValue(p, Build.Text(p.gameObject, f.Name, ""));
        }
        return p;
    }

    static string Label(string field)
    {
        // Only three field names get a caption, e.g. "NewBestTime" shows "New Best Time!"; any
        // other field's text starts empty.
        switch (field)
        {
            case "RemainingTimeTitle": return "Time Remaining";
            case "CauseOfExplosionTitle": return "Cause of Explosion";
            case "NewBestTime": return "New Best Time!";
            default: return "";
        }
    }

    static GameObject PostGame()
    {
        var root = Host.NewPrefab("PostGameState");
        var state = root.AddComponent<PostGameState>();
        var room = Build.Add<Room>(root, "PostGameRoom");
        state.Room = room.gameObject;
        var binder = Build.Add<BombBinder>(room.gameObject, "Binder");
        binder.Selectable = binder.gameObject.AddComponent<Selectable>();
        // The binder's Selectable is laid out two wide.
        binder.Selectable.ChildRowLength = 2;
        // All four result pages are built with retry true, so each gets a Retry button as well as
        // Continue.
        state.DefusedPage = Page<ResultDefusedPage>(binder.gameObject, binder, true);
        state.ExplodedPage = Page<ResultExplodedPage>(binder.gameObject, binder, true);
        state.FreeplayDefusedPage = Page<ResultFreeplayDefusedPage>(binder.gameObject, binder, true);
        state.FreeplayExplodedPage = Page<ResultFreeplayExplodedPage>(binder.gameObject, binder, true);
        return root;
    }
}
