// The music manager, driven by the game-logic music events its callers send.
using System;
using UnityEngine;
using Xunit;

public class MusicTests : IDisposable
{
	readonly GameMusicManager music;
	readonly AudioSource bgm, ui, effect;

	public MusicTests()
	{
		TestWorld.InitUi();
		music = GameMusicManager.Instance;
		music._registerEvent();
		AudioSource[] sources = music.GetComponents<AudioSource>();
		bgm = sources[0];
		ui = sources[1];
		effect = sources[2];
	}

	public void Dispose()
	{
		music._removeEvent();
		TestWorld.Reset();
	}

	static void Send(GameEventID id, string type, string name, bool isExit = false, bool isLoop = false)
	{
		GameMusicEventMessage msg = new GameMusicEventMessage { musicType = type, musicName = name, isExit = isExit, isLoop = isLoop, musicPos = new Vector3(1, 2, 3), value = 0.5f };
		GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)id, msg);
	}

	[Fact]
	public void Music_PlaysTrackEffectsAndUiSoundsAtVolumes()
	{
		Send(GameEventID.PlayBGMusic, "Bgm", "ui_bgm_new", isLoop: true);
		Assert.Equal("ui_bgm_new", bgm.clip.name);
		Assert.True(bgm.isPlaying && bgm.loop);

		Send(GameEventID.PlayUIMusic, "UIMusic", "ui_click");
		Assert.Equal("ui_click", ui.clip.name);
		Assert.True(ui.isPlaying);
		Assert.Equal(0f, ui.spatialBlend);

		// A one-shot 3D source at the asked point, gone after the clip's length (0.2 s).
		Send(GameEventID.PlayBattleMusic1, "BattleMusic1", "kill1");
		AudioSource shot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
		Assert.Equal(new Vector3(1, 2, 3), shot.transform.position);
		Assert.Equal("kill1", shot.clip.name);
		Assert.Equal(0.5f, shot.volume);
		Assert.Equal(1f, shot.spatialBlend);
		Assert.Equal(AudioRolloffMode.Linear, shot.rolloffMode);
		Engine.Run(0.1f);
		Assert.NotNull(GameObject.Find("One shot audio"));
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("One shot audio"));

		Send(GameEventID.PlayBattleMusic2, "BattleMusic2", "kill2");
		Assert.Equal("kill2", effect.clip.name);
		Assert.True(effect.isPlaying);
		Assert.Equal(1000f, effect.maxDistance);

		music.FN_CloseMusic();
		Assert.Equal(0f, bgm.volume + ui.volume + effect.volume);
		music.FN_InitSoundVolume();
		Assert.Equal(0.75f, bgm.volume);
		Assert.Equal(0.75f, ui.volume);
		Assert.Equal(0.5625f, effect.volume);
	}

	[Fact]
	public void Music_SameTrackKeptWithIsExitAndStoppedByType()
	{
		Send(GameEventID.PlayBGMusic, "Bgm", "ui_bgm_new", isLoop: true);
		Send(GameEventID.PlayBattleMusic2, "BattleMusic2", "kill2", isLoop: true);
		// Types other than Bgm and BattleMusic2 stop nothing.
		Send(GameEventID.StopMusic, "UIMusic", null);
		Assert.True(bgm.isPlaying && effect.isPlaying);
		Send(GameEventID.StopMusic, "BattleMusic2", null);
		Assert.False(effect.isPlaying);
		Assert.True(bgm.isPlaying);
		Send(GameEventID.StopMusic, "Bgm", null);
		Assert.False(bgm.isPlaying);

		// isExit keeps the same track as it is (here stopped); without it the track restarts.
		Send(GameEventID.PlayBGMusic, "Bgm", "ui_bgm_new", isExit: true, isLoop: true);
		Assert.False(bgm.isPlaying);
		Send(GameEventID.PlayBGMusic, "Bgm", "ui_bgm_new", isLoop: true);
		Assert.True(bgm.isPlaying);
		// isExit on one-shots and UI sounds plays nothing.
		Send(GameEventID.PlayBattleMusic1, "BattleMusic1", "kill1", isExit: true);
		Send(GameEventID.PlayUIMusic, "UIMusic", "ui_click", isExit: true);
		Assert.Null(GameObject.Find("One shot audio"));
		Assert.Null(ui.clip);
	}

	[Fact]
	public void Music_PersistentEffectRestartsSameClipOnlyOnceFinished()
	{
		Send(GameEventID.PlayBattleMusic2, "BattleMusic2", "kill2");
		Engine.Run(0.1f);
		// Asked again mid-clip: not restarted, so it still ends 0.2 s after the first start.
		Send(GameEventID.PlayBattleMusic2, "BattleMusic2", "kill2");
		Engine.Run(0.12f);
		Assert.False(effect.isPlaying);
		Send(GameEventID.PlayBattleMusic2, "BattleMusic2", "kill2");
		Assert.True(effect.isPlaying);
		// Another clip replaces it at once.
		Send(GameEventID.PlayBattleMusic2, "BattleMusic2", "kill3");
		Assert.Equal("kill3", effect.clip.name);
		Assert.True(effect.isPlaying);
	}
}
