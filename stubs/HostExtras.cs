// Stand-in engine's host: the calls for the package stand-ins (texts on the "screen", gamepad presses) and their per-frame hooks.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using InControl;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>The text of every active TextMeshPro and TextMesh, in hierarchy order; empty and fully transparent ones skipped.</summary>
        public static IEnumerable<string> ActiveTexts()
        {
            foreach (GameObject root in RootObjects())
                foreach (Component c in root.GetComponentsInChildren<Component>())
                {
                    string text = c is TMPro.TextMeshPro tmp && tmp.enabled && tmp.color.a > 0 ? tmp.text : c is TextMesh tm && tm.color.a > 0 ? tm.text : null;
                    if (!string.IsNullOrEmpty(text)) yield return text;
                }
        }

        /// <summary>Presses a control of the stand-in "Gamepad" (attached on first use) for the next frame and makes it the active device.</summary>
        public static void PressPad(InputControlType control)
        {
            InputDevice pad = null;
            foreach (InputDevice d in InputManager.Devices) if (d.Name == "Gamepad") pad = d;
            if (pad == null) InputManager.AttachDevice(pad = new InputDevice("Gamepad"));
            pad.Press(control);
            InputManager.ActiveDevice = pad;
        }

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void HookExtras()
        {
            Tick += LeanTween.Update;
            EndOfFrame += InputManager.EndFrame;
            Resetting += ResetExtras;
        }
#pragma warning restore CA2255

        static void ResetExtras()
        {
            LeanTween.tweens.Clear();
            InputManager.Reset();
            DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = 1f;
            DarkTonic.MasterAudio.MasterAudio.LastSoundPlayed = null;
            DarkTonic.MasterAudio.MasterAudio.MixerStopped = false;
            VR.VRSettings.enabled = false;
            VR.VRSettings.showDeviceView = true;
            VR.VRSettings.loadedDeviceName = "";
            VR.InputTracking.RecenterCount = 0;
            AudioListener.volume = 1f;
            LightmapSettings.lightmaps = new LightmapData[0];
            LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
            LightmapSettings.lightProbes = null;
            RenderSettings.ambientMode = Rendering.AmbientMode.Skybox;
            RenderSettings.ambientLight = default(Color);
            RenderSettings.ambientIntensity = 1f;
        }
    }
}
