/*
 * Builds the second-screen prefab under one root: a SecondScreenManager with a selectable manager,
 * controls, an inactive mirrored-display overlay with a pulsing spectator warning, an inactive
 * static logo, the interactive-manual screen and an ortho camera. Manual builds the inactive
 * InteractiveManual with a grid view of page thumbnails, a large page view and two button
 * callouts. PageNames holds 23 names, from Cover through Appendix C. It drives the page materials,
 * the grid's page names and its thumbnail materials, so all three line up by index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The second-screen prefab: SecondScreenManager with its selection, controls, mode screens and camera.</summary>
public static class SecondScreenPrefab
{
    /// <summary>The manual's pages (blank art): introduction, modules, needy modules, appendix.</summary>
    static readonly string[] PageNames = new[] { "Cover", "Introduction", "Contents" }
        .Concat(Enumerable.Range(1, 13).Select(i => "Module " + i))
        .Concat(Enumerable.Range(1, 4).Select(i => "Needy Module " + i))
        .Concat(new[] { "Appendix A", "Appendix B", "Appendix C" }).ToArray();

    public static GameObject Create()
    {
        GameObject root = Host.NewPrefab("SecondScreenManager");
        var manager = root.AddComponent<SecondScreenManager>();
        manager.SelectableManager = Build.Add<SelectableManager>(root, "SelectableManager");
        manager.SecondScreenControls = Build.Add<SecondScreenControls>(root, "SecondScreenControls");

        manager.MirroredDisplayOverlay = Build.Add<MirroredDisplayOverlay>(root, "MirroredDisplayOverlay", false);
        // The warning object holds the PulseChildOpacity; the sentence it pulses is its child
        // named "Text".
        var warning = Build.Add<PulseChildOpacity>(manager.MirroredDisplayOverlay.gameObject, "SpectatorWarning");
        Build.Text(warning.gameObject, "Text", "Spectators: this screen mirrors the headset view");
        manager.MirroredDisplayOverlay.SpectatorWarning = warning;

        var logo = Build.Add<StaticLogoScreen>(root, "StaticLogo", false);
        Build.Quad(logo.gameObject, "Logo");
        logo.ManualVersionText = Build.Text(logo.gameObject, "ManualVersionText", "");
        manager.StaticLogo = logo.gameObject;

        var screen = Build.Add<SecondScreenInteractiveManual>(root, "InteractiveManualSecondScreen");
        screen.Logo = Build.Quad(screen.gameObject, "Logo").gameObject;
        // The instruction text starts inactive and carries MenuAnimateInBase on its own object.
        screen.InstructionText = Build.Text(screen.gameObject, "InstructionText", "", false);
        screen.InstructionText.gameObject.AddComponent<MenuAnimateInBase>();
        screen.InteractiveManual = Manual(screen.gameObject);
        manager.InteractiveManualSecondScreen = screen;

        manager.SecondScreenOrthoCamera = Build.Add<Camera>(root, "SecondScreenOrthoCamera");
        return root;
    }

    static InteractiveManual Manual(GameObject parent)
    {
        var manual = Build.Add<InteractiveManual>(parent, "InteractiveManual", false);
        // There is one blank material per page, named "Page " plus the page name, e.g. "Page
        // Module 1" at index 3.
        manual.ManualPageMaterials = PageNames.Select(n => Build.Blank("Page " + n)).ToList();

        var grid = Build.Add<InteractiveManualGridView>(manual.gameObject, "GridView", false);
        grid.gameObject.AddComponent<Selectable>();
        grid.ThumbnailPrefab = Thumbnail();
        grid.PageNameLabel = Build.Text(grid.gameObject, "PageNameLabel", "");
        grid.ThumbnailsParent = Build.Child(grid.gameObject, "Thumbnails");
        // The grid gets its own list copy, not the static array.
        grid.PageNames = new List<string>(PageNames);
        // Thumbnail materials follow the same order, e.g. index 16 is "Thumbnail Needy Module 1".
        grid.ThumbnailMaterials = PageNames.Select(n => Build.Blank("Thumbnail " + n)).ToArray();
        manual.GridView = grid;

        var pages = Build.Add<InteractiveManualLargePageView>(manual.gameObject, "LargePageView", false);
        pages.PageLeft = Build.Quad(pages.gameObject, "PageLeft");
        pages.PageRight = Build.Quad(pages.gameObject, "PageRight");
        pages.PageSingle = Build.Quad(pages.gameObject, "PageSingle");
        // The parent Selectable sits on the view's object and has the "Pages" Selectable as its
        // single child in a one-wide row, linked both ways.
        pages.ParentSelectable = pages.gameObject.AddComponent<Selectable>();
        pages.Selectable = Build.Add<Selectable>(pages.gameObject, "Pages");
        pages.Selectable.Parent = pages.ParentSelectable;
        pages.ParentSelectable.Children = new[] { pages.Selectable };
        pages.ParentSelectable.ChildRowLength = 1;
        manual.LargePageView = pages;

        // Callout builds both callouts the same way, each with a text and five icon quads.
        manual.LeftButtonCallout = Callout(manual.gameObject, "LeftButtonCallout");
        manual.RightButtonCallout = Callout(manual.gameObject, "RightButtonCallout");
        return manual;
    }

    /// <summary>A selectable page thumbnail (blank art set by the grid).</summary>
    static ManualPageThumbnail Thumbnail()
    {
        GameObject thumbnail = Host.NewPrefab("ManualPageThumbnail");
        // The renderer gets no material here.
        thumbnail.AddComponent<MeshRenderer>();
        thumbnail.AddComponent<Selectable>();
        return thumbnail.AddComponent<ManualPageThumbnail>();
    }

    static ButtonCallout Callout(GameObject parent, string name)
    {
        var callout = Build.Add<ButtonCallout>(parent, name);
        callout.Text = Build.Text(callout.gameObject, "Text", "");
        // Each icon is its own quad with a blank material named after it, e.g. "Icon_ButtonA".
        callout.Icon_ButtonA = Build.Quad(callout.gameObject, "Icon_ButtonA").gameObject;
        callout.Icon_ButtonB = Build.Quad(callout.gameObject, "Icon_ButtonB").gameObject;
        callout.Icon_ButtonX = Build.Quad(callout.gameObject, "Icon_ButtonX").gameObject;
        callout.Icon_ButtonY = Build.Quad(callout.gameObject, "Icon_ButtonY").gameObject;
        callout.Icon_DPad = Build.Quad(callout.gameObject, "Icon_DPad").gameObject;
        return callout;
    }
}
