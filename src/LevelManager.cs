/*
 * Singleton that keeps the level list sorted by m_Order and the current level index. The index is
 * stored in PlayerPrefs, along with a best score and an unlock flag keyed per level. Changing the
 * level regenerates the playground and kills every player.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance;

	private static string PLAYER_PREFS_CURRENT_LEVEL = "PLAYER_PREFS_CURRENT_LEVEL";
	private static string PLAYER_PREFS_BEST_FOR_LEVEL = "PLAYER_PREFS_BEST_FOR_LEVEL_";
	private static string PLAYER_PREFS_UNLOCKED_LEVEL = "PLAYER_PREFS_UNLOCKED_LEVEL_";
	private int _currentLevel;

	public LevelData NextLevel;

	[Serializable]
	public class EditorReferences
	{
		public List<LevelData> Levels;
	}

	[UnityEngine.SerializeField]
	public EditorReferences references = new EditorReferences();

	private void Awake()
	{
		// Only the first instance registers; later ones do nothing here.
		if (Instance == null)
		{
			Instance = this;
			// After sorting, list index equals play order; unset orders (-1) come first.
			references.Levels.Sort((l1, l2) => { return l1.m_Order.CompareTo(l2.m_Order); });
			_currentLevel = PlayerPrefs.GetInt(PLAYER_PREFS_CURRENT_LEVEL, 0);
		}
	}

	void Start()
	{
	}

	public LevelData GetCurrentLevel()
	{
		// With maps disabled, callers get null.
		if (!GameManager.instance.EnableMaps)
			return null;
		return references.Levels[_currentLevel];
	}

	public void SetCurrentLevel(int level)
	{
		// Checked before clamping, so reselecting the current level does nothing.
		if (level == _currentLevel)
		{
			return;
		}
		// Example: five levels and a request of 7 gives 4.
		level = Mathf.Clamp(level, 0, references.Levels.Count - 1);
		_currentLevel = level;
		PlayerPrefs.SetInt(PLAYER_PREFS_CURRENT_LEVEL, _currentLevel);
		GameManager.instance.UpdateBestScoreForLevel();
		Playground.Instance.GenerateNewLevel();

		foreach (Player item in ZoneManager.instance.Players)
		{
			item.Die(true);
		}
	}

	public List<LevelData> GetLevelList()
	{
		return references.Levels;
	}

	public void SetBestForCurrentLevel(float best)
	{
		PlayerPrefs.SetFloat(PLAYER_PREFS_BEST_FOR_LEVEL + _currentLevel, best);
	}

	public float GetBestForCurrentLevel()
	{
		// Returns 0 when nothing has been saved.
		return PlayerPrefs.GetFloat(PLAYER_PREFS_BEST_FOR_LEVEL + _currentLevel);
	}

	public float GetBestForLevel(int index)
	{
		return PlayerPrefs.GetFloat(PLAYER_PREFS_BEST_FOR_LEVEL + index);
	}

	public bool IsNextLevelUnlocked()
	{
		// Only the key's presence counts, not its value.
		return PlayerPrefs.HasKey(PLAYER_PREFS_UNLOCKED_LEVEL + (_currentLevel + 1));
	}

	public void UnlockNextLevel()
	{
		// On the last level nothing is unlocked.
		if (_currentLevel + 1 < references.Levels.Count)
		{
			NextLevel = references.Levels[_currentLevel + 1];
			PlayerPrefs.SetInt(PLAYER_PREFS_UNLOCKED_LEVEL + (_currentLevel + 1), 1);
		}
	}

	public void SelectNextLevel()
	{
		// On the last level this clamps back to the same index but passes the early check, so the
		// level regenerates and players die.
		SetCurrentLevel(_currentLevel + 1);
	}
}
