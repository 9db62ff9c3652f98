// UI逻辑事件侦听
public class UILogicEventListener : EventListenerCenter<UILogicEventType.UIEventType, GameEventMessage>
{

}
