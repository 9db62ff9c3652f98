/// <summary>
/// UI-channel key of the rank data a player sends.
/// </summary>
public class GameUIDateEvent
{
	public const int UIDATEVENT_ALTER_RANK = (int)UILogicEventType.UIEventType.Type_AddRank;
}
