/*
 * Checks the second screen that runs beside VR. A child-process run in VR mode moves through the
 * interactive manual by keyboard, switches to mirroring with M, and confirms the choice is saved
 * and reused. In-process cases use Start to load the loading scene at a chosen size. They check
 * thumbnail rows and single or side-by-side pages by aspect ratio, page clamping at both ends,
 * mode toggling and its camera and overlay effects, duplicate managers, and the disabled mode
 * without VR.
 */
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.VR;
using Xunit;

namespace Tests
{
    public class SecondScreenTests
    {
        [Fact]
        public void InVRTheManualOpensTheChosenPageAndMSwitchesToMirroringKeptForTheNextRun()
        {
            string folder = Player.NewSaveFolder();
            // Four Down and two Right arrows move the grid selection to the chosen thumbnail.
            string moves = string.Concat(Enumerable.Repeat("key DownArrow\nwait 0.1\n", 4)) + "key RightArrow\nwait 0.1\nkey RightArrow\nwait 0.1\n";
            string output = Player.Run("wait 7\nshow\npad Action1\nwait 3\nshow\nkey Space\nwait 1\n" + moves
                + "show\nkey Space\nwait 0.5\nshow\nkey Return\nwait 0.5\nshow\nkey M\nwait 1\nshow\n", folder, "-vrmode -screen 1200x900");

            Assert.Contains("VRMode=true, switching to InteractiveManual", output);
            Assert.Contains("| Defuser: Please put on your VR headset now", output);
            Assert.Contains("| Press a Gamepad Button or Spacebar", output);
            Assert.Contains("Switching to Single", output);
            int chosen = output.IndexOf("| Appendix C");
            int opened = output.IndexOf("| Grid View", chosen);
            int back = output.IndexOf("| Appendix C", opened);
            Assert.True(chosen > 0 && opened > chosen && back > opened, output);
            // While the page is open, no Appendix label is printed between the Grid View text and
            // the return to the grid.
            Assert.DoesNotContain("| Appendix", output.Substring(opened, back - opened));
            Assert.Contains("SecondScreen mode changed from InteractiveManual to MirroredVR", output);
            Assert.Contains("| Spectators: this screen mirrors the headset view", output.Substring(back));
            Assert.Contains("<SecondScreenMode>MirroredVR</SecondScreenMode>", File.ReadAllText(Path.Combine(folder, "playerSettings.xml")));

            // A second run in the same folder starts straight in MirroredVR because the saved
            // setting is read.
            Assert.Contains("VRMode=true, switching to MirroredVR", Player.Run("wait 1\n", folder, "-vrmode"));
        }

        /// <summary>Starts loadingScene in a fresh save folder and opens the second screen's manual (VR only).</summary>
        static SecondScreenManager Start(bool vr, int width = 1920, int height = 1080)
        {
            Host.Reset();
            KTInputManager.CurrentDevice = KTInputManager.CurrentSecondScreenDevice = InputDevice.Null;
            VRSettings.enabled = vr;
            Application.persistentDataPath = Player.NewSaveFolder();
            Host.SetScreen(width, height);
            Scenes.Register();
            Host.LoadScene("loadingScene");
            // In VR the manual's state is forced to input acquired instead of pressing a key, then
            // a frame applies it.
            Host.RunFor(0.5f);
            SecondScreenManager manager = SecondScreenManager.Instance;
            if (vr)
            {
                manager.InteractiveManualSecondScreen.ChangeState(SecondScreenInteractiveManual.StateEnum.SecondScreenInputAcquired);
                Host.RunFrame();
            }
            return manager;
        }

        static InteractiveManual Manual(SecondScreenManager manager)
        {
            return manager.InteractiveManualSecondScreen.InteractiveManual;
        }

        static string Shown(Renderer page)
        {
            // Gives the page's material name only when its renderer is visible and enabled, so a
            // check can tell which page renderer is showing.
            return page.gameObject.activeInHierarchy && page.enabled ? page.sharedMaterial.name : null;
        }

        [Fact]
        public void ThreeToTwoOrNarrowerShowsFiveThumbnailsARowAndOnePageWiderSixAndTwoAndRowsScroll()
        {
            InteractiveManual manual = Manual(Start(true, 1500, 1000));
            Selectable grid = manual.GridView.GetComponent<Selectable>();
            InteractiveManualLargePageView pages = manual.LargePageView;
            // 1500x1000 is exactly 3:2, giving five thumbnails a row and one large page.
            Assert.Equal(5, grid.ChildRowLength);
            Assert.Equal("Cover", manual.GridView.PageNameLabel.text);
            manual.ChangeView(InteractiveManual.ViewEnum.LargePages);
            Assert.Equal("Page Cover", Shown(pages.PageSingle));
            Assert.Null(Shown(pages.PageLeft));

            Host.SetScreen(1501, 1000);
            Host.RunFrame();
            // One pixel wider goes past 3:2, giving six a row and a side-by-side spread of Cover
            // and Introduction.
            Assert.Equal(6, grid.ChildRowLength);
            Assert.Null(Shown(pages.PageSingle));
            Assert.Equal("Page Cover", Shown(pages.PageLeft));
            Assert.Equal("Page Introduction", Shown(pages.PageRight));

            manual.ChangeView(InteractiveManual.ViewEnum.GridView);
            Transform rows = manual.GridView.GetComponentsInChildren<ManualPageThumbnail>().Last().transform.parent;
            manual.GridView.SelectThumbnail(22);
            Host.RunFor(0.5f);
            Assert.Equal("Appendix C", manual.GridView.PageNameLabel.text);
            // Selecting thumbnail 22, the last page, scrolls the rows. Thumbnail 6 keeps that
            // scroll, while thumbnail 0 scrolls back to the top.
            Assert.Equal(0.2625f, rows.localPosition.y, 3);
            manual.GridView.SelectThumbnail(6);
            Host.RunFor(0.5f);
            Assert.Equal(0.2625f, rows.localPosition.y, 3);
            manual.GridView.SelectThumbnail(0);
            Host.RunFor(0.5f);
            Assert.Equal(0f, rows.localPosition.y, 3);
        }

