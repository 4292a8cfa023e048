using log4net;

namespace Assets.Scripts.VR
{
    /// <summary>The VR headset. Instance is the device behind UnityEngine.VR.</summary>
    public abstract class AbstractVRDevice
    {
        protected static ILog logger = LogManager.GetLogger(typeof(AbstractVRDevice));

        private static AbstractVRDevice instance;
        public static AbstractVRDevice Instance
        {
            get { return instance ?? (instance = new UnityVRDevice()); }
        }

        /// <summary>True when the headset view is mirrored to the monitor.</summary>
        public abstract bool IsMirrorDisplay();

        /// <summary>The headset's volume, 0 to 1.</summary>
        public abstract float GetVolumeLevel();

        public abstract void RecenterGameCamera();

        /// <summary>Seconds the device takes to settle after a recenter.</summary>
        public abstract float GetDeviceResetOrientationTime();
    }
}
