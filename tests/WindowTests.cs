// The shop from the start (its paid answer in process), the settings and begin windows
// opened the callers' way through UIManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;

public class WindowTests
{
	/// <summary>
	/// The profile is one shared LocalData changed in place, so each test takes a copy with Keep
	/// and puts it back with Restore.
	/// </summary>
	static LocalData Profile { get { return LocalDataManager.instance.LocalDataGet; } }
	/// <summary>
	/// Empty until the profile is first written, which lets a test tell whether a save has happened
	/// yet.
	/// </summary>
	static string Saved { get { string f = Path.Combine(TestWorld.DataPath, "LocalData.json"); return File.Exists(f) ? File.ReadAllText(f) : ""; } }
	static string Text(string path) { return GRoot.inst.FindShown(path).text; }
	static void Click(string path) { GRoot.inst.FindShown(path).SimulateClick(); }

	/// <summary>
	/// The window must be created before ShowWindow can show and return it.
	/// </summary>
	static UIWindowBase Open(WindowInfo.WindowType type)
	{
		UIManager.instance.CreateWindow(type);
		return UIManager.instance.ShowWindow(type);
	}

	// Restores the shared profile (and its file) and closes the windows a test opened.
	static void Restore(LocalData was, params WindowInfo.WindowType[] types)
	{
		// Only windows that exist are destroyed, so naming a type that was never opened is
		// harmless.
		foreach (WindowInfo.WindowType t in types)
			if (UIManager.instance.HadWindow(t))
				UIManager.instance.DestroyWindow(t);
		Profile.CurId = was.CurId;
		Profile.ownedList = was.ownedList;
		Profile.CurMusicSwitch = was.CurMusicSwitch;
		Profile.Suuid = was.Suuid;
		// The restored values are saved again so LocalData.json matches the profile as it was
		// before the test.
		LocalDataManager.instance.FN_AgainSaveData();
		TestWorld.Reset();
	}

	static LocalData Keep()
	{
		TestWorld.InitUi();
		// The owned list is copied, not shared, since the tests replace and change the profile's
		// list.
		return new LocalData { CurId = Profile.CurId, ownedList = new List<int>(Profile.ownedList), CurMusicSwitch = Profile.CurMusicSwitch, Suuid = Profile.Suuid };
	}