        [Fact]
        public void PagesStopAtTheFirstAndLastPageInBothViews()
        {
            InteractiveManual manual = Manual(Start(true, 1200, 900));
            InteractiveManualLargePageView pages = manual.LargePageView;
            manual.GridView.SelectThumbnail(22);
            manual.ChangeView(InteractiveManual.ViewEnum.LargePages);
            Assert.Equal("Page Appendix C", Shown(pages.PageSingle));
            pages.NextPage();
            // NextPage on the last page stays there, and PreviousPage on the first page stays at
            // the Cover.
            Assert.Equal("Page Appendix C", Shown(pages.PageSingle));
            pages.PreviousPage();
            Assert.Equal("Page Appendix B", Shown(pages.PageSingle));
            pages.ShowPage(0);
            pages.PreviousPage();
            Assert.Equal("Page Cover", Shown(pages.PageSingle));

            pages.SetCurrentPageViewStyle(InteractiveManualLargePageView.PageViewStyleEnum.SideBySide);
            pages.ShowPage(22);
            pages.NextPage();
            // In side-by-side view the last reachable spread is Appendix B and C.
            Assert.Equal("Page Appendix B", Shown(pages.PageLeft));
            Assert.Equal("Page Appendix C", Shown(pages.PageRight));
            pages.SwitchToGridView();
            // Switching to the grid selects the spread's left page.
            Assert.Equal("Appendix B", manual.GridView.PageNameLabel.text);
            manual.GridView.SelectThumbnail(0);
            manual.ChangeView(InteractiveManual.ViewEnum.LargePages);
            pages.PreviousPage();
            // At the first spread PreviousPage keeps Cover and Introduction.
            Assert.Equal("Page Cover", Shown(pages.PageLeft));
            Assert.Equal("Page Introduction", Shown(pages.PageRight));
        }

        [Fact]
        public void MSwitchesBetweenManualAndMirroringAndWithoutVRTheSecondScreenIsOff()
        {
            SecondScreenManager manager = Start(true);
            Assert.Equal(SecondScreenManager.SecondScreenModeEnum.InteractiveManual, manager.CurrentMode);
            // In manual mode the headset view is not mirrored and the orthographic camera draws
            // the manual.
            Assert.False(VRSettings.showDeviceView);
            Assert.True(manager.SecondScreenOrthoCamera.enabled);

            Host.PressKey(KeyCode.M);
            Host.RunFrame();
            Assert.Equal(SecondScreenManager.SecondScreenModeEnum.MirroredVR, manager.CurrentMode);
            Assert.False(manager.SecondScreenOrthoCamera.enabled);
            Assert.False(manager.InteractiveManualSecondScreen.gameObject.activeSelf);
            Assert.Contains("<SecondScreenMode>MirroredVR</SecondScreenMode>",
                File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerSettings.xml")));
            Host.RunFrame();
            // The device view turns on only on the frame after the switch.
            Assert.True(VRSettings.showDeviceView);
            Assert.True(manager.MirroredDisplayOverlay.SpectatorWarning.gameObject.activeInHierarchy);
            Host.RunFor(7);
            // The spectator warning hides after 7 s.
            Assert.False(manager.MirroredDisplayOverlay.SpectatorWarning.gameObject.activeInHierarchy);

            Host.PressKey(KeyCode.M);
            Host.RunFor(0.1f);
            Assert.Equal(SecondScreenManager.SecondScreenModeEnum.InteractiveManual, manager.CurrentMode);
            Assert.False(VRSettings.showDeviceView);
            Assert.False(manager.MirroredDisplayOverlay.gameObject.activeSelf);

            Object.Instantiate(SecondScreenPrefab.Create());
            Host.RunFrame();
            Host.PressKey(KeyCode.M);
            Host.RunFrame();
            Assert.Equal(SecondScreenManager.SecondScreenModeEnum.MirroredVR, manager.CurrentMode);
            // A second SecondScreen prefab leaves a single manager, and M still toggles the first
            // one.
            Assert.Single(Object.FindObjectsOfType<SecondScreenManager>());

            manager = Start(false);
            // Without VR the mode is Disabled and the manager's object is inactive.
            Assert.Equal(SecondScreenManager.SecondScreenModeEnum.Disabled, manager.CurrentMode);
            Assert.False(manager.gameObject.activeSelf);
        }
    }
}
