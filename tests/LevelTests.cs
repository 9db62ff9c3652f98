// Levels with GameManager.EnableMaps on, in the Manager the host's scene clones.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	static LevelData Level(int order, float scale, int players)
	{
		return new LevelData { m_Order = order, m_ScaleFactor = scale, m_PlayerCount = players };
	}

	static List<Player> Rivals() { return ZoneManager.instance.Players.Where(p => p.IsIA).ToList(); }

	[Fact]
	public void Levels_KeptSortedSetAndBestPerLevel()
	{
		GameObject prefab = Arena.ManagerPrefab();
		LevelData a = Level(2, 1.5f, 2), b = Level(0, 1f, 3), c = Level(1, 0.5f, 2);
		prefab.GetComponent<GameManager>().EnableMaps = true;
		prefab.GetComponent<LevelManager>().references.Levels = new List<LevelData> { a, b, c };
		PlayerPrefs.SetInt("PLAYER_PREFS_CURRENT_LEVEL", 1);
		Random.InitState(18);
		Object.Instantiate(prefab);
		LevelManager levels = LevelManager.Instance;
		GameManager game = GameManager.instance;
		Engine.Run(0.5f);

		// Sorted by order; the saved level sizes the playground and the round's rival count.
		Assert.Equal(new[] { b, c, a }, levels.GetLevelList());
		Assert.Same(c, levels.GetCurrentLevel());
		Assert.Equal(20f, Playground.Instance.Radius);
		List<Player> before = Rivals();
		Assert.Single(before);

		// Best per level, read by the game when the level changes; unlocking names the next one.
		levels.SetBestForCurrentLevel(7.5f);
		Assert.False(levels.IsNextLevelUnlocked());
		levels.UnlockNextLevel();
		Assert.True(levels.IsNextLevelUnlocked());
		Assert.Same(a, levels.NextLevel);
		levels.SelectNextLevel();
		Assert.Same(a, levels.GetCurrentLevel());
		Assert.Equal(0f, game.BestScore);
		levels.UnlockNextLevel();
		Assert.Same(a, levels.NextLevel);
		levels.SetCurrentLevel(1);
		Assert.Equal(7.5f, game.BestScore);
		Assert.Equal(7.5f, levels.GetBestForLevel(1));

		// Out of range is clamped and saved; the playground is rebuilt and every rival restarts.
		before = Rivals();
		levels.SetCurrentLevel(99);
		Assert.Equal(2, PlayerPrefs.GetInt("PLAYER_PREFS_CURRENT_LEVEL"));
		Engine.Run(0.5f);
		Assert.Equal(60f, Playground.Instance.Radius);
		Transform t = Playground.Instance.transform;
		Assert.Equal(Mathf.CeilToInt(Mathf.PI * 60), Enumerable.Range(0, t.childCount).Count(i => t.GetChild(i).CompareTag("DeathCollider")));
		Assert.All(before, p => Assert.True(p == null));
		Assert.Single(Rivals());
		PlayerPrefs.SetInt("PLAYER_PREFS_CURRENT_LEVEL", 0);
	}
}
