// 游戏逻辑事件侦听
public class GameLogicEventListener : EventListenerCenter<GameLogicEventType.GameEventType, GameEventMessage>
{

}
