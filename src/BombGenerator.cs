/*
 * Builds a bomb from generator settings using a seeded random source. It spawns the case, decides
 * which faces are usable, puts the timer on a random face, and draws module types from each pool.
 * Timer-visible modules then go on the timer's face, the rest go on random faces, and any leftover
 * slots get empty modules. InstantiateComponent consumes spawn points and drops full faces from
 * validBombFaces, which every placement loop relies on. Awake must run before CreateBomb so the
 * prefab lookup exists.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Missions;
using UnityEngine;

public class BombGenerator : MonoBehaviour
{
	public GameObject bombCasePrefab;

	public TimerComponent timerComponentPrefab;

	public BombComponent emptyComponentPrefab;

	public List<BombComponent> componentPrefabs;

	/// <summary>
	/// Maps each component type to its prefab; built in Awake, and a type appearing twice among the
	/// prefabs makes Add throw.
	/// </summary>
	protected Dictionary<ComponentTypeEnum, BombComponent> componentPrefabDictionary;

	/// <summary>
	/// Recreated from the seed on every CreateBomb, so the same seed and settings give the same
	/// sequence of face, slot and module draws.
	/// </summary>
	protected System.Random rand;

	protected List<BombFace> validBombFaces;

	protected Bomb bomb;

	public float bombScale = 0.74f;

	protected Dictionary<ComponentTypeEnum, float> componentWeights = new Dictionary<ComponentTypeEnum, float>();

	public bool UseWeightedSelection = true;

	protected static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(BombGenerator));

	private void Awake()
	{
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
		UnityEngine.Random.seed = seed;
		logger.InfoFormat("Generator settings: {0}", settings.ToString());
		GameObject bombObject = Object.Instantiate(bombCasePrefab, spawn.transform.position, spawn.transform.rotation);
		bomb = bombObject.GetComponent<Bomb>();
		bomb.Seed = seed;
		bomb.SetSpawnPoint(spawn.transform.position);
		bomb.GetComponent<FloatingHoldable>().HoldableTarget = spawn.HoldableTarget;
		validBombFaces = new List<BombFace>(bomb.Faces);
		List<Transform> anchors = new List<Transform>();
		Selectable bombSelectable = bomb.GetComponent<Selectable>();
		if (settings.FrontFaceOnly)
		{
			anchors.AddRange(bomb.Faces[0].Anchors);
			bombSelectable.Children = new Selectable[1];
			bombSelectable.Children[0] = bomb.Faces[0].GetComponent<Selectable>();
			logger.Debug("Filling in non-front faces with empty components.");
			// Each call fills one slot of the second face and removes that face once it is full,
			// so the loop empties every face after the first until only the front face remains
			// valid.
			while (validBombFaces.Count > 1)
			{
				InstantiateComponent(validBombFaces[1], emptyComponentPrefab, settings);
			}
		}
		else
		{
			foreach (BombFace bombFace in bomb.Faces)
			{
				anchors.AddRange(bombFace.Anchors);
			}
			bombSelectable.Children = new Selectable[bomb.Faces.Count];
			for (int i = 0; i < bombSelectable.Children.Length; i++)
			{
				bombSelectable.Children[i] = bomb.Faces[i].GetComponent<Selectable>();
			}
		}
		bombSelectable.Init();
		// Drawn only among faces still valid, so with FrontFaceOnly the timer lands on the front
		// face.
		int index = rand.Next(0, validBombFaces.Count);
		BombFace timerFace = validBombFaces[index];
		InstantiateComponent(timerFace, timerComponentPrefab, settings);
		List<ComponentTypeEnum> timerVisibleComponentTypes = new List<ComponentTypeEnum>();
		List<ComponentTypeEnum> anyFaceComponentTypes = new List<ComponentTypeEnum>();
		foreach (ComponentPool componentPool in settings.ComponentPools)
		{
			// Weights reset for each pool, so repeats are discouraged within a pool but not across
			// pools.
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
					logger.InfoFormat("Selected {0} ({1})", selectedType, componentPrefabDictionary[selectedType]);
				}

				if (componentPrefabDictionary[selectedType].RequiresTimerVisibility)
				{
					timerVisibleComponentTypes.Add(selectedType);
				}
				else
				{
					anyFaceComponentTypes.Add(selectedType);
				}
			}
		}

		logger.DebugFormat("Bomb component list: RequiresTimerVisibility [{0}], AnyFace: [{1}]", string.Join(", ", timerVisibleComponentTypes.Select(x => x.ToString()).ToArray()), string.Join(", ", anyFaceComponentTypes.Select(x => x.ToString()).ToArray()));

		logger.DebugFormat("Instantiating RequiresTimerVisibility components on {0}", timerFace.name);
		// Timer-visible modules are placed before any-face modules so they can claim the timer
		// face's slots first; when that face is full, they fall back to a random valid face.
		foreach (ComponentTypeEnum componentType in timerVisibleComponentTypes)
		{
			if (timerFace.ComponentSpawnPoints.Count > 0)
			{
				InstantiateComponent(timerFace, componentPrefabDictionary[componentType], settings);
				continue;
			}
			logger.ErrorFormat("Bomb component {0} RequiresTimerVisibility but there is no room left on the face of the timer!", componentType);
			BombFace selectedFace = validBombFaces[rand.Next(0, validBombFaces.Count)];
			InstantiateComponent(selectedFace, componentPrefabDictionary[componentType], settings);
		}
		logger.Debug("Instantiating remaining components on any valid face.");
		foreach (ComponentTypeEnum componentType in anyFaceComponentTypes)
		{
			// All pool counts plus the timer must fit within the free slots, because an empty
			// validBombFaces makes this indexing throw.
			BombFace selectedFace = validBombFaces[rand.Next(0, validBombFaces.Count)];
			InstantiateComponent(selectedFace, componentPrefabDictionary[componentType], settings);
		}
		logger.Debug("Filling remaining spaces with empty components.");
		while (validBombFaces.Count > 0)
		{
			InstantiateComponent(validBombFaces[0], emptyComponentPrefab, settings);
		}
		if (includeWidgets)
		{
			logger.Debug("Generating Widgets");
			bomb.WidgetManager = new WidgetManager();
			WidgetGenerator widgetGenerator = GetComponent<WidgetGenerator>();
			if (widgetGenerator != null)
			{
				widgetGenerator.Init(bomb.WidgetAreas);
				widgetGenerator.GenerateWidgets(bomb.WidgetManager);
			}
		}
		TimerComponent timer = bomb.GetTimer();
		if (timer != null)
		{
			// Example: NumStrikes 3 with four inactive indicators clamps between 1 and min(5, 5),
			// stays 3, and shows 2 indicators. NumStrikes 0 still clamps up to 1.
			int inactiveCount = Mathf.Clamp(settings.NumStrikes, 1, Mathf.Min(timer.StrikeIndicator.InactiveStrikeIndicators.Length + 1 , 5));
			timer.StrikeIndicator.NumIndicators = inactiveCount - 1;
			bomb.StrikeIndicator = timer.StrikeIndicator;
			bomb.NumStrikesToLose = settings.NumStrikes;
		}
		bomb.SetTotalTime(settings.TimeLimit);
		// PrepareForBatch runs on every component before static combining and BatchComplete after
		// it, so the combine happens between the two passes.
		foreach (BombComponent bombComponent in bomb.BombComponents)
		{
			bombComponent.PrepareForBatch();
		}
		bomb.visualTransform.localScale = new Vector3(bombScale, bombScale, bombScale);
		if (bomb.GetComponent<TexturePacker>())
		{
			bomb.GetComponent<TexturePacker>().Init();
		}
		StaticCombiner.CombineStatic(bomb.gameObject);
		foreach (BombComponent bombComponent in bomb.BombComponents)
		{
			bombComponent.BatchComplete();
		}
		return bomb;
	}

	/// <summary>
	/// Places a prefab at a random free spawn point of the face, parents it under the bomb's visual
	/// transform, and wires its selectable and its strike and pass events to the bomb. The face
	/// must still have at least one free spawn point.
	/// </summary>
	private void InstantiateComponent(BombFace selectedFace, BombComponent bombComponentPrefab, GeneratorSetting settings)
	{
		List<BombFace.ComponentSpawnPoint> componentSpawnPoints = selectedFace.ComponentSpawnPoints;
		BombFace.ComponentSpawnPoint componentSpawnPoint = componentSpawnPoints[rand.Next(0, componentSpawnPoints.Count)];
		Transform spawnTransform = componentSpawnPoint.Transform;
		GameObject componentObject = Object.Instantiate(bombComponentPrefab.gameObject, spawnTransform.position, spawnTransform.rotation);
		componentObject.transform.parent = bomb.visualTransform;
		componentObject.transform.localScale = Vector3.one;
		BombComponent bombComponent = componentObject.GetComponent<BombComponent>();
		bomb.BombComponents.Add(bombComponent);
		if (bombComponent.RequiresDeepBackingGeometry)
		{
			componentSpawnPoint.Backing.CurrentBacking = BombComponentBacking.BackingType.Deep;
		}
		NeedyComponent needyComponent = componentObject.GetComponent<NeedyComponent>();
		if (needyComponent != null)
		{
			needyComponent.SecondsBeforeForcedActivation = settings.TimeBeforeNeedyActivation;
		}
		Selectable componentSelectable = bombComponent.GetComponent<Selectable>();
		if (componentSelectable != null)
		{
			Selectable faceSelectable = selectedFace.GetComponent<Selectable>();
			int selectableIndex = componentSpawnPoint.SelectableIndex;
			// The spawn point's SelectableIndex decides which child slot of the face this
			// component fills for navigation.
			faceSelectable.Children[selectableIndex] = componentSelectable;
			componentSelectable.Parent = faceSelectable;
		}
		// Consuming the slot, and dropping the face once it is empty, is what lets the caller's
		// fill loops end and stops slots from being reused.
		componentSpawnPoints.Remove(componentSpawnPoint);
		if (componentSpawnPoints.Count == 0)
		{
			validBombFaces.Remove(selectedFace);
		}
		bombComponent.OnStrike += bomb.OnStrike;
		bombComponent.OnPass += bomb.OnPass;
		bombComponent.Bomb = bomb;
		logger.DebugFormat("Instantiated {0} on face {1}, spawn index {2}", bombComponentPrefab.name, selectedFace.name, componentSpawnPoint.SelectableIndex);
	}

	/// <summary>
	/// Roulette-wheel pick in which each type starts at weight 1 and the chosen type's weight is
	/// multiplied by 0.2. Example: three fresh types sum to 3, and a draw of 1.4 passes the first
	/// (leaving 0.4) and picks the second, whose weight drops to 0.2.
	/// </summary>
	protected ComponentTypeEnum SelectWeightedRandomComponentType(List<ComponentTypeEnum> componentTypes)
	{
		float totalWeight = 0f;
		foreach (ComponentTypeEnum componentType in componentTypes)
		{
			if (!componentWeights.ContainsKey(componentType))
			{
				componentWeights.Add(componentType, 1f);
			}
			totalWeight += componentWeights[componentType];
		}
		double draw = rand.NextDouble() * totalWeight;
		foreach (ComponentTypeEnum componentType in componentTypes)
		{
			if (draw < componentWeights[componentType])
			{
				componentWeights[componentType] *= 0.2f;
				return componentType;
			}
			draw -= componentWeights[componentType];
		}
		// Fallback for when floating-point rounding leaves the draw unmatched; an empty list makes
		// the index throw.
		return componentTypes[rand.Next(0, componentTypes.Count)];
	}
}
