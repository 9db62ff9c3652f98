/// <summary>
/// Music event ids of GameMusicManager, on the game-logic channel.
/// </summary>
public enum GameEventID
{
	PlayBGMusic = GameLogicEventType.GameEventType.EventType_PlayBGMusic,
	PlayBattleMusic1 = GameLogicEventType.GameEventType.EventType_PlayBattleMusic1,
	PlayBattleMusic2 = GameLogicEventType.GameEventType.EventType_PlayBattleMusic2,
	PlayUIMusic = GameLogicEventType.GameEventType.EventType_PlayUIMusic,
	StopMusic = GameLogicEventType.GameEventType.EventType_StopMusic,
}
