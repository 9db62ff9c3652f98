/// <summary>
/// UI-channel keys of the int messages a player sends.
/// </summary>
public class GameUIIntEvent
{
	public const int UIINTEREVENT_GAMEOVER = (int)UILogicEventType.UIEventType.Type_Damage;
	public const int UINTEREVENT_ADDKILL = (int)UILogicEventType.UIEventType.Type_ShowIconNumber;
}
