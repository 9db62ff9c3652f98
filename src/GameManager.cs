using System.Collections;
using UnityEngine;

/// <summary>
/// Round settings read by the contestants, the computer players that keep the round filled, the
/// best record and the end of the player's round. Lives on the Manager prefab.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public bool EnableMaps = false;
	public bool EnableLevelZone = true;
	public bool EnableLevelKill = false;
	public bool EnableFeedbacks = true;
	public bool EnableSlowTailBurn = false;
	public bool Vibrations = true;
	public bool HidePseudos = false;
	public bool ForceCrownOnPlayer = false;
	public bool CrownDisabled = false;

	// Units per second and turn rates, the values Player starts with.
	public float PlayerSpeed = 10f;
	public float IASpeed = 10f;
	public float PlayerRotationSpeed = 8f;
	public float IARotationSpeed = 4f;

	// Computer players kept in the round; with maps on the level's player count less the player.
	public int IACount = 5;

	private bool _isStarted;
	private float _levelBest;

	public bool IsStarted
	{
		get
		{
			return _isStarted;
		}
	}

	/// <summary>
	/// The saved best progress (LocalData.MaxMileage), or the current level's best with maps on.
	/// </summary>
	public float BestScore
	{
		get
		{
			if (EnableMaps)
				return _levelBest;
			return LocalDataManager.instance.LocalDataGet.MaxMileage;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		UpdateBestScoreForLevel();
		_isStarted = true;
		GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAME_CANCLEADS_ON, FN_CancleAds);
	}

	void OnDestroy()
	{
		GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAME_CANCLEADS_ON, FN_CancleAds);
	}

	/// <summary>
	/// The extra life declined: a player 1 still waiting for Respawn ends its round.
	/// </summary>
	void FN_CancleAds(GameEventMessage msg)
	{
		Player player = ZoneManager.instance.GetPlayerByID(1);
		if (player != null)
			player.KillPlayer(true);
	}

	/// <summary>
	/// One spawn try a frame while computer players are missing; a try fails when the spot drawn
	/// is taken.
	/// </summary>
	void Update()
	{
		if (!_isStarted)
			return;

		int count = IACount;
		if (EnableMaps)
			count = LevelManager.Instance.GetCurrentLevel().m_PlayerCount - 1;

		int nbIA = 0;
		foreach (Player player in ZoneManager.instance.Players)
		{
			if (player.IsIA)
				nbIA++;
		}
		if (nbIA < count)
			ZoneManager.instance.SpawnPlayer(true);
	}

	/// <summary>
	/// The saved record only grows; with maps on the level's best takes the value too.
	/// </summary>
	public void SetBestScore(float score)
	{
		LocalData data = LocalDataManager.instance.LocalDataGet;
		if (score > data.MaxMileage)
			data.MaxMileage = score;
		if (EnableMaps)
		{
			_levelBest = score;
			LevelManager.Instance.SetBestForCurrentLevel(score);
		}
	}

	/// <summary>
	/// Reads the best of the level now selected, after a level change.
	/// </summary>
	public void UpdateBestScoreForLevel()
	{
		if (EnableMaps)
			_levelBest = LevelManager.Instance.GetBestForCurrentLevel();
	}

	/// <summary>
	/// The camera backs away as the player grows: 1 + 0.2 per level above 1, the scale Player.AddXp
	/// gives it.
	/// </summary>
	public void AdaptCamera()
	{
		Player player = ZoneManager.instance.GetPlayerByID(1);
		if (player == null || Camera.main == null)
			return;
		Camera.main.GetComponent<FollowTarget>().Zoom = 1 + (player.Level - 1) * 0.2f;
	}

	/// <summary>
	/// Trail bounds the computer players' path graph must rescan; nothing to do without a graph.
	/// </summary>
	public void AddAstarRecalculation(Bounds bounds)
	{
		if (AstarPath.active != null)
			AstarPath.active.UpdateGraphs(bounds);
	}

	/// <summary>
	/// score is the player's final progress in hundredths of a percent.
	/// </summary>
	public void OnGameOver(int score)
	{
		Debug.Log("GameManager,OnGameOver,progress = " + (score / 100f).ToString("0.00") + "%");
	}

	/// <summary>
	/// Stops the joystick after delay seconds. The delay runs in real time, because the player's
	/// zone stops game time a quarter second after its death.
	/// </summary>
	public void CallDelayedGameOver(float delay, bool drawing)
	{
		StartCoroutine(DelayedGameOver(delay));
	}

	IEnumerator DelayedGameOver(float delay)
	{
		float end = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
		// A round started again in the meantime keeps its steering.
		if (ZoneManager.instance.GetPlayerByID(1) == null)
		{
			GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAME_OVER, null);
		}
	}
}
