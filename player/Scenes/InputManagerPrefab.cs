/*
 * Builds the input-manager prefab: a KTInputManager whose four prefab fields get separate prefab
 * roots for selection, gamepad, gaze and mouse controls. The gaze prefab gets a tracker and a
 * volume control scaled between 1 and 4. The mouse prefab gets an inactive cursor and a NonVRHUD.
 * Hint builds each of that HUD's eight edge hints, a bar and an arrow for each screen edge.
 */
using UnityEngine;
using static SizedAndAnchoredHUDObject;

/// <summary>The input-manager prefab: KTInputManager with its selection manager and controls prefabs.</summary>
public static class InputManagerPrefab
{
    public static GameObject Create()
    {
        GameObject root = Host.NewPrefab("InputManager");
        var manager = root.AddComponent<KTInputManager>();
        manager.SelectableManagerPrefab = Prefab<SelectableManager>("SelectableManager").gameObject;
        manager.GamepadControlsPrefab = Prefab<GamepadControls>("GamepadControls").gameObject;
        manager.GazeControlsPrefab = GazeControls();
        manager.MouseControlsPrefab = MouseControls();
        return root;
    }

    static T Prefab<T>(string name) where T : Component
    {
        // Each call makes a fresh prefab root, which is not parented under the manager here; the
        // manager only holds a reference to it.
        return Host.NewPrefab(name).AddComponent<T>();
    }

    static GameObject GazeControls()
    {
        var gaze = Prefab<GazeControls>("GazeControls");
        gaze.Tracker = Build.Add<GazeTracker>(gaze.gameObject, "Tracker");
        gaze.VolumeControl = Build.Quad(gaze.gameObject, "VolumeControl").gameObject.AddComponent<KTVolumeControl>();
        gaze.VolumeControl.MinScale = 1f;
        gaze.VolumeControl.MaxScale = 4f;
        gaze.VolumeControl.FadeOutTime = 0.5f;
        return gaze.gameObject;
    }

    static GameObject MouseControls()
    {
        var mouse = Prefab<MouseControls>("MouseControls");
        // The cursor quad starts inactive.
        mouse.Cursor = Build.Quad(mouse.gameObject, "Cursor", false).gameObject.AddComponent<MouseCursor>();
        var hud = Build.Add<NonVRHUD>(mouse.gameObject, "NonVRHUD");
        mouse.HUD = hud;
        // A bar and its arrow share an anchor pair: top and bottom hints are centred horizontally,
        // left and right hints sit in the middle row.
        hud.TopBar = Hint<MouseGlanceBar>(hud, "TopBar", VertAnchor.Top, HorizAnchor.Center);
        hud.TopArrow = Hint<MouseGlanceArrow>(hud, "TopArrow", VertAnchor.Top, HorizAnchor.Center);
        hud.BottomBar = Hint<MouseGlanceBar>(hud, "BottomBar", VertAnchor.Bottom, HorizAnchor.Center);
        hud.BottomArrow = Hint<MouseGlanceArrow>(hud, "BottomArrow", VertAnchor.Bottom, HorizAnchor.Center);
        hud.LeftBar = Hint<MouseGlanceBar>(hud, "LeftBar", VertAnchor.Middle, HorizAnchor.Left);
        hud.LeftArrow = Hint<MouseGlanceArrow>(hud, "LeftArrow", VertAnchor.Middle, HorizAnchor.Left);
        hud.RightBar = Hint<MouseGlanceBar>(hud, "RightBar", VertAnchor.Middle, HorizAnchor.Right);
        hud.RightArrow = Hint<MouseGlanceArrow>(hud, "RightArrow", VertAnchor.Middle, HorizAnchor.Right);
        return mouse.gameObject;
    }

    /// <summary>One edge hint: anchored, sized to the screen, faded through the transparency of its blank art.</summary>
    static ChildTransparency Hint<T>(NonVRHUD hud, string name, VertAnchor vertical, HorizAnchor horizontal) where T : SizedAndAnchoredHUDObject
    {
        var hint = Build.Add<T>(hud.gameObject, name);
        hint.VerticalAnchor = vertical;
        hint.HorizontalAnchor = horizontal;
        if (hint is MouseGlanceBar bar)
        {
            // Bars on the top or bottom edge are horizontal; bars anchored in the middle row (left
            // and right edges) are vertical.
            bar.Horizontal = vertical != VertAnchor.Middle;
        }
        // The art child is named after the hint, e.g. "TopBarArt", and its blank material and
        // texture take that same name.
        Build.Quad(hint.gameObject, name + "Art");
        // The HUD fields receive this ChildTransparency, not the T component; both sit on the same
        // object.
        return hint.gameObject.AddComponent<ChildTransparency>();
    }
}
