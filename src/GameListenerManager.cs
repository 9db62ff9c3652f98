/*
 * Routes event calls to one of two channels, game logic or UI, each an EventListenerCenter keyed
 * by its own enum. Callers pass the channel and a plain int key, which is cast to that channel's
 * enum, so the same number means different events on each channel. A lazily created single
 * instance holds both channels, and Init must run before any other method, since the channel
 * fields stay null until then and every routed call dereferences them. Unrecognised channel values
 * are ignored, return false, or for adds also log a warning.
 */
using UnityEngine;
// 事件管理类
public class GameListenerManager
{
    private static GameListenerManager _instance;
    private GameListenerManager()
    {
    }
    /// <summary>
    /// Created on the first read of this property; later reads return the same object.
    /// </summary>
    public static GameListenerManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameListenerManager();
            }

            return _instance;
        }
    }

    // 逻辑类型
    public enum ListenerType
    {
        /// <summary>
        /// TYPE_ERROR and TYPE_TOTAL are not channels; every method sends them to its default
        /// branch.
        /// </summary>
        TYPE_ERROR = 0,
        TYPE_GAMELOGIC,
        TYPE_UILOGIC,
        TYPE_TOTAL
    }
    // Music control id on the game-logic channel
    public enum EventType { EVENT_GAMELOGIC_MUSIC_CONTROL = GameLogicEventType.GameEventType.EventType_PlayBGMusic }
    private GameLogicEventListener m_pGameLogicEventListener;
    private UILogicEventListener m_pUILogicEventListener;

    /// <summary>
    /// Repeated calls keep the existing channels and their listeners.
    /// </summary>
    public void Init()
    {
        if (m_pGameLogicEventListener == null)
        {
            m_pGameLogicEventListener = new GameLogicEventListener();
        }
        if (m_pUILogicEventListener == null)
        {
            m_pUILogicEventListener = new UILogicEventListener();
        }
    }
    // 添加监听
    public bool AddEventListener(ListenerType type, int key, onEventListener<GameEventMessage> listener)
    {
        // Example: AddEventListener(TYPE_UILOGIC, 11, h) registers h for UIEventType.Type_buy,
        // while key 11 on TYPE_GAMELOGIC is GameEventType.Type_GameOver. Ints outside either enum
        // are still cast and stored as keys without a check.
        switch (type)
        {
            case ListenerType.TYPE_GAMELOGIC:
                return m_pGameLogicEventListener.AddEventListener((GameLogicEventType.GameEventType)key, listener);
            case ListenerType.TYPE_UILOGIC:
                return m_pUILogicEventListener.AddEventListener((UILogicEventType.UIEventType)key, listener);
            default:
                Debug.LogWarning("Listener type error.");
                return false;
        }
    }
    // 移除监听
    public void RemoveEventListener(ListenerType type, int key, onEventListener<GameEventMessage> listener)
    {
        switch (type)
        {
            case ListenerType.TYPE_GAMELOGIC:
                m_pGameLogicEventListener.RemoveEventListener((GameLogicEventType.GameEventType)key, listener);
                break;
            case ListenerType.TYPE_UILOGIC:
                m_pUILogicEventListener.RemoveEventListener((UILogicEventType.UIEventType)key, listener);
                break;
            default:
                break;
        }
    }
    public void RemoveEventListener(ListenerType type, int key)
    {
        // Drops the key and all its handlers on the chosen channel.
        switch (type)
        {
            case ListenerType.TYPE_GAMELOGIC:
                m_pGameLogicEventListener.RemoveEventListener((GameLogicEventType.GameEventType)key);
                break;
            case ListenerType.TYPE_UILOGIC:
                m_pUILogicEventListener.RemoveEventListener((UILogicEventType.UIEventType)key);
                break;
            default:
                break;
        }
    }
    // 分发事件
    public void DispatchEventListener(ListenerType type, int key, GameEventMessage message)
    {
        switch (type)
        {
            case ListenerType.TYPE_GAMELOGIC:
                m_pGameLogicEventListener.DispatchEventListener((GameLogicEventType.GameEventType)key, message);
                break;
            case ListenerType.TYPE_UILOGIC:
                m_pUILogicEventListener.DispatchEventListener((UILogicEventType.UIEventType)key, message);
                break;
            default:
                break;
        }
    }
    // 分发事件
    public void DispatchEventListenerOnce(ListenerType type, int key, GameEventMessage message)
    {
        // Invokes the key's handlers and then removes the key entirely, so they fire at most once.
        switch (type)
        {
            case ListenerType.TYPE_GAMELOGIC:
                m_pGameLogicEventListener.DispatchEventListenerOnce((GameLogicEventType.GameEventType)key, message);
                break;
            case ListenerType.TYPE_UILOGIC:
                m_pUILogicEventListener.DispatchEventListenerOnce((UILogicEventType.UIEventType)key, message);
                break;
            default:
                break;
        }
    }
    // 是否存在key
    public bool HasEventListener(ListenerType type, int key)
    {
        // True while the key is in the channel's dictionary, even after its handlers were all
        // removed one by one.
        switch (type)
        {
            case ListenerType.TYPE_GAMELOGIC:
                return m_pGameLogicEventListener.HasEventListener((GameLogicEventType.GameEventType)key);
            case ListenerType.TYPE_UILOGIC:
                return m_pUILogicEventListener.HasEventListener((UILogicEventType.UIEventType)key);
            default:
                return false;
        }
    }
    // 清除所有侦听类型
    public void RemoveAllEventListener(ListenerType type)
    {
        // Clears only the chosen channel; the other keeps its listeners.
        switch (type)
        {
            case ListenerType.TYPE_GAMELOGIC:
                {
                    m_pGameLogicEventListener.RemoveAllEventListener();
                }
                break;
            case ListenerType.TYPE_UILOGIC:
                {
                    m_pUILogicEventListener.RemoveAllEventListener();
                }
                break;
            default:
                break;
        }
    }
}
