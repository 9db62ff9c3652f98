/*
 * Lists event ids for the game-logic channel; GameListenerManager casts its int keys to these.
 */
using UnityEngine;

public class GameLogicEventType
{
    public enum GameEventType
    {
        Type_ERROR = -1,
        Type_Test1 = 0,
        Type_Test2 =1,
        Type_Left = 2,
        Type_Right = 3,
        Type_Rotate = 4,
        Type_CameraInit=5,
        //音乐相关
        EventType_PlayBGMusic  = 6,
        EventType_PlayBattleMusic1 = 7,
        EventType_PlayBattleMusic2 = 8,
        EventType_PlayUIMusic = 9,
        EventType_StopMusic = 10,

        Type_GameOver = 11,
        Type_PlayVideoAds = 12,

        /// <summary>
        /// Implicitly 13, one past Type_PlayVideoAds.
        /// </summary>
        Type_TOTAL //数量
    }
}
