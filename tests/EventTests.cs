// Listeners and the event joins: a private GameListenerManager (the game's own code, the shared one left alone);
// each sender's id reaches the receiver's key on its channel.
using System;
using Xunit;
using L = GameListenerManager.ListenerType;

public class EventTests
{
	static GameListenerManager Fresh()
	{
		GameListenerManager m = (GameListenerManager)Activator.CreateInstance(typeof(GameListenerManager), true);
		m.Init();
		return m;
	}

	[Fact]
	public void Events_EachSenderReachesItsReceiver()
	{
		// Channel, the id the sender dispatches, the id the receiver listens under.
		var joins = new (string, L, int, int)[]
		{
			("kill count", L.TYPE_UILOGIC, GameUIIntEvent.UINTEREVENT_ADDKILL, GameLogicListenerID.UILOGIC_SHOW_KILL),
			("player dies", L.TYPE_UILOGIC, GameUIIntEvent.UIINTEREVENT_GAMEOVER, GameLogicListenerID.UILOGIC_DAMAGE),
			("rank", L.TYPE_UILOGIC, GameUIDateEvent.UIDATEVENT_ALTER_RANK, GameLogicListenerID.UILOGIC_ADD_RANKDATA),
			("shop return", L.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_OPEN_MAINWINDOW_REQ, 2),
			("click sound", L.TYPE_GAMELOGIC, (int)EventType.EventType_GAMELOGIC.EVENTTYPE_GAMELOGIC_SOUND_PLAY, (int)GameEventID.PlayUIMusic),
			("kill sound", L.TYPE_GAMELOGIC, GameLogicListenerID.GAMELOGIC_MUSIC_PLAY, (int)GameEventID.PlayUIMusic),
			("menu track", L.TYPE_GAMELOGIC, (int)GameListenerManager.EventType.EVENT_GAMELOGIC_MUSIC_CONTROL, (int)GameEventID.PlayBGMusic),
			("joystick", L.TYPE_GAMELOGIC, (int)EventType.EventType_GAMELOGIC.EVENTTYPE_GAMELOGIC_ROLE_MOVE, GameBridgeEvent.BRIDGEEVENT_ALTER_VECTOR),
			("game over", L.TYPE_GAMELOGIC, GameLogicListenerID.GAMELOGIC_GAMEOVER, 11),
		};
		foreach (var (name, channel, sent, heard) in joins)
		{
			GameListenerManager m = Fresh();
			GameEventMessage got = null, msg0 = new GameEventMessage();
			m.AddEventListener(channel, heard, msg => got = msg);
			m.DispatchEventListener(channel, sent, msg0);
			Assert.True(got == msg0, name);
		}
	}

	[Fact]
	public void Listeners_AddRemoveDispatchOncePerChannel()
	{
		GameListenerManager m = Fresh();
		int game = 0, ui = 0;
		onEventListener<GameEventMessage> g = msg => game++, u = msg => ui++;

		// The same int is another event on each channel; a wrong channel is refused.
		Assert.True(m.AddEventListener(L.TYPE_GAMELOGIC, 4, g));
		Assert.True(m.AddEventListener(L.TYPE_UILOGIC, 4, u));
		Assert.False(m.AddEventListener(L.TYPE_ERROR, 4, g));
		Assert.False(m.AddEventListener(L.TYPE_GAMELOGIC, 5, null));
		Assert.False(m.HasEventListener(L.TYPE_GAMELOGIC, 5));
		m.DispatchEventListener(L.TYPE_GAMELOGIC, 4, null);
		Assert.Equal((1, 0), (game, ui));

		// Added twice runs twice; removing one leaves one; removing the last keeps the key.
		m.AddEventListener(L.TYPE_GAMELOGIC, 4, g);
		m.DispatchEventListener(L.TYPE_GAMELOGIC, 4, null);
		Assert.Equal(3, game);
		m.RemoveEventListener(L.TYPE_GAMELOGIC, 4, g);
		m.DispatchEventListener(L.TYPE_GAMELOGIC, 4, null);
		Assert.Equal(4, game);
		m.RemoveEventListener(L.TYPE_GAMELOGIC, 4, g);
		m.DispatchEventListener(L.TYPE_GAMELOGIC, 4, null);
		Assert.Equal(4, game);
		Assert.True(m.HasEventListener(L.TYPE_GAMELOGIC, 4));
		m.RemoveEventListener(L.TYPE_GAMELOGIC, 4);
		Assert.False(m.HasEventListener(L.TYPE_GAMELOGIC, 4));

		// Dispatch once runs the listeners and drops the key; Init again keeps what is registered.
		m.AddEventListener(L.TYPE_GAMELOGIC, 6, g);
		m.Init();
		m.DispatchEventListenerOnce(L.TYPE_GAMELOGIC, 6, null);
		m.DispatchEventListener(L.TYPE_GAMELOGIC, 6, null);
		Assert.Equal(5, game);
		Assert.False(m.HasEventListener(L.TYPE_GAMELOGIC, 6));

		// Clearing one channel leaves the other.
		m.AddEventListener(L.TYPE_GAMELOGIC, 6, g);
		m.RemoveAllEventListener(L.TYPE_GAMELOGIC);
		Assert.False(m.HasEventListener(L.TYPE_GAMELOGIC, 6));
		m.DispatchEventListener(L.TYPE_UILOGIC, 4, null);
		Assert.Equal((5, 1), (game, ui));
	}
}
