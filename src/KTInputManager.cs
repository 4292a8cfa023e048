/*
 * Singleton input hub that builds the input control objects from prefabs, loads or creates the
 * player settings file, and picks which control scheme is active. Awake loads settings first, then
 * creates the selection manager and the gamepad, touchpad, gaze and mouse controls, and then
 * reapplies the stored control type. The static device fields and control type are shared with the
 * rest of the game. Most public methods forward to SelectableManager, GamepadControls or whichever
 * controls SetControlType last activated.
 */
using System;
using Assets.Scripts.Platform;
using Assets.Scripts.Settings;
using InControl;
using log4net;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Assets.Scripts.Input;

public class KTInputManager : MonoBehaviour {

	/// <summary>
	/// Relative file name used both when loading and when saving settings, so the two always touch
	/// the same file.
	/// </summary>
	public static readonly string PLAYER_SETTINGS_PATH = "playerSettings.xml";
	protected static ILog logger = LogManager.GetLogger(typeof(KTInputManager));

	/// <summary>
	/// Picks which static device LogActiveDevice reports and which prefix it writes.
	/// </summary>
	protected enum DeviceTypeEnum
	{
		Primary,
		SecondScreen

	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; a second Awake while this is set throws.
	/// </summary>
	public static KTInputManager Instance { get; protected set; }

	/// <summary>
	/// Starts as InControl's InputDevice.Null object rather than null, so the null checks below
	/// pass before any device is chosen.
	/// </summary>
	public static InputDevice CurrentDevice = InputDevice.Null;
	public static InputDevice CurrentSecondScreenDevice = InputDevice.Null;

	/// <summary>
	/// Static, so the chosen type outlives a destroyed manager; the next Awake reapplies it. It
	/// starts as Gaze.
	/// </summary>
	protected static ControlType currentControlType = ControlType.Gaze;

	protected Selectable rootSelectable;
	public Selectable RootSelectable
	{
		get { return rootSelectable; }
		set
		{
			if (rootSelectable != value)
			{
				rootSelectable = value;
			}
			// Assigning null always clears the manager's selection, even when the root was already
			// null.
			if (rootSelectable == null)
			{
				// no selection in root, means we want to clear the active focus
				// and not use any of the submenus
				SelectableManager.ClearSelection();
			}
		}
	}

	public GameObject GamepadControlsPrefab;
	public GameObject GazeControlsPrefab;
	public GameObject MouseControlsPrefab;

	/// <summary>
	/// Prefab for SelectableManager, which handles the 'selection' state for
	/// the controls and menus.
	/// </summary>
	public GameObject SelectableManagerPrefab;

	public GamepadControls GamepadControls { get; protected set; }

	public GazeControls GazeControls { get; protected set; }

	public TouchpadControls TouchpadControls { get; protected set; }

	public MouseControls MouseControls { get; protected set; }

	public SelectableManager SelectableManager { get; protected set; }

	public PlayerSettings PlayerSettings;


	public ControlType CurrentControlType
	{
		get
		{
			return currentControlType;
		}
		protected set
		{
			currentControlType = value;
		}
	}

	/// <summary>
	/// Controls that SetControlType last activated. IsActiveController, ShouldRotateOnFocus and the
	/// delegating queries at the end read it. It stays null until a supported type has been set.
	/// </summary>
	protected AbstractControls currentControls;

