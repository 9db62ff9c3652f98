/// <summary>
/// Game-logic key of the joystick swipe that turns the player.
/// </summary>
public class GameBridgeEvent
{
	public const int BRIDGEEVENT_ALTER_VECTOR = (int)GameLogicEventType.GameEventType.Type_Rotate;
}
