/// <summary>
/// Event type.
/// </summary>
public class UILogicEventType
{
    /// <summary>
    /// Event ids 0 to 18 for the UI channel; GameListenerManager casts int keys to this enum, so UI
    /// game-over is 4 while the game-logic channel uses 11 for its game-over.
    /// </summary>
    public enum UIEventType
    {
        Type_Default = 0,
        Type_ShowMileage = 1,
        Type_GameStart = 2, //游戏开始
        Type_Begin = 3  ,   //游戏的界面开始
        Type_GameOver = 4,  //游戏结束
        Type_GameRest = 5,  //游戏休息
        Type_GameGoOn = 6,  //游戏继续
        Type_Update = 7,    //游戏更新
        Type_AddRank = 8,
        Type_VideoEnd = 9, 
        Type_AddGold = 10,
        Type_buy = 11,
        Type_BuyCallBack = 12,
        Type_Share = 13,
        Type_Damage =14,
        Type_ShareEnd = 15,
        Type_CancleAds = 16,
        Type_PlayStarAnimation = 17,
        Type_ShowIconNumber = 18,
    }
}