	protected void Awake()
	{
		// The check runs before Instance is reassigned, so the first manager stays registered.
		if (Instance != null)
		{
			throw new Exception("Tried to instantiate a second Input Manager!");
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);

		// Settings are loaded before any controls are created.
		LoadPlayerSettings();

		SelectableManager = Instantiate(SelectableManagerPrefab).GetComponent<SelectableManager>();
		SelectableManager.transform.parent = transform;

		GamepadControls = Instantiate(GamepadControlsPrefab).GetComponent<GamepadControls>();
		GamepadControls.transform.parent = transform;

		TouchpadControls = gameObject.AddComponent<TouchpadControls>();
		TouchpadControls.transform.parent = transform;

		// Gaze and mouse controls exist only when their prefab is assigned and the platform
		// supports them; otherwise the properties stay null, which is why later methods null-check
		// them.
		if (GazeControlsPrefab != null && AbstractPlatformUtil.Instance.IsControlTypeSupported(ControlType.Gaze))
		{
			GazeControls = Instantiate(GazeControlsPrefab).GetComponent<GazeControls>();
		}
		if (MouseControlsPrefab != null && AbstractPlatformUtil.Instance.IsControlTypeSupported(ControlType.Mouse))
		{
			MouseControls = Instantiate(MouseControlsPrefab).GetComponent<MouseControls>();
		}

		// With both prefabs absent, or a stored Gaze type without the gaze prefab, Gamepad is forced;
		// otherwise the stored type is reapplied and SetControlType ignores it if unsupported.
		if (GazeControlsPrefab == null && (MouseControlsPrefab == null || CurrentControlType == ControlType.Gaze))
		{
			// no gaze controls? switch to gamepad by default
			SetControlType(ControlType.Gamepad);
		}
		else
		{
			// pop up to parent function once CurrentControlType has been determined -- handles case
			// when NO gaze controls are loaded (i.e. google cardboard)
			SetControlType(CurrentControlType);
		}

		// Attach and detach events are only logged here; choosing the current device is left to
		// SetCurrentDevice.
		InputManager.OnDeviceAttached += OnDeviceAttached;
		InputManager.OnDeviceDetached += OnDeviceDetached;
		InputManager.EnableXInput = true;

		LogInputStatus();
	}

	protected void OnDestroy()
	{
		// Clearing the singleton lets a later manager pass the check in Awake.
		Instance = null;
	}

	/// <summary>
	/// Reparents gaze and mouse controls under the player's active center transform with zeroed
	/// local pose, so they move with the view. Gamepad and touchpad controls are left where they
	/// are.
	/// </summary>
	public void SetPlayerController(PlayerController playerController)
	{
		// Now move the Controls GO (gamepad doesn't need to track, but gaze is
		// relative to the PlayerController head)
		if (GazeControls != null)
		{
			GazeControls.gameObject.transform.parent = playerController.GetActiveCenterTransform();
			GazeControls.gameObject.transform.localPosition = Vector3.zero;
			GazeControls.gameObject.transform.localRotation = Quaternion.identity;
		}

		if (MouseControls != null)
		{
			MouseControls.gameObject.transform.parent = playerController.GetActiveCenterTransform();
			MouseControls.gameObject.transform.localPosition = Vector3.zero;
			MouseControls.gameObject.transform.localRotation = Quaternion.identity;
		}
	}

	protected void LoadPlayerSettings()
	{
		PlayerSettings settings = null;
		// If the load fails, default settings are written at once, so the next load finds a file.
		if (AbstractFileUtility.Instance.LoadFile<PlayerSettings>(PLAYER_SETTINGS_PATH, out settings, true))
		{
			PlayerSettings = settings;
		}
		else
		{
			PlayerSettings = new PlayerSettings();
			AbstractFileUtility.Instance.Save<PlayerSettings>(PLAYER_SETTINGS_PATH, PlayerSettings, true);
		}
	}

	public void SavePlayerSettings()
	{
		logger.Info("Saving player settings.");
		AbstractFileUtility.Instance.Save<PlayerSettings>(PLAYER_SETTINGS_PATH, PlayerSettings, true);
	}

	protected void LogInputStatus()
	{
		logger.InfoFormat("InControl Platform: {0}", InputManager.Platform);
		logger.InfoFormat("InControl Devices: {0}", InputManager.Devices.Count);
		foreach(InputDevice device in InputManager.Devices)
		{
			logger.InfoFormat("{0} ({1}): {2}", device.Name, device.Meta, device.IsSupportedOnThisPlatform ? "Supported" : "Not Supported");
		}
		LogActiveDevice(DeviceTypeEnum.Primary);
		LogActiveDevice(DeviceTypeEnum.SecondScreen);
	}

