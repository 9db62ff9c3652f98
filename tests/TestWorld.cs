// Shared set-up of the in-process tests: one data folder for the profile and PlayerPrefs, the engine
// reset between tests, and the game's UI initialised once (WindowInfo.Init throws on a second call).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestWorld
{
	static bool _uiReady;
	public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	static TestWorld()
	{
		Directory.CreateDirectory(DataPath);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(DataPath, true);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
	}

	// A clean engine over the shared data folder.
	public static void Reset()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		Engine.Reset();
	}

	// What GameStart does before any window opens: listeners, the saved profile, UI packages.
	public static void InitUi()
	{
		Reset();
		if (_uiReady)
			return;
		GameListenerManager.instance.Init();
		Singleton<LocalDataManager>.instance.FN_GetData();
		UIManager.instance.Init();
		_uiReady = true;
	}
}
