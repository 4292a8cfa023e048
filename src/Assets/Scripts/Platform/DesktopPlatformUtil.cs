using Assets.Scripts.Input;

namespace Assets.Scripts.Platform
{
    /// <summary>A desktop computer, with or without a VR headset: gaze in VR, the mouse without, a gamepad on both.</summary>
    public class DesktopPlatformUtil : AbstractPlatformUtil
    {
        public override string GetResourcesPath()
        {
            return "PC";
        }

        public override bool IsControlTypeSupported(ControlType type)
        {
            return type == ControlType.Gamepad || type == (IsVRMode() ? ControlType.Gaze : ControlType.Mouse);
        }
    }
}
