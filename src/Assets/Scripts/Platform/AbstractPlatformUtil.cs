using System;
using Assets.Scripts.Input;
using log4net;
using UnityEngine;

namespace Assets.Scripts.Platform
{
    /// <summary>
    /// The platform the game runs on: VR or not, supported controls, the player rig, screen size
    /// changes and quitting. Instance creates the one platform of this build.
    /// </summary>
    public abstract class AbstractPlatformUtil
    {
        protected static ILog logger = LogManager.GetLogger(typeof(AbstractPlatformUtil));

        private static AbstractPlatformUtil instance;
        public static AbstractPlatformUtil Instance
        {
            get { return instance ?? (instance = new DesktopPlatformUtil()); }
        }

        /// <summary>Raised with the new width, height and full-screen flag when the screen changes.</summary>
        public event Action<int, int, bool> OnResolutionChange;

        public PlayerController PlayerController { get; protected set; }

        protected int screenWidth;
        protected int screenHeight;
        protected bool fullScreen;

        /// <summary>
        /// Builds the player rig, kept across loads: its centre child carries the camera and the
        /// screen fader.
        /// </summary>
        public virtual void Initialize()
        {
            logger.InfoFormat("Initializing platform {0} (VR mode: {1}).", GetType().Name, IsVRMode());
            if (PlayerController == null)
            {
                GameObject rig = new GameObject("PlayerController");
                UnityEngine.Object.DontDestroyOnLoad(rig);
                GameObject center = new GameObject("CenterEyeAnchor");
                center.transform.parent = rig.transform;
                center.AddComponent<Camera>();
                center.AddComponent<ScreenFader>();
                PlayerController = rig.AddComponent<PlayerController>();
                PlayerController.CenterTransform = center.transform;
            }
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            fullScreen = Screen.fullScreen;
            logger.Info("Platform initialized.");
        }

        /// <summary>Called each frame; raises OnResolutionChange when the screen size or mode changed.</summary>
        public void CheckResolution()
        {
            if (Screen.width != screenWidth || Screen.height != screenHeight || Screen.fullScreen != fullScreen)
            {
                screenWidth = Screen.width;
                screenHeight = Screen.height;
                fullScreen = Screen.fullScreen;
                logger.InfoFormat("Resolution changed to {0}x{1} (full screen: {2}).", screenWidth, screenHeight, fullScreen);
                if (OnResolutionChange != null)
                {
                    OnResolutionChange(screenWidth, screenHeight, fullScreen);
                }
            }
        }

        public bool IsVRMode()
        {
            return UnityEngine.VR.VRSettings.enabled;
        }

        /// <summary>The folder under Resources that holds this platform's assets.</summary>
        public abstract string GetResourcesPath();

        public abstract bool IsControlTypeSupported(ControlType type);

        public virtual void SetHardwareLevelsSetup() { logger.Debug("Hardware levels: setup."); }

        public virtual void SetHardwareLevelsGameplay() { logger.Debug("Hardware levels: gameplay."); }

        public virtual void SetHardwareLevelsLoading() { logger.Debug("Hardware levels: loading."); }

        public void QuitApplication()
        {
            logger.Info("Quitting application.");
            Application.Quit();
        }
    }
}
