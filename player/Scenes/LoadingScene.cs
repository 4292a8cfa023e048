/*
 * Register builds the input-manager and second-screen prefabs and the loading overlay, then
 * registers loadingScene with a builder that wires them into a new LoadingManager. BuildScene
 * hangs the loading, continue and version texts under TitleFollowCamera. The continue selectable,
 * overlay and sky sphere are separate root objects.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>loadingScene (the first scene), its two prefabs and the loading-overlay resource.</summary>
public static class LoadingScene
{
    public static void Register()
    {
        GameObject inputManager = InputManagerPrefab.Create();
        GameObject secondScreen = SecondScreenPrefab.Create();
        Host.RegisterResource("All/Prefabs/LoadingOverlay", LoadingOverlay());
        // The lambda captures the two prefabs, so every build of loadingScene reuses the same
        // prefab objects instead of making new ones.
        Host.RegisterScene("loadingScene", () => BuildScene(inputManager, secondScreen));
    }

    static void BuildScene(GameObject inputManager, GameObject secondScreen)
    {
        var manager = new GameObject("LoadingManager").AddComponent<LoadingManager>();
        manager.InputManagerPrefab = inputManager;
        manager.SecondScreenManagerPrefab = secondScreen;
        manager.PlaylistController = new GameObject("PlaylistController").AddComponent<PlaylistController>();

        var title = new GameObject("TitleFollowCamera");
        manager.TitleFollowCamera = title.AddComponent<FollowCamera>();
        manager.LoadingText = Build.Text(title, "LoadingText", "Loading...");
        manager.ContinueText = Build.Add<PulseChildOpacity>(title, "ContinueText");
        // ContinueText holds the PulseChildOpacity, and the visible sentence is its child named
        // "Text".
        Build.Text(manager.ContinueText.gameObject, "Text", "Press any button to continue");
        manager.ManualVersionText = Build.Text(title, "ManualVersionText",
            $"Bomb Defusal Manual version {Assets.Scripts.Manual.ManualMetaData.BOMB_CLASSIFICATION} required");

        manager.ContinueSelectable = new GameObject("ContinueSelectable").AddComponent<Selectable>();
        manager.Overlay = new GameObject("Overlay");
        var sky = new GameObject("SkySphere");
        sky.AddComponent<MeshRenderer>().sharedMaterial = Build.Blank("SkySphere");
        manager.SkySphere = sky;
    }

    /// <summary>The overlay shown while scenes load: a label that fades its text in and out.</summary>
    static GameObject LoadingOverlay()
    {
        GameObject overlay = Host.NewPrefab("LoadingOverlay");
        var label = Build.Add<LoadingOverlayLabel>(overlay, "Label");
        // The pulse component sits on the label's own object, with the "Loading" text as its
        // child.
        label.ChildOpacity = label.gameObject.AddComponent<PulseChildOpacity>();
        Build.Text(label.gameObject, "Text", "Loading");
        return overlay;
    }
}
