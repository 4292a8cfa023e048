/*
 * Holds one mission's data as a Unity asset. The asset's name serves as its ID, and its tutorial
 * type decides whether it counts as a tutorial.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Missions
{
	/// <summary>
	/// A Scriptable Object containing the data for a mission. To add more objects that dictate how missions function, move fields into this class.
	/// </summary>
	public class Mission : ScriptableObject
	{
		[Tooltip("Toggle whether or not this appears in release builds.")]
		public bool IsDebugMission;

		public static string INVALID_MISSION_ID = string.Empty;

		[Tooltip("Controls whether the Tutorial detail page or the Mission detail page is used.")]
		public TutorialTypeEnum TutorialType;

		[Tooltip("The mission name as it appears in the bomb binder.")]
		public string DisplayName = string.Empty;

		[TextArea(3, 5)]
		public string Description = string.Empty;

		[Tooltip("Internal notes. Not shown in game.")]
		[TextArea(3, 5)]
		public string DeveloperNotes = string.Empty;

		/// <summary>
		/// Initialised here so a newly created instance starts with generator settings; the
		/// freeplay generator replaces it with its own.
		/// </summary>
		public GeneratorSetting GeneratorSetting = new GeneratorSetting();

		[Tooltip("The material used in the Polaroid photo, if any.")]
		public string PhotoMaterialVR;

		[Tooltip("The material used in the Polaroid photo, if any.")]
		public string PhotoMaterialNonVR;

		[Tooltip("Controls whether or not all pacing events are enabled.")]
		public bool PacingEventsEnabled;

		/// <summary>
		/// The ID is the object's name, so renaming the asset changes the mission's ID.
		/// </summary>
		public string ID
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// Any tutorial type other than None makes this a tutorial.
		/// </summary>
		public bool IsTutorial
		{
			get
			{
				return TutorialType != TutorialTypeEnum.None;
			}
		}
	}
}