	protected void OnDeviceAttached(InputDevice device)
	{
		logger.InfoFormat("Device attached: {0} ({1}) [{2}] [Platform: {3}]", device.Name, device.Meta, device.IsSupportedOnThisPlatform ? "Supported" : "Not Supported", InputManager.Platform);
	}

	protected void OnDeviceDetached(InputDevice device)
	{
		logger.InfoFormat("Device detached: {0} ({1}) [{2}] [Platform: {3}]", device.Name, device.Meta, device.IsSupportedOnThisPlatform ? "Supported" : "Not Supported", InputManager.Platform);
	}

	public void SetCurrentDevice(InputDevice currentDevice)
	{
		// Vibration on the outgoing device is stopped through GamepadControls before the device is
		// swapped, whatever control type is active.
		if (CurrentDevice != null)
		{
			StopVibrate();
		}

		// Stored statically, so readers of CurrentDevice see the new device even when the gamepad
		// scheme is not active.
		CurrentDevice = currentDevice;

		// Save the current control type
		ControlType type = CurrentControlType;
		// If "Gamepad" control type is active, let it set
		// the current device, so nav stick knows what device
		// we're expecting.
		// To handle KT-492.
		switch(type)
		{
			case ControlType.Gamepad:
				GamepadControls.SetDevice(CurrentDevice);
				break;
			case ControlType.Mouse:
			case ControlType.Gaze:
			default:
				break;
		}

		logger.Info("Current device changed!");
		LogActiveDevice(DeviceTypeEnum.Primary);
	}

	public void SetCurrentSecondScreenDevice(InputDevice secondScreenDevice)
	{
		CurrentSecondScreenDevice = secondScreenDevice;

		// Let SecondScreenControls set the current device,
		// so nav stick knows what device we're expecting.
		// To handle KT-492.
		SecondScreenManager.Instance.SecondScreenControls.SetDevice(CurrentSecondScreenDevice);

		logger.Info("Current SecondScreen device changed!");
		LogActiveDevice(DeviceTypeEnum.SecondScreen);
	}

	protected static void LogActiveDevice(DeviceTypeEnum deviceType)
	{
		// For example, SecondScreen selects CurrentSecondScreenDevice and logs "Active
		// SecondScreen device: <name> ...".
		string prefix = (deviceType == DeviceTypeEnum.Primary) ? "Active device" : "Active SecondScreen device";
		InputDevice device = (deviceType == DeviceTypeEnum.Primary) ? CurrentDevice : CurrentSecondScreenDevice;

		if (device != null)
		{
			logger.InfoFormat("{0}: {1} ({2}) [{3}] [Platform: {4}]", prefix, device.Name, device.Meta, device.IsSupportedOnThisPlatform ? "Supported" : "Not Supported", InputManager.Platform);
		}
		else
		{
			logger.InfoFormat("{0} is null! [Platform: {1}]", prefix, InputManager.Platform);
		}
	}

	/// <summary>
	/// Gaze and mouse are disabled first, even if the requested type turns out to be unsupported.
	/// In that case the recorded type and currentControls keep their old values. Gamepad controls
	/// are never disabled here, and the Gaze and Mouse branches call Enable without a null check,
	/// so callers may request those types only when the matching controls exist.
	/// </summary>
	public void SetControlType(ControlType type)
	{
		Debug.Log("Set control type to: " + type);
		if (GazeControls != null)
		{
			GazeControls.Disable();
		}

		if (MouseControls != null)
		{
			MouseControls.Disable();
		}

		if(AbstractPlatformUtil.Instance.IsControlTypeSupported(type))
		{
			CurrentControlType = type;
			switch (type)
			{
				case ControlType.Gaze:
					// Gaze and mouse drop the current selection, while the gamepad branch
					// reselects it with HandleSelect(false), so a pointer scheme starts with no
					// highlighted item.
					if (GetCurrentSelectable() != null)
					{
						GetCurrentSelectable().HandleDeselect(null);
					}
					currentControls = GazeControls;
					GazeControls.Enable();
					break;
				case ControlType.Gamepad:
					currentControls = GamepadControls;
					if (GetCurrentSelectable() != null)
					{
						GetCurrentSelectable().HandleSelect(false);
					}

					break;
				case ControlType.Mouse:
					if (GetCurrentSelectable() != null)
					{
						GetCurrentSelectable().HandleDeselect(null);
					}
					MouseControls.Enable();
					currentControls = MouseControls;
					break;
			}
		}
	}

