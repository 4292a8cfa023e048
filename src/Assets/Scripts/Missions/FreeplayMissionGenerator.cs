/*
 * Builds a freeplay Mission from the player's freeplay settings: strike count, time limit and two
 * component pools. One pool holds solvable modules with the player's accessibility vetoes removed,
 * and an optional second pool holds one needy module. The solvable count is reduced by the needy
 * slot, so the two pools together match the chosen module count.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Settings;
using UnityEngine;

namespace Assets.Scripts.Missions
{
	public class FreeplayMissionGenerator
	{
		public static string FREEPLAY_MISSION_ID = "freeplay";
		private static int MAX_VETOS_ALLOWED = 3;

		public static Mission Generate(FreeplaySettings freeplaySettings)
		{
			Mission mission = ScriptableObject.CreateInstance<Mission>();
			mission.name = FREEPLAY_MISSION_ID;
			mission.DisplayName = "Freeplay";
			mission.GeneratorSetting = new GeneratorSetting
			{
				FrontFaceOnly = false,
				NumStrikes = freeplaySettings.IsHardCore ? 1 : 3,
				TimeLimit = freeplaySettings.Time,
				ComponentPools = new List<ComponentPool>()
			};
			mission.PacingEventsEnabled = true;
			// Example: ModuleCount 5 with needy on gives a solvable pool of 4 plus a needy pool of
			// 1; with needy off the solvable pool gets all 5.
			int needyCount = freeplaySettings.HasNeedy ? 1 : 0;
			mission.GeneratorSetting.ComponentPools.Add(new ComponentPool
			{
				Count = freeplaySettings.ModuleCount - needyCount,
				SpecialComponentType = SpecialComponentTypeEnum.ALL_SOLVABLE,
				AllSolvableVetoComponentTypes = GetFreeplayComponentVetos()
			});
			if (needyCount > 0)
			{
				mission.GeneratorSetting.ComponentPools.Add(new ComponentPool
				{
					Count = needyCount,
					SpecialComponentType = SpecialComponentTypeEnum.ALL_NEEDY
				});
			}
			return mission;
		}

		// Get the users vetos, and remove any extras.
		protected static List<ComponentTypeEnum> GetFreeplayComponentVetos()
		{
			List<ComponentTypeEnum> vetos = new List<ComponentTypeEnum>();
			if (KTInputManager.Instance.PlayerSettings.AccessibilitySettings != null)
			{
				foreach (ComponentTypeEnum item in KTInputManager.Instance.PlayerSettings.AccessibilitySettings.AccessibilityVeto)
				{
					vetos.Add(item);
				}
			}
			// At most three vetoes are kept; any beyond the first three are dropped in list order,
			// so five vetoes shrink to the first three.
			if (vetos.Count > MAX_VETOS_ALLOWED)
			{
				Debug.Log("Veto count is " + vetos.Count + "! Too many!");
				vetos.RemoveRange(MAX_VETOS_ALLOWED, vetos.Count - MAX_VETOS_ALLOWED);
				Debug.Log("Veto count is now " + vetos.Count);
			}
			return vetos;
		}
	}
}
