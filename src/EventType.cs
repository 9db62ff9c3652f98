/*
 * Declares a one-argument listener delegate and two enums of event ids. Each id takes its value
 * from GameLogicEventType or UILogicEventType, so casting it to int gives the id those enums use.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public delegate void onEventListener<TDelegateArgsType>(TDelegateArgsType t);

/// <summary>
/// Event ids by channel, cast to int for GameListenerManager.
/// </summary>
public class EventType
{
	public enum EventType_GAMELOGIC
	{
		EVENTTYPE_GAMELOGIC_ROLE_MOVE = GameLogicEventType.GameEventType.Type_Rotate,
		EVENTTYPE_GAMELOGIC_SOUND_PLAY = GameLogicEventType.GameEventType.EventType_PlayUIMusic,
	}

	/// <summary>
	/// These ids go on the TYPE_UILOGIC channel; the shop window uses them for gold and purchase
	/// messages.
	/// </summary>
	public enum EventType_UILOGIC
	{
		EVENTTYPE_UILOGIC_OPEN_MAINWINDOW_REQ = UILogicEventType.UIEventType.Type_GameStart,
		EVENTTYPE_UILOGIC_RESET_GOLD = UILogicEventType.UIEventType.Type_AddGold,
		EVENTTYPE_UILOGIC_SHOP_BUY_REQ = UILogicEventType.UIEventType.Type_buy,
		EVENTTYPE_UILOGIC_SHOP_BUY_RES = UILogicEventType.UIEventType.Type_BuyCallBack,
	}
}
