// Jobs 12-14: the shop, settings and begin windows, opened the callers' way through UIManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;

public class WindowTests
{
	static LocalData Profile { get { return LocalDataManager.instance.LocalDataGet; } }
	static string Saved { get { string f = Path.Combine(TestWorld.DataPath, "LocalData.json"); return File.Exists(f) ? File.ReadAllText(f) : ""; } }
	static string Text(string path) { return GRoot.inst.FindShown(path).text; }
	static void Click(string path) { GRoot.inst.FindShown(path).SimulateClick(); }

	static UIWindowBase Open(WindowInfo.WindowType type)
	{
		UIManager.instance.CreateWindow(type);
		return UIManager.instance.ShowWindow(type);
	}

	// Restores the shared profile (and its file) and closes the windows a test opened.
	static void Restore(LocalData was, params WindowInfo.WindowType[] types)
	{
		foreach (WindowInfo.WindowType t in types)
			if (UIManager.instance.HadWindow(t))
				UIManager.instance.DestroyWindow(t);
		Profile.CurId = was.CurId;
		Profile.ownedList = was.ownedList;
		Profile.CurMusicSwitch = was.CurMusicSwitch;
		Profile.Suuid = was.Suuid;
		LocalDataManager.instance.FN_AgainSaveData();
		TestWorld.Reset();
	}

	static LocalData Keep()
	{
		TestWorld.InitUi();
		return new LocalData { CurId = Profile.CurId, ownedList = new List<int>(Profile.ownedList), CurMusicSwitch = Profile.CurMusicSwitch, Suuid = Profile.Suuid };
	}

	// The red and black cells of a stat bar, as the screen shows them.
	static string Bar(string list)
	{
		string prefix = "com_tooltip/" + list + "/";
		return string.Concat(GRoot.inst.Dump().Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length).StartsWith("img_red") ? "R" : "B"));
	}

	[Fact]
	public void Job12_Shop_BrowsesBuysAndReturns()
	{
		LocalData was = Keep();
		try
		{
			Profile.CurId = 1;
			Profile.ownedList = new List<int> { 1 };
			Store store = new GameObject("Store").AddComponent<Store>();
			Open(WindowInfo.WindowType.Type_GameShopWindow);
			Assert.Equal("Classic", Text("com_tooltip/tfd_name"));
			Assert.Equal("Free", Text("tfd_cost"));
			Assert.Equal("Activated", Text("btn_buy/n5"));
			Assert.Equal("RRBBB", Bar("list_speed"));
			Assert.Equal("RRBBB", Bar("list_hp"));
			Assert.Contains("img_Graph graph native=hero_1(Clone)", GRoot.inst.Dump());

			Click("btn_left");
			Assert.Equal("King", Text("com_tooltip/tfd_name"));
			Assert.Equal("Unlock :2000", Text("tfd_cost"));
			Assert.Equal("5$", Text("btn_buy/n4"));
			Assert.Equal("RRRRR", Bar("list_speed"));
			Assert.Contains("native=hero_5(Clone)", GRoot.inst.Dump());
			Click("btn_right");
			Click("btn_right");
			Assert.Equal("Rocket", Text("com_tooltip/tfd_name"));
			Assert.Equal("Unlock : Watch Ads five times", Text("tfd_cost"));
			Assert.Equal("RRRRB", Bar("list_speed"));
			Assert.Equal("RBBBB", Bar("list_hp"));

			// Unpaid: nothing changes; paid: owned, active and saved.
			Click("btn_buy");
			Assert.Equal(1, Profile.CurId);
			Assert.Equal(new[] { 1 }, Profile.ownedList);
			store.AnswerPaid = true;
			Click("btn_buy");
			Assert.Equal(2, Profile.CurId);
			Assert.Equal(new[] { 1, 2 }, Profile.ownedList);
			Assert.Equal("Activated", Text("btn_buy/n5"));
			Assert.Contains("\"CurCarId\":2", Saved);
			// The active hero does nothing; an owned one becomes active.
			Click("btn_buy");
			Assert.Equal(new[] { 1, 2 }, Profile.ownedList);
			Click("btn_left");
			Assert.Equal("Activate", Text("btn_buy/n4"));
			Click("btn_buy");
			Assert.Equal(1, Profile.CurId);
			Assert.Equal(new[] { 1, 2 }, Profile.ownedList);

			Click("btn_return");
			Engine.Step();
			Assert.True(UIManager.instance.WindowIsShow(WindowInfo.WindowType.Type_GameShopWindow));
			Engine.Run(0.4f);
			Assert.False(UIManager.instance.HadWindow(WindowInfo.WindowType.Type_GameShopWindow));
			Assert.True(UIManager.instance.WindowIsShow(WindowInfo.WindowType.Type_GameLoginWindow));
		}
		finally
		{
			Restore(was, WindowInfo.WindowType.Type_GameShopWindow, WindowInfo.WindowType.Type_GameLoginWindow);
		}
	}

	[Fact]
	public void Job13_Settings_TogglesMusicAndSavesOnClose()
	{
		LocalData was = Keep();
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		try
		{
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
			Assert.Equal(0f, music.BGM_volume);
			Assert.Equal(0f, music.UIMusic_volume);
			Assert.Equal(0f, music.EffectMusic_volume);
			Click("btn_music");
			Assert.Equal("Enable", Text("btn_music"));
			Assert.True(Profile.CurMusicSwitch);
			Assert.Equal(GameSetInfo.Instance.Music_BGM(), music.BGM_volume);
			Assert.Equal(GameSetInfo.Instance.Music_Effect(), music.EffectMusic_volume);
			Click("btn_music");

			Console.SetOut(log);
			Click("btn_removeAds");
			Console.SetOut(stdout);
			Assert.Contains("去除广告", log.ToString());

			// The save is at once, the swap to the login window after the reverse transition.
			Click("btn_cancle");
			Assert.Contains("\"CurMusicSwitch\":false", Saved);
			Assert.True(UIManager.instance.WindowIsShow(WindowInfo.WindowType.Type_GameSetWindow));
			Engine.Run(0.4f);
			Assert.False(UIManager.instance.HadWindow(WindowInfo.WindowType.Type_GameSetWindow));
			Assert.True(UIManager.instance.WindowIsShow(WindowInfo.WindowType.Type_GameLoginWindow));
		}
		finally
		{
			Console.SetOut(stdout);
			Restore(was, WindowInfo.WindowType.Type_GameSetWindow, WindowInfo.WindowType.Type_GameLoginWindow);
		}
	}

	[Fact]
	public void Job14_Begin_SavesProfileWhenDestroyed()
	{
		LocalData was = Keep();
		try
		{
			Open(WindowInfo.WindowType.Type_GameBeginWindow);
			Profile.Suuid = "begin-test";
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
