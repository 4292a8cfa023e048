using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Missions;
using UnityEngine;

/// <summary>
/// Builds a bomb from a GeneratorSetting. Both System.Random and Unity's generator are seeded, so
/// placement draws repeat for the same seed, prefabs and settings.
/// </summary>
public class BombGenerator : MonoBehaviour
{
	public GameObject bombCasePrefab;

	public TimerComponent timerComponentPrefab;

	public BombComponent emptyComponentPrefab;

	public List<BombComponent> componentPrefabs;

	protected Dictionary<ComponentTypeEnum, BombComponent> componentPrefabDictionary;

	protected System.Random rand;

	protected List<BombFace> validBombFaces;

	protected Bomb bomb;

	public float bombScale = 0.74f;

	protected Dictionary<ComponentTypeEnum, float> componentWeights = new Dictionary<ComponentTypeEnum, float>();

	public bool UseWeightedSelection = true;

	protected static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(BombGenerator));

	private void Awake()
	{
		// Unassigned prefab slots are dropped before keying by type. Dictionary.Add throws if two
		// prefabs share a ComponentType, including Empty or Timer.
		componentPrefabs.RemoveAll((BombComponent prefab) => prefab == null);
		componentPrefabDictionary = new Dictionary<ComponentTypeEnum, BombComponent>();
		componentPrefabDictionary.Add(ComponentTypeEnum.Empty, emptyComponentPrefab);
		componentPrefabDictionary.Add(ComponentTypeEnum.Timer, timerComponentPrefab);
		foreach (BombComponent componentPrefab in componentPrefabs)
		{
			componentPrefabDictionary.Add(componentPrefab.ComponentType, componentPrefab);
		}
	}

	public Bomb CreateBomb(GeneratorSetting settings, HoldableSpawnPoint spawn, int seed, bool includeWidgets = true)
	{
		logger.InfoFormat("Generating bomb with seed {0}", seed);
		rand = new System.Random(seed);
		// Code that draws from Unity's generator during generation also follows the seed.
		UnityEngine.Random.seed = seed;
		logger.InfoFormat("Generator settings: {0}", settings.ToString());
		GameObject gameObject = Object.Instantiate(bombCasePrefab, spawn.transform.position, spawn.transform.rotation) as GameObject;
		bomb = gameObject.GetComponent<Bomb>();
		bomb.Seed = seed;
		bomb.SetSpawnPoint(spawn.transform.position);
		bomb.GetComponent<FloatingHoldable>().HoldableTarget = spawn.HoldableTarget;
		// Holds faces that still have free spawn points; InstantiateComponent removes a face once
		// it fills.
		validBombFaces = new List<BombFace>(bomb.Faces);
		List<Transform> list = new List<Transform>();
		Selectable component = bomb.GetComponent<Selectable>();
		if (settings.FrontFaceOnly)
		{
			list.AddRange(bomb.Faces[0].Anchors);
			component.Children = new Selectable[1];
			component.Children[0] = bomb.Faces[0].GetComponent<Selectable>();
			logger.Debug("Filling in non-front faces with empty components.");
			// Filling index 1 repeatedly empties every face except the one at index 0. Each call
			// consumes a spawn point, so the loop ends.
			while (validBombFaces.Count > 1)
			{
				InstantiateComponent(validBombFaces[1], emptyComponentPrefab, settings);
			}
		}
		else
		{
			foreach (BombFace bombFace in bomb.Faces)
			{
				list.AddRange(bombFace.Anchors);
			}
			component.Children = new Selectable[bomb.Faces.Count];
			for (int i = 0; i < component.Children.Length; i++)
			{
				component.Children[i] = bomb.Faces[i].GetComponent<Selectable>();
			}
		}
		component.Init();
		// The timer is placed before anything else so timer-visible modules can claim space on its
		// face.
		int index = rand.Next(0, validBombFaces.Count);
		BombFace bombFace2 = validBombFaces[index];
		InstantiateComponent(bombFace2, timerComponentPrefab, settings);
		List<ComponentTypeEnum> list2 = new List<ComponentTypeEnum>();
		List<ComponentTypeEnum> list3 = new List<ComponentTypeEnum>();
		foreach (ComponentPool componentPool in settings.ComponentPools)
		{
			// Weights reset per pool, so the down-weighting only spreads picks within one pool.
			componentWeights.Clear();
			List<ComponentTypeEnum> componentTypes = componentPool.GetComponentTypes();
			for (int j = 0; j < componentPool.Count; j++)
			{
				ComponentTypeEnum selectedType = SelectWeightedRandomComponentType(componentTypes);
				if (componentPrefabDictionary[selectedType] == null)
				{
					logger.ErrorFormat("Selected {0} except componentPrefabDictionary[selectedType] is null! See https://issues.example/c/1193");
				} else
				{
					logger.InfoFormat("Selected {0} ({1})", (object)selectedType, (object)componentPrefabDictionary[selectedType]);
				}

				// Modules that must be seen alongside the timer are placed on the timer face
				// before any others.
				if (componentPrefabDictionary[selectedType].RequiresTimerVisibility)
				{
					list2.Add(selectedType);
				}
				else
				{
					list3.Add(selectedType);
				}
			}
		}

		logger.DebugFormat("Bomb component list: RequiresTimerVisibility [{0}], AnyFace: [{1}]", string.Join(", ", list2.Select(x => x.ToString()).ToArray()), string.Join(", ", list3.Select(x => x.ToString()).ToArray()));

		logger.DebugFormat("Instantiating RequiresTimerVisibility components on {0}", bombFace2.name);
		foreach (ComponentTypeEnum item in list2)
		{
			// A full timer face has already been removed from validBombFaces, so the module falls
			// back to any random face.
			if (bombFace2.ComponentSpawnPoints.Count > 0)
			{
				InstantiateComponent(bombFace2, componentPrefabDictionary[item], settings);
				continue;
			}
			logger.ErrorFormat("Bomb component {0} RequiresTimerVisibility but there is no room left on the face of the timer!", item);
			BombFace selectedFace2 = validBombFaces[rand.Next(0, validBombFaces.Count)];
			InstantiateComponent(selectedFace2, componentPrefabDictionary[item], settings);
		}
		logger.Debug("Instantiating remaining components on any valid face.");
		foreach (ComponentTypeEnum item2 in list3)
		{
			BombFace selectedFace3 = validBombFaces[rand.Next(0, validBombFaces.Count)];
			InstantiateComponent(selectedFace3, componentPrefabDictionary[item2], settings);
		}
		logger.Debug("Filling remaining spaces with empty components.");
		// Every leftover spawn point gets an empty component. The loop ends once every face has
		// been removed.
		while (validBombFaces.Count > 0)
		{
			InstantiateComponent(validBombFaces[0], emptyComponentPrefab, settings);
		}
		if (includeWidgets)
		{
			logger.Debug("Generating Widgets");
			bomb.WidgetManager = new WidgetManager();
			WidgetGenerator component2 = GetComponent<WidgetGenerator>();
			if (component2 != null)
			{
				component2.Init(bomb.WidgetAreas);
				component2.GenerateWidgets(bomb.WidgetManager);
			}
		}
		TimerComponent timer = bomb.GetTimer();
		if (timer != null)
		{
			// Indicators = clamp(NumStrikes, 1, min(inactive + 1, 5)) - 1. For example, 3 strikes
			// with 4 inactive indicators gives 2. NumStrikesToLose keeps the unclamped value.
			int inactiveCount = Mathf.Clamp(settings.NumStrikes, 1, Mathf.Min(timer.StrikeIndicator.InactiveStrikeIndicators.Length + 1 , 5));
			timer.StrikeIndicator.NumIndicators = inactiveCount - 1;
			bomb.StrikeIndicator = timer.StrikeIndicator;
			bomb.NumStrikesToLose = settings.NumStrikes;
		}
		bomb.SetTotalTime(settings.TimeLimit);
		// PrepareForBatch must run before CombineStatic and BatchComplete after it.
		foreach (BombComponent bombComponent in bomb.BombComponents)
		{
			bombComponent.PrepareForBatch();
		}
		bomb.visualTransform.localScale = new Vector3(bombScale, bombScale, bombScale);
		if ((bool)bomb.GetComponent<TexturePacker>())
		{
			bomb.GetComponent<TexturePacker>().Init();
		}
		StaticCombiner.CombineStatic(bomb.gameObject);
		foreach (BombComponent bombComponent2 in bomb.BombComponents)
		{
			bombComponent2.BatchComplete();
		}
		return bomb;
	}

	/// <summary>
	/// Places one component on a random free spawn point of the face and consumes that point.
	/// </summary>
	private void InstantiateComponent(BombFace selectedFace, BombComponent bombComponentPrefab, GeneratorSetting settings)
	{
		List<BombFace.ComponentSpawnPoint> componentSpawnPoints = selectedFace.ComponentSpawnPoints;
		BombFace.ComponentSpawnPoint componentSpawnPoint = componentSpawnPoints[rand.Next(0, componentSpawnPoints.Count)];
		Transform transform = componentSpawnPoint.Transform;
		GameObject gameObject = Object.Instantiate(bombComponentPrefab.gameObject, transform.position, transform.rotation) as GameObject;
		gameObject.transform.parent = bomb.visualTransform;
		gameObject.transform.localScale = Vector3.one;
		BombComponent component = gameObject.GetComponent<BombComponent>();
		bomb.BombComponents.Add(component);
		if (component.RequiresDeepBackingGeometry)
		{
			componentSpawnPoint.Backing.CurrentBacking = BombComponentBacking.BackingType.Deep;
		}
		NeedyComponent component2 = gameObject.GetComponent<NeedyComponent>();
		if (component2 != null)
		{
			component2.SecondsBeforeForcedActivation = settings.TimeBeforeNeedyActivation;
		}
		Selectable component3 = component.GetComponent<Selectable>();
		if (component3 != null)
		{
			Selectable component4 = selectedFace.GetComponent<Selectable>();
			int selectableIndex = componentSpawnPoint.SelectableIndex;
			// Registering at the spawn point's slot index puts the module in the face's selection
			// grid for navigation.
			component4.Children[selectableIndex] = component3;
			component3.Parent = component4;
		}
		// Consuming the point is what makes the fill loops terminate.
		componentSpawnPoints.Remove(componentSpawnPoint);
		if (componentSpawnPoints.Count == 0)
		{
			validBombFaces.Remove(selectedFace);
		}
		component.OnStrike += bomb.OnStrike;
		component.OnPass += bomb.OnPass;
		component.Bomb = bomb;
		logger.DebugFormat("Instantiated {0} on face {1}, spawn index {2}", bombComponentPrefab.name, selectedFace.name, componentSpawnPoint.SelectableIndex);
	}

	/// <summary>
	/// Unseen types start at weight 1, and a picked type's weight is multiplied by 0.2. With A, B,
	/// C at 1 and A picked, A's next chance is 0.2 / 2.2, about 9%.
	/// </summary>
	protected ComponentTypeEnum SelectWeightedRandomComponentType(List<ComponentTypeEnum> componentTypes)
	{
		float num = 0f;
		foreach (ComponentTypeEnum componentType in componentTypes)
		{
			if (!componentWeights.ContainsKey(componentType))
			{
				componentWeights.Add(componentType, 1f);
			}
			num += componentWeights[componentType];
		}
		double num2 = rand.NextDouble() * num;
		foreach (ComponentTypeEnum componentType2 in componentTypes)
		{
			if (num2 < (double)componentWeights[componentType2])
			{
				componentWeights[componentType2] *= 0.2f;
				return componentType2;
			}
			num2 -= componentWeights[componentType2];
		}
		// Reached only when rounding leaves the draw past every weight; it picks uniformly and
		// leaves weights unchanged.
		return componentTypes[rand.Next(0, componentTypes.Count)];
	}
}
