using System.Collections.Generic;
using Assets.Scripts.Missions;

namespace Assets.Scripts.Settings
{
    /// <summary>The player's own settings, kept in playerSettings.xml.</summary>
    public class PlayerSettings
    {
        /// <summary>Anti-aliasing; each value is the number of samples.</summary>
        public enum AntiAliasingLevel
        {
            None = 0,
            TwoSamples = 2,
            FourSamples = 4,
            EightSamples = 8
        }

        public SecondScreenManager.SecondScreenModeEnum SecondScreenMode = SecondScreenManager.SecondScreenModeEnum.InteractiveManual;
        public AccessibilitySettings AccessibilitySettings = new AccessibilitySettings();
        public int VSync = 1;
        /// <summary>Percent, 0 to 100.</summary>
        public int MusicVolume = 100;
        /// <summary>Percent, 0 to 100.</summary>
        public int SFXVolume = 100;
        public AntiAliasingLevel AntiAliasing = AntiAliasingLevel.FourSamples;
    }

    /// <summary>Accessibility choices: module types left out of free play.</summary>
    public class AccessibilitySettings
    {
        public List<ComponentTypeEnum> AccessibilityVeto = new List<ComponentTypeEnum>();
    }
}
