using System;
using System.Collections;
using Assets.Scripts.Manual;
using UnityEngine.VR;

namespace Assets.Scripts.Utility
{
    /// <summary>Small helpers shared by the screens.</summary>
    public static class Util
    {
        /// <summary>Minutes, seconds and hundredths, e.g. "4:07.25".</summary>
        public static string GetResultsFormattedTimeRemaining(TimeSpan time)
        {
            return string.Format("{0}:{1:00}.{2:00}", (int)time.TotalMinutes, time.Seconds, time.Milliseconds / 10);
        }

        /// <summary>
        /// Mirroring to the monitor sometimes does not take; it is switched off and, a frame later,
        /// set to what the second screen's mode needs. Spectators are warned when it mirrors.
        /// </summary>
        public static IEnumerator FixMirroringBug()
        {
            bool mirror = SecondScreenManager.Instance != null
                && SecondScreenManager.Instance.CurrentMode == SecondScreenManager.SecondScreenModeEnum.MirroredVR;
            VRSettings.showDeviceView = !mirror;
            yield return null;
            VRSettings.showDeviceView = mirror;
            if (mirror)
            {
                SecondScreenManager.Instance.MirroredDisplayOverlay.ShowSpecatorWarning();
            }
        }

        public static IEnumerator PerformDelegateAfterDelayRoutine(float delay, Action action)
        {
            yield return new UnityEngine.WaitForSeconds(delay);
            action();
        }

        public static string GetManualVersionRequiredString()
        {
            string text = string.Format("Bomb Defusal Manual version {0} required", ManualMetaData.BOMB_CLASSIFICATION);
            return DemoManager.Instance.Settings.HideManualWebsiteReference ? text : text + "\nwww.readerguide.example";
        }
    }
}
