/*
 * Covers four areas. A child-process run checks the bomb case's class label. A LightmapRoom built
 * by Room shows lighting configs applying on activation, natural lightmap ordering and
 * override-versus-base switching. The room's bake setup hides renderers and restores them once.
 * The non-VR HUD's edge hints fade and anchor with the cursor and screen size, and a selected
 * LockSpinner wraps its digit. Each in-process case begins with Host.Reset.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Utility;
using BombGame;
using Events;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

namespace Tests
{
    public class LightingHudTests
    {
        [Fact]
        public void TheBombCaseShowsItsClassInGameplay()
        {
            string folder = Player.NewSaveFolder();
            File.WriteAllText(Path.Combine(folder, "progression.xml"), "<ProgressionManager><UnlockedBombClasses><string>1</string></UnlockedBombClasses>"
                + "<WatchedGameOverview>true</WatchedGameOverview><CompletedControlsTutorial>true</CompletedControlsTutorial></ProgressionManager>");
            // The script starts the first mission and waits 4 s before printing the active texts.
            string output = Player.Run("wait 7\npad Action1\nwait 3\npad DPadDown\nwait 0.2\npad DPadDown\nwait 0.5\npad Action1\nwait 1\npad Action1\nwait 4\nshow\n", folder);

            int start = output.IndexOf("Starting mission firsttime");
            Assert.True(start >= 0, output);
            // Any text printed after the mission starts includes the class label "1"; no lightmap
            // message may appear anywhere.
            Assert.Contains("| 1\n", output.Substring(start));
            Assert.DoesNotContain("lightmap", output);
        }

        static LightmapRoom Room(List<string> events)
        {
            Host.Reset();
            // Light events are recorded as "on"/"off" plus their initial flag, so their order can
            // be compared.
            EnvironmentEvents.OnLightsOn = initial => events.Add("on " + initial);
            EnvironmentEvents.OnLightsOff = initial => events.Add("off " + initial);
            var room = new GameObject("Room");
            // The room is built inactive so its configs can be edited before activation runs its
            // Awake.
            room.SetActive(false);
            return Rooms.Light(room);
        }

        [Fact]
        public void LightConfigsApplyTheDefaultOnAwakeSortLightmapsNaturallyAndAnOverrideReturnsToTheBase()
        {
            var events = new List<string>();
            LightmapRoom room = Room(events);
            var lit = room.LightingConfigs[0];
            var unlit = room.LightingConfigs[1];
            // The names are out of order and one entry is null. The applied list is expected as
            // map-1, map-2, map-10, with the null dropped.
            lit.LightMapTextures = new[] { "map-10", "map-2", null, "map-1" }.Select(n => n == null ? null : new Texture2D(1, 1) { name = n }).ToArray();
            GameObject glow = unlit.RealtimeInactiveGameObjects[0];

            // Activation applies the default Lit config and raises a single initial lights-on
            // event.
            room.gameObject.SetActive(true);
            Assert.Equal(new[] { "map-1", "map-2", "map-10" }, LightmapSettings.lightmaps.Select(l => l.lightmapFar.name));
            Assert.Equal(new[] { "on True" }, events);
            Assert.True(room.LightsOn && lit.Lights[0].enabled && lit.Lights[0].alreadyLightmapped && glow.activeSelf);
            Assert.False(unlit.Lights[0].enabled);

            // The override switches to Unlit: the room lights go off, the glow object hides and
            // Unlit's lightmap is applied.
            room.SetOverrideConfig("Unlit");
            Assert.False(room.LightsOn || lit.Lights[0].enabled || glow.activeSelf);
            Assert.True(unlit.Lights[0].enabled);
            Assert.Equal("Unlit-Lightmap-0", LightmapSettings.lightmaps[0].lightmapFar.name);
            // During an override SetConfig only changes the base, so Unlit stays current until the
            // override is cleared.
            room.SetConfig("Lit");
            Assert.Same(unlit, room.CurrentLightingConfig);
            room.ClearOverrideConfig();
            Assert.Same(lit, room.CurrentLightingConfig);
            Assert.True(glow.activeSelf);
            // Events raised after the first report an initial flag of false.
            Assert.Equal(new[] { "on True", "off False", "on False" }, events);

            room.SetConfig(1);
            // An out-of-range index and an unknown name both leave the current config unchanged.
            room.SetConfig(5);
            room.SetConfig("Missing");
            Assert.Same(unlit, room.CurrentLightingConfig);

            // With the false argument the comparison comes out reversed: "a2" ranks after "a10".
            Assert.True(new NaturalSortComparer<string>(false).Compare("a2", "a10") > 0);
        }

        [Fact]
        public void BakingHidesTheLightmapInactiveRenderersAndRestoringPutsThemBack()
        {
            LightmapRoom room = Room(new List<string>());
            room.gameObject.SetActive(true);
            var unlit = room.LightingConfigs[1];
            // A RuntimeOnlyLight marks this light to be switched off while baking.
            unlit.Lights[0].gameObject.AddComponent<RuntimeOnlyLight>();
            unlit.BakingAmbientIntensity = 0.25f;
            var glow = unlit.LightmapInactiveGameObjects[0].GetComponent<Renderer>();
            Material original = glow.sharedMaterial;

            // Bake mode sets the ambient intensity from the config and gives lightmap-inactive
            // renderers the invisible material with shadows and probes off.
            room.ConfigureLightsAndObjects(unlit, true);
            Assert.Equal(0.25f, RenderSettings.ambientIntensity);
            Assert.False(unlit.Lights[0].enabled);
            Assert.Same(room.BakingInvisibleMaterial, glow.sharedMaterial);
            Assert.False(glow.receiveShadows || glow.useLightProbes);
            Assert.Equal(ShadowCastingMode.Off, glow.shadowCastingMode);

            room.RestoreRendererStates();
            Assert.Same(original, glow.sharedMaterial);
            Assert.True(glow.receiveShadows && glow.useLightProbes);
            Assert.Equal(ShadowCastingMode.On, glow.shadowCastingMode);
            // A second restore leaves the renderer alone, so the saved states are applied only
            // once.
            glow.sharedMaterial = null;
            room.RestoreRendererStates();
            Assert.Null(glow.sharedMaterial);
        }

        [Fact]
        public void EdgeHintsFadeTowardTheCursorsEdgeAndAnchorToTheScreenEdges()
        {
            Host.Reset();
            new GameObject("Rig").AddComponent<PlayerController>();
            var mouse = Object.Instantiate(InputManagerPrefab.Create().GetComponent<KTInputManager>().MouseControlsPrefab).GetComponent<MouseControls>();
            NonVRHUD hud = mouse.HUD;
            mouse.Enable();
            // x = 5 puts the cursor at the left edge of the default screen.
            Host.SetMousePosition(new Vector3(5, 540, 0));
            Host.RunFrame();
            // The hint starts fading in on the first frame; the right and top hints stay hidden.
            Assert.Equal(1 / 45f, hud.LeftBar.Transparency, 4);
            Assert.False(hud.RightBar.gameObject.activeSelf || hud.TopArrow.gameObject.activeSelf);

            Host.RunFor(1);
            Assert.Equal(1f, hud.LeftBar.Transparency);
            Assert.Equal(1f, hud.LeftArrow.Transparency);
            Assert.Equal(1f, hud.LeftBar.GetComponentInChildren<Renderer>().material.color.a);
            Transform bar = hud.LeftBar.transform, arrow = hud.LeftArrow.transform;
            // The bar sits at -0.45 plus the screen's extra half-width over its height: (1920 -
            // 1080) / 2 = 420 px, giving -0.45 - 420/1080.
            Assert.Equal(-0.45f - 420 / 1080f, bar.localPosition.x, 4);
            Assert.Equal(0f, bar.localPosition.y);
            Assert.Equal(new Vector3(0.8f, 0.1f, 0.1f), bar.localScale);
            Assert.Equal(new Vector3(0.2f, 0.1f, 0.1f), arrow.localScale);

            Host.SetScreen(1080, 1080);
            Host.RunFrame();
            // On a square screen the extra width is zero, so the bar and arrow sit at -0.45.
            Assert.Equal(-0.45f, bar.localPosition.x, 4);
            Assert.Equal(-0.45f, arrow.localPosition.x, 4);

            // Moving the cursor to the top edge fades the left bar out (half after 0.1 s, hidden
            // by 0.3 s) and shows the top arrow.
            Host.SetMousePosition(new Vector3(540, 1070, 0));
            Host.RunFor(0.1f);
            Assert.Equal(0.5f, hud.LeftBar.Transparency, 1);
            Host.RunFor(0.2f);
            Assert.False(hud.LeftBar.gameObject.activeSelf);
            Assert.True(hud.TopArrow.gameObject.activeSelf);
            Host.RunFor(1);
            Assert.Equal(0.45f, hud.TopArrow.transform.localPosition.y, 4);
            Host.SetScreen(1920, 1080);
            Host.RunFrame();
            // The top bar stretches by the full extra width over the height: 0.8 + (1920 -
            // 1080)/1080.
            Assert.Equal(0.8f + 840 / 1080f, hud.TopBar.transform.localScale.x, 4);

            // Disabling mouse controls hides the remaining hints within 0.3 s.
            mouse.Disable();
            Host.RunFor(0.3f);
            Assert.False(hud.TopBar.gameObject.activeSelf || hud.TopArrow.gameObject.activeSelf);
        }

        [Fact]
        public void ASelectedSpinnerWrapsItsDigitAndReportsEachChange()
        {
            Host.Reset();
            var go = new GameObject("Spinner");
            go.SetActive(false);
            // The spinner is added while inactive so its Text can be set before activation.
            var spinner = go.AddComponent<LockSpinner>();
            spinner.Text = go.AddComponent<TextMesh>();
            var selectable = go.AddComponent<Selectable>();
            go.SetActive(true);
            var manager = new GameObject("SelectableManager").AddComponent<SelectableManager>();
            manager.Select(selectable);
            int changes = 0;
            spinner.OnValueChanged = () => changes++;

            // Down from the start wraps to 9; two Ups then go 9 → 0 → 1.
            manager.HandleDirectionChange(Direction.Down);
            Assert.Equal("9", spinner.Text.text);
            manager.HandleDirectionChange(Direction.Up);
            manager.HandleDirectionChange(Direction.Up);
            Assert.Equal(1, spinner.Value);
            // Left leaves the digit alone, so only the three vertical moves count as changes.
            manager.HandleDirectionChange(Direction.Left);
            Assert.Equal(3, changes);
            Assert.Equal("1", spinner.Text.text);
        }
    }
}
