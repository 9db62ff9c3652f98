/*
 * Shows the end-of-run results and routes the player out of the run. FN_Init fills labels with the
 * kill count and current mileage from the local data store, and OnShown saves that store. The
 * restart button, the only button handler wired in FN_Init, swaps this window for the login window
 * and then clears the run data. The other callbacks dispatch game-logic, share or ad events, or
 * swap to the login, shop or main window, clearing the run data first where they leave the run.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏结束界面
/// </summary>
public class GameOverWindow : UIWindowBase
{
    private GButton btn_rest;
    private Controller controller;
    private Transition arise;                                                     //渐出动画
    private Transition arise2;                                                    //渐入动画
    private GGraph loader;                                                        //奖励显示
    private GameLogicIntEventMessage msg = new GameLogicIntEventMessage();

    public GameOverWindow() : base(WindowInfo.GameOverWindowInfo) { }

    protected override void OnCreate()
    {

    }
    protected override void OnInit()
    {
        // FN_Init runs the base initialization itself, so children are looked up and labels filled
        // before the share listener is registered.
        FN_Init();
        FN_Register();
    }

    protected override void OnShown()
    {
        FN_ShowSettlementReward();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        FN_Cancel();
    }
    private void FN_Init()
    {
        base.OnInit();
        btn_rest = GetWindowChild("n5").asButton;
        loader = GetWindowChild("n6").asGraph;
        controller = GetMainView().GetController("Switch");
        btn_rest.onClick.Add(FN_btn_reopenCallBack);
        // CurKill is shown as ×N and CurMileage with two decimals, e.g. 37.5 as 37.50%.
        GetWindowChild("n8").asTextField.text = "×" + LocalDataManager.instance.LocalDataGet.CurKill;
        GetWindowChild("n3").asTextField.text = LocalDataManager.instance.LocalDataGet.CurMileage.ToString("0.00") + "%";

    }
    private void FN_Register()
    {
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_SHARE_SUCCEED, FN_ShareEnd);
    }
    private void FN_Cancel()
    {
        // Removes the single listener FN_Register adds; OnDestroy calls it after the base
        // teardown.
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_SHARE_SUCCEED, FN_ShareEnd);
    }
    /// <summary>
    /// 分享结束 回调
    /// </summary>
    /// <param name="msg"></param>
    private void FN_ShareEnd(GameEventMessage msg)
    {
        FN_ChangeControlState(0);
    }
    /// <summary>
    /// 返回主界面
    /// </summary>
    private void FN_btn_returnCallBack()
    {
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, GameLogicListenerID.GAMELOGIC_GAMEOVER, null);
        FN_ClearCurData();
        // The login window opens only from the reverse animation's completion callback, after the
        // run data has been cleared.
        arise2.PlayReverse(FN_TransitionCallBack);
        PlayUICloseMusic();
    }
    /// <summary>
    /// 打开主界面过渡动画
    /// </summary>
    private void FN_TransitionCallBack()
    {
        // The login window is created and shown before this window is destroyed.
        UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameLoginWindow);
        UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameLoginWindow);
        UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameOverWindow);
    }
    /// <summary>
    /// 清除这一局数据
    /// </summary>
    private void FN_ClearCurData()
    {
        // Promotes the run to the best mileage if it beat it and saves, and only then resets
        // CurMileage to 0 and eventindex to 1, so the save runs with the finished run's values.
        if (LocalDataManager.instance.LocalDataGet.CurMileage > LocalDataManager.instance.LocalDataGet.MaxMileage)
        {
            LocalDataManager.instance.LocalDataGet.MaxMileage = LocalDataManager.instance.LocalDataGet.CurMileage;
        }
        LocalDataManager.instance.FN_AgainSaveData();
        LocalDataManager.instance.LocalDataGet.CurMileage = 0;
        LocalDataManager.instance.LocalDataGet.eventindex = 1;
    }
    /// <summary>
    /// 结束并且重开游戏
    /// </summary>
    private void FN_btn_reopenCallBack()
    {
        // This window is destroyed before the data is cleared; the clear step touches only the
        // local data store, not this window's widgets.
        UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameOverWindow);
        UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameLoginWindow);
        UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameLoginWindow);
        FN_ClearCurData();
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAME_CANCLEADS_ON, null);
        PlayUIClickMusic();
    }
    /// <summary>
    /// 看视频后继续游戏
    /// </summary>
    private void FN_btn_videoCallBack()
    {
        FN_GameGoOn();
    }
    /// <summary>
    /// 分享游戏后继续游戏        //暂时没有用
    /// </summary>
    private void FN_btn_shareCallBack()
    {
        // A new share message with ShareType 1 is built on each call.
        GameUIShareMessage msg = new GameUIShareMessage();
        msg.ShareType = 1;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.GAMELOGIC_SHARE, msg);
        PlayUIClickMusic();
    }
    /// <summary>
    /// 切换小蛇
    /// </summary>
    private void FN_btn_playerCallBack()
    {
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, GameLogicListenerID.GAMELOGIC_GAMEOVER, null);
        FN_ClearCurData();
        UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameShopWindow);
        UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameShopWindow);
        UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameOverWindow);
        PlayUIClickMusic();
    }
    /// <summary>
    /// 继续游戏
    /// </summary>
    private void FN_GameGoOn()
    {
        // Marks a continue as allowed before announcing it, then recreates the main window, whose
        // init registers its listeners again.
        LocalDataManager.instance.LocalDataGet.CanResurgence = true;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAMEGO_ON, null);
        UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameMainWindow);
        UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameMainWindow);
        UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameOverWindow);
    }
    /// <summary>
    /// 切换页面动画与控制器
    /// </summary>
    /// <param name="state"></param>
    private void FN_ChangeControlState(int state)
    {
        controller.selectedIndex = state;
    }
    /// <summary>
    /// 取消视频或分享后的下一步
    /// </summary>
    private void FN_btn_cancleCallBack()
    {
        // Plays arise2 forward, dispatches UILOGIC_GAME_CANCLEADS_ON and returns the controller to
        // page 0.
        arise2.Play();
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAME_CANCLEADS_ON, null);
        FN_ChangeControlState(0);
    }
    /// <summary>
    /// 调用广告
    /// </summary>
    private void FN_btn_ADSCallBack(int type)
    {
        // Reuses the msg field, overwriting its value with the requested type before each
        // dispatch.
        msg.value = type;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, GameLogicListenerID.GAMELOGIC_ADS_GAMEON, msg);

    }
    /// <summary>
    /// 显示结算的奖励
    /// </summary>
    private void FN_ShowSettlementReward()
    {
        // Saves the local data store as soon as the window is shown, before any button handler
        // runs.
        LocalDataManager.instance.FN_AgainSaveData();
    }
}