	// The red and black cells of a stat bar, as the screen shows them.
	static string Bar(string screen, string list)
	{
		string prefix = "com_tooltip/" + list + "/";
		// A line "com_tooltip/list_speed/img_red…" gives R and any other child of that list gives
		// B, so "RRBBB" means two red cells and then three black.
		return string.Concat(screen.Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length).StartsWith("img_red") ? "R" : "B"));
	}

	// From the start, as a player opens it: the login window's btn_skin.
	[Fact]
	public void Shop_OpensFromLoginBrowsesAndReturns()
	{
		// Block 0 holds the opening login screen and each later block follows one script line in
		// order: skin, left, right, right, buy, return, wait, start, wait.
		string[] b = GameTests.Blocks(HostRun.Run("click btn_skin\nclick btn_left\nclick btn_right\nclick btn_right\nclick btn_buy\n" +
			"click btn_return\nwait 0.4\nclick btn_start\nwait 1"));
		Assert.Contains("btn_skin button", b[0]);
		Assert.Contains("[ui://GameShopPanel/Main]", b[1]);
		Assert.DoesNotContain("GameLoginPanel", b[1]);
		Assert.Contains("com_tooltip/tfd_name text \"Classic\"", b[1]);
		Assert.Contains("tfd_cost text \"Free\"", b[1]);
		Assert.Contains("btn_buy/n5 text \"Activated\"", b[1]);
		Assert.Equal("RRBBB", Bar(b[1], "list_speed"));
		Assert.Equal("RRBBB", Bar(b[1], "list_hp"));
		Assert.Contains("img_Graph graph native=hero_1(Clone)", b[1]);

		// Left from the first hero wraps to the fifth; two rights then pass the first hero again
		// and stop on the one after it.
		Assert.Contains("com_tooltip/tfd_name text \"King\"", b[2]);
		Assert.Contains("tfd_cost text \"Unlock :2000\"", b[2]);
		Assert.Contains("btn_buy/n4 text \"5$\"", b[2]);
		Assert.Equal("RRRRR", Bar(b[2], "list_speed"));
		Assert.Contains("native=hero_5(Clone)", b[2]);
		Assert.Contains("com_tooltip/tfd_name text \"Classic\"", b[3]);
		Assert.Contains("com_tooltip/tfd_name text \"Rocket\"", b[4]);
		Assert.Contains("tfd_cost text \"Unlock : Watch Ads five times\"", b[4]);
		Assert.Equal("RRRRB", Bar(b[4], "list_speed"));
		Assert.Equal("RBBBB", Bar(b[4], "list_hp"));

		// Unpaid: the shop stays as it was.
		Assert.Contains("Store: buy 2 answered unpaid", b[5]);
		// Everything from the screen dump on must match the block before, so the unpaid purchase
		// left the shop unchanged.
		Assert.Equal(b[4].Substring(b[4].IndexOf("== screen")), b[5].Substring(b[5].IndexOf("== screen")));

		Assert.Contains("[ui://GameShopPanel/Main]", b[6]);
		// Within 0.4 s of return, only the login window remains.
		Assert.Contains("[ui://GameLoginPanel/Main]", b[7]);
		Assert.DoesNotContain("GameShopPanel", b[7]);
		// One second after start, the main panel shows player 1.
		Assert.Contains("[ui://GameMainPanel/Main]", b[9]);
		Assert.Contains("player 1 ", b[9]);
	}

	// The paid answer, which only a test may set.
	[Fact]
	public void Shop_PaidAnswerOwnsThenOwnedHeroBecomesActive()
	{
		LocalData was = Keep();
		try
		{
			Profile.CurId = 1;
			Profile.ownedList = new List<int> { 1 };
			Store store = new GameObject("Store").AddComponent<Store>();
			// The store now answers paid, unlike in the host run above, so the purchase goes
			// through.
			store.AnswerPaid = true;
			Open(WindowInfo.WindowType.Type_GameShopWindow);
			Click("btn_right");
			Click("btn_buy");
			// Buying both adds the hero to the owned list and makes it current, and the file is
			// written at once.
			Assert.Equal(2, Profile.CurId);
			Assert.Equal(new[] { 1, 2 }, Profile.ownedList);
			Assert.Equal("Activated", Text("btn_buy/n5"));
			Assert.Contains("\"CurCarId\":2", Saved);
			// The active hero does nothing; an owned one becomes active.
			Click("btn_buy");
			Assert.Equal(new[] { 1, 2 }, Profile.ownedList);
			Click("btn_left");
			// An owned hero that is not current shows Activate on n4, where the current one shows
			// Activated on n5.
			Assert.Equal("Activate", Text("btn_buy/n4"));
			Click("btn_buy");
			Assert.Equal(1, Profile.CurId);
			Assert.Equal(new[] { 1, 2 }, Profile.ownedList);
		}
		finally
		{
			Restore(was, WindowInfo.WindowType.Type_GameShopWindow);
		}
	}

	// The share-end reply, while the game over window is open, returns it to its first page.
	[Fact]
	public void GameOver_ShareEndShowsFirstPage()
	{
		LocalData was = Keep();
		try
		{
			Controller page = Open(WindowInfo.WindowType.Type_GameOverWindow).GetMainView().GetController("Switch");
			// The page is moved off 0 first, so a return to 0 can only come from the dispatched
			// reply.
			page.selectedIndex = 1;
			GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_SHARE_SUCCEED, null);
			Assert.Equal(0, page.selectedIndex);
		}
		finally
		{
			Restore(was, WindowInfo.WindowType.Type_GameOverWindow);
		}
	}

	[Fact]
	public void Settings_TogglesMusicAndSavesOnClose()
	{
		LocalData was = Keep();
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		try
		{
			// Music starts on so the first click turns it off.
			Profile.CurMusicSwitch = true;
			Open(WindowInfo.WindowType.Type_GameSetWindow);
			Assert.Equal("Ver:" + Application.version, Text("tfd_showVersion"));
			Assert.Equal("Remove", Text("btn_removeAds"));
			Assert.Equal("Enable", Text("btn_music"));
			Assert.True(GRoot.inst.FindShown("btn_music").asButton.selected);

			GameMusicManager music = GameMusicMonoSingleTon<GameMusicManager>.Instance;
			Click("btn_music");
			Assert.Equal("Disable", Text("btn_music"));
			Assert.False(Profile.CurMusicSwitch);
			// Turning music off zeroes all three volumes, and turning it back on takes the levels
			// from GameSetInfo.
			Assert.Equal(0f, music.BGM_volume);
			Assert.Equal(0f, music.UIMusic_volume);
			Assert.Equal(0f, music.EffectMusic_volume);
			Click("btn_music");
			Assert.Equal("Enable", Text("btn_music"));
			Assert.True(Profile.CurMusicSwitch);
			Assert.Equal(GameSetInfo.Instance.Music_BGM(), music.BGM_volume);
			Assert.Equal(GameSetInfo.Instance.Music_Effect(), music.EffectMusic_volume);
			// A third click leaves music off, which the save on close checks below.
			Click("btn_music");

			// The console is captured only around the remove-ads click, so the log holds just its
			// message.
			Console.SetOut(log);
			Click("btn_removeAds");
			Console.SetOut(stdout);
			Assert.Contains("去除广告", log.ToString());

			// The save is at once, the swap to the login window after the reverse transition.
			Click("btn_cancle");
			Assert.Contains("\"CurMusicSwitch\":false", Saved);
			// Cancel keeps the settings window shown while its reverse transition runs; 0.4 s
			// later it is gone and the login window is up.
			Assert.True(UIManager.instance.WindowIsShow(WindowInfo.WindowType.Type_GameSetWindow));
			Engine.Run(0.4f);
			Assert.False(UIManager.instance.HadWindow(WindowInfo.WindowType.Type_GameSetWindow));
			Assert.True(UIManager.instance.WindowIsShow(WindowInfo.WindowType.Type_GameLoginWindow));
		}
		finally
		{
			Console.SetOut(stdout);
			// The login window that cancel opened is destroyed along with the settings window.
			Restore(was, WindowInfo.WindowType.Type_GameSetWindow, WindowInfo.WindowType.Type_GameLoginWindow);
		}
	}

	[Fact]
	public void Begin_SavesProfileWhenDestroyed()
	{
		LocalData was = Keep();
		try
		{
			Open(WindowInfo.WindowType.Type_GameBeginWindow);
			Profile.Suuid = "begin-test";
			// A change made after opening is not yet on disk; destroying the begin window is what
			// writes it.
			Assert.DoesNotContain("begin-test", Saved);
			UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameBeginWindow);
			Assert.Contains("\"Suuid\":\"begin-test\"", Saved);
		}
		finally
		{
			Restore(was);
		}
	}
}
