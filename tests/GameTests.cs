// The game from the start: the host run as a process with a command script (seeded, so
// that the computer players do the same each time), read from what it prints.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
	// Seed 313: a kill (block 6), a claim (10), a second claim (23), a U-turn onto the own trail (25),
	// restart (27) and a new start (28, 29). Block i is the screen after command i.
	const string Round = "click btn_start\nwait 1.5\ndrag n31/n1 0 -100\nwait 0.6\ndrag n31/n1 -100 0\nwait 0.8\n" +
		"drag n31/n1 0 100\nwait 0.8\ndrag n31/n1 100 0\nwait 1\ndrag n31/n1 -100 -25\nwait 1\ndrag n31/n1 -50 -90\n" +
		"wait 0.5\ndrag n31/n1 70 70\nwait 2\ndrag n31/n1 0 -100\nwait 2\ndrag n31/n1 -100 0\nwait 0.3\ndrag n31/n1 0 100\n" +
		"wait 0.5\ndrag n31/n1 100 0\nwait 3\ndrag n31/n1 -100 0\nwait 1\n";
	static readonly string RoundData = HostRun.NewDataPath(), AdsData = HostRun.NewDataPath();
	// With the config server: the ads switch is off, the first death ends the round.
	static readonly Lazy<string[]> Played = new Lazy<string[]>(() =>
		Blocks(HostRun.Run(Round + "click n5\nclick btn_start\nwait 2", RoundData, true, 313)));
	// Without it the switch stays on: the same round, whose first death only spends the extra life;
	// restart (28) declines it, and a new start (30, 31) has one player 1, whose trail a rival crosses (35).
	static readonly Lazy<string[]> AdsOn = new Lazy<string[]>(() =>
		Blocks(HostRun.Run(Round + "drag n31/n1 0 -100\nclick n5\nwait 1\nclick btn_start\nwait 2\n" +
			"drag n31/n1 0 -100\nwait 1\ndrag n31/n1 100 0\nwait 4", AdsData, seed: 313)));

	public static string[] Blocks(string output) { return output.Split("\n> "); }

	static Match P(string block, int id)
	{
		return Regex.Match(block, "player " + id + @" (\S+) ([\d.]+)% (\w+) at (\S+) (\S+)");
	}

	static float F(Match m, int group) { return float.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture); }

	static string Saved(string dataPath) { return File.ReadAllText(Path.Combine(dataPath, "LocalData.json")); }

	[Fact]
	public void StartUp_ShowsLoginPlaysMenuTrackAndFetchesAdsSwitch()
	{
		string fresh = HostRun.Run("");
		Assert.Contains("[ui://GameLoginPanel/Main]", fresh);
		Assert.Contains("com_name/n11 input \"大侠请留名\"", fresh);
		Assert.Contains("n17 text \"0.00%\"", fresh);
		Assert.Contains("Audio: play ui_bgm_new volume 0.75 loop", fresh);
		Assert.Contains("TalkingData start: app YOUR_TALKINGDATA_APP_ID, channel default", fresh);
		Assert.Contains("TalkingData account: 游客", fresh);

		string data = HostRun.NewDataPath();
		File.WriteAllText(Path.Combine(data, "LocalData.json"), "{\"Coins\":0,\"CurCarId\":1,\"MaxMileage\":42.5,\"CurOperation\":0," +
			"\"CurMusicSwitch\":false,\"Suuid\":\"Ann\",\"AdsState\":true,\"AdsTimer\":0,\"ownedCarList\":[{\"0\":1}],\"ShopCarIdList\":[]}");
		string saved = HostRun.Run("", data, true);
		Assert.Contains("com_name/n11 input \"Ann\"", saved);
		Assert.Contains("n17 text \"42.50%\"", saved);
		Assert.Contains("n19 button selected=true", saved);
		Assert.Contains("Audio: play ui_bgm_new volume 0 loop", saved);
		Assert.Contains("TalkingData account: Ann", saved);
		Assert.DoesNotContain("Exception", saved);
	}

	[Fact]
	public void MusicButton_TogglesMuteAndSavesSwitch()
	{
		string data = HostRun.NewDataPath();
		string[] b = Blocks(HostRun.Run("click n19\nclick btn_start", data));
		Assert.Contains("n19 button selected=true", b[1]);
		Assert.Matches(@"ui_click volume 0\r?\n", b[2]);
		Assert.Contains("\"CurMusicSwitch\":false", Saved(data));

		b = Blocks(HostRun.Run("click n19\nclick btn_start", data));
		Assert.Contains("Audio: play ui_bgm_new volume 0 loop", b[0]);
		Assert.Contains("n19 button selected=false", b[1]);
		Assert.Contains("Audio: play ui_click volume 0.75", b[2]);
		Assert.Contains("\"CurMusicSwitch\":true", Saved(data));
	}

	[Fact]
	public void NameField_SavesTheNameTyped()
	{
		string data = HostRun.NewDataPath();
		string[] b = Blocks(HostRun.Run("type com_name/n11 Ann", data));
		Assert.Contains("com_name/n11 input \"Ann\"", b[1]);
		Assert.Contains("\"Suuid\":\"Ann\"", Saved(data));
		b = Blocks(HostRun.Run("", data));
		Assert.Contains("com_name/n11 input \"Ann\"", b[0]);
		Assert.Contains("TalkingData account: Ann", b[0]);
	}

	[Fact]
	public void StartButton_OpensMatchAndSpawnsPlayerFollowedByCamera()
	{
		string[] b = Blocks(HostRun.Run("type com_name/n11 Ann\nclick btn_start\nwait 0.4\nwait 0.2\nwait 1.5"));
		Assert.Contains("btn_start button enabled=false", b[2]);
		Assert.Contains("Audio: play ui_click volume 0.75", b[2]);
		Assert.Contains("[ui://GameLoginPanel/Main]", b[3]);
		Assert.False(P(b[3], 1).Success);
		Assert.Contains("[ui://GameMainPanel/Main]", b[4]);
		Assert.DoesNotContain("GameLoginPanel", b[4]);
		Match me = P(b[5], 1);
		Assert.Equal("Ann", me.Groups[1].Value);
		Assert.Equal("0.56", me.Groups[2].Value);
		Assert.Contains("camera at " + me.Groups[4].Value + " " + me.Groups[5].Value, b[5]);
		// The second start reuses the Manager: its computer players and their ids go on.
		Assert.Matches(@"player [1-9]\d ", Played.Value[29]);
	}

	[Fact]
	public void ComputerPlayers_FillTheRoundRoamAndClaim()
	{
		string[] b = Blocks(HostRun.Run("click btn_start\nwait 0.2\nwait 6", seed: 2));
		int[] first = Regex.Matches(b[2], @"player (\d+) ").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		Assert.Equal(new[] { 2, 3, 4, 5, 6 }, first);
		var ia = Regex.Matches(b[3], @"player (\d+) \S+ ([\d.]+)% alive at (\S+ \S+)").Where(m => m.Groups[1].Value != "1").ToArray();
		Assert.Equal(5, ia.Length);
		Assert.Contains(ia, m => int.Parse(m.Groups[1].Value) > 6);
		Assert.Contains(ia, m => F(m, 2) > 0.6f);
		Assert.DoesNotContain(ia, m => b[2].Contains(m.Groups[3].Value));
	}

	[Fact]
	public void Steering_DragTurnsPlayerThatKeepsMovingInsidePlayground()
	{
		string[] b = Blocks(HostRun.Run("click btn_start\nwait 1.6\nwait 0.5\ndrag n31/n1 0 -15\nwait 0.5\ndrag n31/n1 0 -100\nwait 0.5\nwait 6"));
		Func<int, Vector2> at = i => new Vector2(F(P(b[i], 1), 4), F(P(b[i], 1), 5));
		Vector2 moved = at(3) - at(2), small = at(5) - at(4), turned = at(7) - at(6);
		Assert.True(moved.x > 4 && Math.Abs(moved.y) < 1, "straight on without input: " + moved);
		Assert.True(small.x > 4 && Math.Abs(small.y) < 1, "a drag of 20 units or less does not turn: " + small);
		Assert.True(turned.y > 4 && Math.Abs(turned.x) < 1.5f, "an upward drag turns up: " + turned);
		for (int i = 2; i < b.Length - 1; i++)
			Assert.True(at(i).magnitude <= 40.05f, "inside the playground: " + at(i));
	}

	[Fact]
	public void Claiming_GrowsZoneRanksBestRecordAndCutsOrEnclosesRivals()
	{
		string[] b = Played.Value;
		Assert.Equal("3.50", P(b[10], 1).Groups[2].Value);
		Assert.Contains("n18/n19 text \"1 游客 3.50%\"", b[10]);
		Assert.Matches("n20/n9 text \"2 \\S+ \\d+\\.\\d\\d%\"", b[10]);
		Assert.Contains("n26/n19 text \"   游客 3.50%\"", b[10]);
		Assert.Contains("n25 text \"最高记录5.84%\"", b[29]);

		// Seed 22: computer player 5 comes home across the zone of 4, which is cut.
		b = Blocks(HostRun.Run("click btn_start\nwait 2.8\nwait 0.2", seed: 22));
		Assert.Equal("0.56", P(b[2], 4).Groups[2].Value);
		Assert.Equal("0.47", P(b[3], 4).Groups[2].Value);
		Assert.True(F(P(b[3], 5), 2) > F(P(b[2], 5), 2));
		// Seed 117: the new zone of computer player 8 encloses the zone of 15, whose owner dies.
		b = Blocks(HostRun.Run("click btn_start\nwait 17.2\nwait 0.2", seed: 117));
		Assert.True(P(b[2], 15).Success);
		Assert.False(P(b[3], 15).Success);
		Assert.True(F(P(b[3], 8), 2) > F(P(b[2], 8), 2) + 3);
	}

	[Fact]
	public void Kills_CrossingTrailsBurnsTheirOwner()
	{
		string[] b = Played.Value;
		Assert.True(P(b[5], 6).Success);
		Assert.False(P(b[6], 6).Success);
		Assert.Contains("Audio: play kill1", b[6]);
		Assert.Contains("n24/n1 text \"×1\"", b[6]);
		// The U-turn at the border runs over the player's own trail.
		Assert.Contains("Vibrate: Strong", b[25]);
		Assert.Contains("[ui://GameOverPanel/Main]", b[25]);
	}

	[Fact]
	public void Death_EndsRoundWithGameOverWindowOrSpendsExtraLife()
	{
		string[] b = Played.Value;
		Assert.Contains("[ui://GameOverPanel/Main]", b[25]);
		Assert.DoesNotContain("GameMainPanel", b[25]);
		Assert.Contains("n8 text \"×1\"", b[25]);
		Assert.Contains("n3 text \"5.84%\"", b[25]);
		Assert.Contains("GameManager,OnGameOver,progress = 5.84%", b[25]);
		Assert.False(P(b[25], 1).Success);

		b = AdsOn.Value;
		Assert.Contains("[ui://GameOverPanel/Main]", b[25]);
		Assert.DoesNotContain("OnGameOver", string.Join("", b.Take(28)));
		Assert.Equal("dead", P(b[26], 1).Groups[3].Value);
		Assert.Contains("not on screen: n31/n1", b[27]);
		Assert.Matches("\"MaxMileage\":5\\.8[34]", Saved(AdsData));
		// Leaving by n5 declines the extra life: the waiting player 1 ends, and only the new one is left.
		Assert.Contains("GameManager,OnGameOver,progress = 5.84%", b[28]);
		Assert.False(P(b[28], 1).Success);
		Assert.Single(Regex.Matches(b[31], "player 1 "));
		Assert.Contains("[ui://GameOverPanel/Main]", b[35]);
		Assert.Equal("dead", P(b[35], 1).Groups[3].Value);
		Assert.DoesNotContain("Exception", string.Join("", b.Skip(28)));
	}

	[Fact]
	public void Restart_BackToLoginWithBestRecordAndNewPlayer()
	{
		string[] b = Played.Value;
		Assert.Contains("[ui://GameLoginPanel/Main]", b[27]);
		Assert.Contains("n17 text \"5.84%\"", b[27]);
		Assert.Matches("\"MaxMileage\":5\\.8[34]", Saved(RoundData));
		Assert.Contains("[ui://GameMainPanel/Main]", b[29]);
		Match me = P(b[29], 1);
		Assert.Equal("0.56", me.Groups[2].Value);
		Assert.Equal("alive", me.Groups[3].Value);
	}

	// Contestants are held inside the circle, so no zone reaches 100 % in play. Here the arena is
	// shrunk below one round zone before the first computer player spawns in it.
	[Fact]
	public void Victory_WholePlaygroundWinsAndStopsTwoSecondsLater()
	{
		TestWorld.InitUi();
		try
		{
			UnityEngine.Random.InitState(1);
			GameObject manager = Program.BuildManager();
			manager.GetComponent<GameManager>().IACount = 0;
			UnityEngine.Object.Instantiate(manager);
			Engine.Step();
			Playground.Instance.Radius = 2.9f;
			GameManager.instance.IACount = 1;
			Engine.Run(0.1f);
			Player p = ZoneManager.instance.Players[0];
			Assert.True(p.ZonePercent >= 100);
			Engine.Run(1.8f);
			p.transform.position = Vector3.zero;
			Engine.Step();
			Assert.NotEqual(Vector3.zero, p.transform.position);
			Engine.Run(0.4f);
			p.transform.position = Vector3.zero;
			Engine.Run(0.5f);
			Assert.Equal(Vector3.zero, p.transform.position);
			Assert.True(p != null);
		}
		finally
		{
			TestWorld.Reset();
		}
	}
}
