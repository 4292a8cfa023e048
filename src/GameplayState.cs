/*
 * Runs one bomb round. EnterState picks the mission (generated from FreeplaySettings for the
 * freeplay ID, otherwise looked up), starts a record, builds the bomb and fades the music in. The
 * bomb's end callback runs EndRound, which completes and stores the record and then tells
 * SceneManager the result. ExitState destroys the bomb and hides the room.
 */
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using Assets.Scripts.Settings;
using log4net;
using UnityEngine;

/// <summary>
/// The gameplay room: builds the bomb of MissionToLoad with the BombGenerator beside it, and at the
/// round's end makes its record the current one and hands over to SceneManager.
/// </summary>
public class GameplayState : MonoBehaviour
{
    protected static ILog logger = LogManager.GetLogger(typeof(GameplayState));

    /// <summary>Set by the mission detail page; FreeplayMissionGenerator.FREEPLAY_MISSION_ID plays FreeplaySettings.</summary>
    public static string MissionToLoad;
    public static FreeplaySettings FreeplaySettings;

    public Room Room;
    public HoldableSpawnPoint BombSpawnPoint;
    public float FadeInTime = 1f;

    public MusicController MusicController { get; protected set; }

    public Bomb Bomb { get; protected set; }

    protected GameRecord record;

    private void Awake()
    {
        Room.gameObject.SetActive(false);
        // It is created once and parented here, so it lives as long as this state object; its
        // playlist starts silent until EnterState fades it up.
        MusicController = Instantiate(Prefabs.Instance.MusicControllerPrefab).GetComponent<MusicController>();
        MusicController.transform.parent = transform;
    }

    public void EnterState()
    {
        Room.gameObject.SetActive(true);
        bool freeplay = MissionToLoad == FreeplayMissionGenerator.FREEPLAY_MISSION_ID;
        Mission mission = freeplay ? FreeplayMissionGenerator.Generate(FreeplaySettings) : MissionManager.Instance.GetMission(MissionToLoad);
        logger.InfoFormat("Starting mission {0}", mission.ID);
        record = new GameRecord { MissionID = mission.ID, FreeplaySettings = freeplay ? FreeplaySettings : null };
        // The seed runs from 0 to int.MaxValue minus one, since Random.Range excludes the integer
        // maximum.
        Bomb = GetComponent<BombGenerator>().CreateBomb(mission.GeneratorSetting, BombSpawnPoint, Random.Range(0, int.MaxValue));
        // The assignment replaces any earlier handler, so only this round's EndRound is called.
        Bomb.OnEnded = EndRound;
        MusicController.FadeToVolume(1, FadeInTime);
    }

    protected void EndRound(GameResultEnum result)
    {
        record.Result = result;
        record.TimeRemaining = Bomb.GetTimer().TimeRemaining;
        record.Strikes = Bomb.Strikes.ToArray();
        // The record is stored before SceneManager is told the result.
        RecordManager.Instance.AddRecord(record);
        // Every result other than Defused counts as exploded.
        if (result == GameResultEnum.Defused)
        {
            SceneManager.Instance.BombDefused(null);
        }
        else
        {
            SceneManager.Instance.BombExploded();
        }
    }

    public void ExitState()
    {
        Destroy(Bomb.gameObject);
        Room.gameObject.SetActive(false);
    }
}
