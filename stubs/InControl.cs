// Stand-in for the InControl input package (not the real package): keyboard bindings read the stand-in Input,
// gamepad controls come from stand-in devices that the host attaches and presses (each press lasts one frame).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public enum Key { None, LeftArrow, UpArrow, RightArrow, DownArrow, Space, Return }

    /// <summary>Gamepad controls; those after RightStickRight are buttons.</summary>
    public enum InputControlType
    {
        None, LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, RightStickUp, RightStickDown, RightStickLeft,
        RightStickRight, DPadUp, DPadDown, DPadLeft, DPadRight, LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        LeftStickButton, RightStickButton, Action1, Action2, Action3, Action4, Back, Start, Select, Menu
    }

    /// <summary>One control of a device; pressed for the frame after the host presses it.</summary>
    public class InputControl
    {
        public bool IsPressed { get; internal set; }
        public bool WasPressed { get { return IsPressed; } }
        public float Value { get { return IsPressed ? 1f : 0f; } }
    }

    /// <summary>A gamepad; Null stands for "no device".</summary>
    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice("None") { IsSupportedOnThisPlatform = false };

        public string Name { get; protected set; }
        public string Meta { get; protected set; }
        public bool IsSupportedOnThisPlatform { get; protected set; }
        public InputControl AnyButton { get; } = new InputControl();
        /// <summary>The last intensity given to Vibrate (0 when stopped).</summary>
        public float VibrationIntensity { get; private set; }
        readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

        public InputDevice(string name)
        {
            Name = name;
            Meta = "Stand-in " + name;
            IsSupportedOnThisPlatform = true;
        }

        public InputControl GetControl(InputControlType type)
        {
            if (!controls.TryGetValue(type, out InputControl c)) controls[type] = c = new InputControl();
            return c;
        }

        public void Vibrate(float intensity) { VibrationIntensity = intensity; }
        public void StopVibration() { VibrationIntensity = 0f; }

        internal void Press(InputControlType type)
        {
            GetControl(type).IsPressed = true;
            if (type > InputControlType.RightStickRight) AnyButton.IsPressed = true;
        }

        internal void ClearPresses()
        {
            foreach (InputControl c in controls.Values) c.IsPressed = false;
            AnyButton.IsPressed = false;
        }
    }

    /// <summary>The attached devices and the one last used.</summary>
    public static class InputManager
    {
        public static event Action<InputDevice> OnDeviceAttached;
        /// <summary>The host never detaches a device, so this is never raised.</summary>
        public static event Action<InputDevice> OnDeviceDetached { add { } remove { } }
        public static bool EnableXInput;
        public static string Platform = "Stand-in";
        static readonly List<InputDevice> devices = new List<InputDevice>();
        public static ReadOnlyCollection<InputDevice> Devices { get { return devices.AsReadOnly(); } }
        public static InputDevice ActiveDevice { get; internal set; } = InputDevice.Null;

        public static void AttachDevice(InputDevice device)
        {
            devices.Add(device);
            if (OnDeviceAttached != null) OnDeviceAttached(device);
        }

        internal static void EndFrame()
        {
            foreach (InputDevice d in devices) d.ClearPresses();
        }

        internal static void Reset()
        {
            devices.Clear();
            ActiveDevice = InputDevice.Null;
            OnDeviceAttached = null;
            EnableXInput = false;
        }
    }

    /// <summary>A named action, pressed when any of its bindings is.</summary>
    public class PlayerAction
    {
        readonly PlayerActionSet owner;
        readonly List<KeyCode[]> keyBindings = new List<KeyCode[]>();
        readonly List<InputControlType> controlBindings = new List<InputControlType>();

        internal PlayerAction(PlayerActionSet owner) { this.owner = owner; }

        /// <summary>A key combination: pressed when all its keys are.</summary>
        public void AddDefaultBinding(params Key[] keys)
        {
            keyBindings.Add(Array.ConvertAll(keys, k => (KeyCode)Enum.Parse(typeof(KeyCode), k.ToString())));
        }

        public void AddDefaultBinding(InputControlType control) { controlBindings.Add(control); }

        public bool IsPressed
        {
            get
            {
                foreach (KeyCode[] combo in keyBindings)
                    if (Array.TrueForAll(combo, Input.GetKeyDown)) return true;
                InputDevice device = owner.Device ?? InputManager.ActiveDevice;
                foreach (InputControlType c in controlBindings)
                    if (device.GetControl(c).IsPressed) return true;
                return false;
            }
        }

        public bool WasPressed { get { return IsPressed; } }
        public float Value { get { return IsPressed ? 1f : 0f; } }
    }

    /// <summary>Two axes from four actions: -1, 0 or 1 each.</summary>
    public class PlayerTwoAxisAction
    {
        readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            this.negativeX = negativeX; this.positiveX = positiveX; this.negativeY = negativeY; this.positiveY = positiveY;
        }

        public float X { get { return positiveX.Value - negativeX.Value; } }
        public float Y { get { return positiveY.Value - negativeY.Value; } }
    }

    /// <summary>A set of actions read from one device (the active device when Device is null).</summary>
    public abstract class PlayerActionSet
    {
        public InputDevice Device { get; set; }

        protected PlayerAction CreatePlayerAction(string name) { return new PlayerAction(this); }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
        }
    }
}
