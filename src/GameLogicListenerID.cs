/// <summary>
/// Listener keys passed as plain ints. GAMELOGIC_* go on the game-logic channel, UILOGIC_* (and
/// GAMELOGIC_SHARE, sent like the login window's share) on the UI channel.
/// </summary>
public class GameLogicListenerID
{
	public const int GAMELOGIC_MUSIC_PLAY = (int)GameLogicEventType.GameEventType.EventType_PlayUIMusic;
	public const int GAMELOGIC_GAMEOVER = (int)GameLogicEventType.GameEventType.Type_GameOver;
	public const int GAMELOGIC_ADS_GAMEON = (int)GameLogicEventType.GameEventType.Type_PlayVideoAds;
	public const int GAMELOGIC_SHARE = (int)UILogicEventType.UIEventType.Type_Share;

	public const int UILOGIC_GAME_OVER = (int)UILogicEventType.UIEventType.Type_GameOver;
	public const int UILOGIC_GAMEGO_ON = (int)UILogicEventType.UIEventType.Type_GameGoOn;
	public const int UILOGIC_ADD_RANKDATA = (int)UILogicEventType.UIEventType.Type_AddRank;
	public const int UILOGIC_GAMECONTINUESELECT = (int)UILogicEventType.UIEventType.Type_VideoEnd;
	public const int UILOGIC_DAMAGE = (int)UILogicEventType.UIEventType.Type_Damage;
	public const int UILOGIC_SHARE_SUCCEED = (int)UILogicEventType.UIEventType.Type_ShareEnd;
	public const int UILOGIC_GAME_CANCLEADS_ON = (int)UILogicEventType.UIEventType.Type_CancleAds;
	public const int UILOGIC_SHOW_KILL = (int)UILogicEventType.UIEventType.Type_ShowIconNumber;
}
