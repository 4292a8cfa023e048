/*
 * Describes one group of bomb modules: how many to draw and which types they may come from, either
 * its own list or a special set looked up through MissionUtil, with vetoed types removed for the
 * solvable set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Missions
{
	[Serializable]
	public class ComponentPool
	{
		public int Count;

		public List<ComponentTypeEnum> ComponentTypes;

		public List<ComponentTypeEnum> AllSolvableVetoComponentTypes;

		public SpecialComponentTypeEnum SpecialComponentType;

		public List<ComponentTypeEnum> GetComponentTypes()
		{
			switch (SpecialComponentType)
			{
			case SpecialComponentTypeEnum.ALL_SOLVABLE:
				List<ComponentTypeEnum> solvableList = MissionUtil.GetSpecialComponentList(SpecialComponentTypeEnum.ALL_SOLVABLE).ToList();
				// Except removes every vetoed type and also collapses duplicates, so the result
				// holds distinct types.
				return solvableList.Except(AllSolvableVetoComponentTypes).ToList();
			case SpecialComponentTypeEnum.ALL_NEEDY:
				return MissionUtil.GetSpecialComponentList(SpecialComponentTypeEnum.ALL_NEEDY);
			case SpecialComponentTypeEnum.None:
			default:
				return ComponentTypes;
			}
		}

		public override string ToString()
		{
			switch (SpecialComponentType)
			{
			case SpecialComponentTypeEnum.None:
				// Only a pool with no special type lists its types; special pools print their enum
				// name instead.
				return string.Format("[{0}] Count: {1}", string.Join(", ", ComponentTypes.Select(x => x.ToString()).ToArray()), Count);
			default:
				return string.Format("[{0}] Count: {1}",SpecialComponentType.ToString(), Count);
			}
		}
	}
}
