/*
 * Answers the headset questions through the engine's own VR and audio settings: mirroring is the
 * device view flag, volume is the global listener volume, and a recenter resets the tracking
 * origin.
 */
using UnityEngine;
using UnityEngine.VR;

namespace Assets.Scripts.VR
{
    /// <summary>The headset as the engine's VR support sees it.</summary>
    public class UnityVRDevice : AbstractVRDevice
    {
        public override bool IsMirrorDisplay()
        {
            return VRSettings.showDeviceView;
        }

        public override float GetVolumeLevel()
        {
            return AudioListener.volume;
        }

        public override void RecenterGameCamera()
        {
            logger.Info("Recentering game camera.");
            InputTracking.Recenter();
        }

        public override float GetDeviceResetOrientationTime()
        {
            // A fixed half second, the same for every headset.
            return 0.5f;
        }
    }
}
