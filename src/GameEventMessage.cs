/*
 * Defines the payloads passed to event handlers. Every class derives from GameEventMessage, so any
 * of them fits the single argument type used by both event channels; a handler receives the base
 * type and must cast to the subclass the sender created. UI payloads derive from
 * GameUIEventMessage and game-logic payloads from GameLogicEventMessage, each wrapping one or two
 * values.
 */
using UnityEngine;

// 消息基类
public class GameEventMessage { }
/// <summary>
/// Base for UI-channel payloads; carries no data itself.
/// </summary>
public class GameUIEventMessage : GameEventMessage
{
    
}

public class GameEventOverMessage : GameEventMessage
{
     public int  PlayerID_Win { get; set; }//相对于1   0为机器人赢 ,1为玩家 赢  
}
public class GameHitMusicEventMessage : GameEventMessage
{
    public int  playerID { get; set; }

}
public class GameMusicEventMessage : GameEventMessage
{
    public GameObject go_music { get; set; }
    public string musicType { get; set; } //UI 、Effect
    public string musicName { get; set; }
    public bool isLoop { get; set; }
    public bool isExit { get; set; } //全局不移除 保持播放状态
    public Vector3 musicPos { get; set; }
    public float value { get; set; }
}
public class GameUIStringMessage : GameUIEventMessage
{
    public string value { get; set; }
}


public class GameUIFloatMessage : GameUIEventMessage
{
    public float value { get; set; }
}


public class GameUIBoolMessage : GameUIEventMessage
{
    public bool value { get; set; }
}

public class GameUIShareMessage : GameUIEventMessage
{
    /// <summary>
    /// A public field rather than a property, as is value in GameUIVector2Message; object
    /// initialisers set both kinds the same way.
    /// </summary>
    public int ShareType;
}

public class GameUIVector2Message : GameUIEventMessage
{
    public Vector2 value;
}
// GameLogic
public class GameLogicEventMessage : GameEventMessage
{

}

/// <summary>
/// Generic int payload; the event key it is sent with decides what the number means.
/// </summary>
public class GameLogicIntEventMessage : GameLogicEventMessage
{
    public int value { get; set; }
}

public class GameLogicFloatEventMessage :GameLogicEventMessage
{
    public float value { get; set; }
}
public class GameLogicFloatAndIntEventMessage : GameLogicEventMessage
{
    public float floatvalue { get; set; }
    public int inttvalue { get; set; }
}
public class GameLogicVector2EventMessage : GameLogicEventMessage
{
    public Vector2 value { get; set; }

}
public class GameLogicStringEventMessage : GameLogicEventMessage
{
    public string value { get; set; }
}

public class GameLogicObjectEventMessage : GameLogicEventMessage
{
    public GameObject value { get; set; }
}


public class GameLogicBoolEventMessage : GameLogicEventMessage
{
    public bool value { get; set; }
}


/// <summary>
/// Carries two independent flags in a single dispatch.
/// </summary>
public class GameLogicTwoBoolEventMessage : GameLogicEventMessage
{
    public bool value1 { get; set; }
    public bool value2 { get; set; }
}