	/// <summary>
	/// The methods from here to UnlockSelection pass straight through to SelectableManager or
	/// GamepadControls and add no state of their own.
	/// </summary>
	public UnityEngine.Quaternion GetControlRotation()
	{
		return SelectableManager.GetControlRotation();
	}

	public FaceEnum GetActiveFace()
	{
		return SelectableManager.GetActiveFace();
	}

	public void RotateBaseObject(Quaternion startingRotation, Quaternion targetRotation, float tweenTime)
	{
		SelectableManager.RotateBaseObject(startingRotation, targetRotation, tweenTime);
	}

	public void RotateControlsToFocus(Quaternion targetRotation, float tweenTime)
	{
		SelectableManager.RotateControlsToFocus(targetRotation, tweenTime);
	}

	/// <summary>
	/// Vibration and interaction punches always go to GamepadControls, whatever type is active.
	/// </summary>
	public void Vibrate(float duration, float intensity)
	{
		GamepadControls.Vibrate(duration, intensity);
	}

	public void AddInteractionPunch(Vector3 pointOfContact, float punchAmplitudeModifier = 1, float punchDuration = 0.75f, float punchOscillationPeriod = 0.3f)
	{
		GamepadControls.AddInteractionPunch(pointOfContact, punchAmplitudeModifier, punchDuration, punchOscillationPeriod);
	}

	public Selectable GetCurrentSelectable()
	{
		return SelectableManager.GetCurrentSelectable();
	}

	public void Select(Selectable newSelectable)
	{
		SelectableManager.Select(newSelectable, false);
	}

	public void LetGo()
	{
		SelectableManager.LetGo();
	}

	// Clear the Gaze Selection's 'Tracker' object
	// This should clear any highlighting on gaze-selectables (should we ever want to turn it on again)
	public void SelectRootDefault()
	{
		if (GazeControls != null)
		{
			GazeControls.Tracker.ClearSelection();
		}
		SelectableManager.SelectRootDefault();
	}

	public void HandleCancel()
	{
		SelectableManager.HandleCancel();
	}

	public void StopVibrate()
	{
		GamepadControls.StopVibrate();
	}

	public void LockSelection(Selectable selectable)
	{
		SelectableManager.LockSelection(selectable);
	}

	public void UnlockSelection()
	{
		SelectableManager.UnlockSelection();
	}

	/// <summary>
	/// SetControlType also disables gaze before switching, so the result is gamepad control with
	/// gaze off.
	/// </summary>
	public void DisableGazeControls()
	{
		if (GazeControls != null)
		{
			GazeControls.Disable();
		}

		SetControlType(ControlType.Gamepad);
	}

	/// <summary>
	/// Compares references, so only the exact instance last activated by SetControlType counts.
	/// </summary>
	public bool IsActiveController(AbstractControls controls)
	{
		return controls == currentControls;
	}

	public void ClearSelection()
	{
		// Setting the root to null already clears the manager's selection, so the following call
		// clears it a second time.
		RootSelectable = null;
		SelectableManager.ClearSelection();
	}

	public void ResetRotation()
	{
		currentControls.ResetRotation();
	}

	/// <summary>
	/// True when gamepad or mouse controls are active; with gaze active it returns false.
	/// </summary>
	public bool ShouldRotateOnFocus()
	{
		// enable this for gamepad controls because we need
		// the selected object to rotate to focus
		return currentControls == GamepadControls || currentControls == MouseControls;
	}

	public bool ShouldPushFloatingHoldablesBackFromCamera()
	{
		// Delegates to the active controls, so this needs a control type to have been set
		// successfully first.
		return currentControls.ShouldPushFloatingHoldablesBackFromCamera();
	}

	public bool HighlightOnInteraction()
	{
		return currentControls.HighlightOnInteraction();
	}
}
