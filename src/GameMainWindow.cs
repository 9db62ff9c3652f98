/*
 * Drives the in-game HUD: it subscribes to UI-logic events on init and unsubscribes on destroy,
 * and each handler updates widgets found by name in FN_Init. Rank events upsert per-id records
 * into a dictionary, copy them into a list, sort it by score descending and write the top three
 * into the leaderboard slots, while the record with id 1 also fills its own slot and updates the
 * saved current and best mileage. Kill events pick a sound and update the kill counter. Damage,
 * the countdown ending or a declined continue replace this window with the game-over window, while
 * an accepted continue re-enables the joystick.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 游戏主要界面
/// </summary>
public class GameMainWindow : UIWindowBase
{
    private GComponent JoystickCompent;    //摇杆
    private GComponent com_showKill;       //显示杀的个数
    private GComponent Rank1;              //Rank1
    private GComponent Rank2;              //Rank2
    private GComponent Rank3;              //Rank3
    private GComponent Rank4;              //Rank4
    private GTextField tfd_showMaxMileage;        //0.00%
    private GTextField tfd_showTime;              //显示复活所剩时间  
    private GButton btn_resurgence;               //复活按钮
    private JoystickModule joystick;              //摇杆
    private Controller controller;                //控制器     
    private GImage timer;                         //计时器
    private bool isPlay;
    /// <summary>
    /// Keyed by RankData.id; a later record with the same id replaces the earlier one, so each id
    /// appears once.
    /// </summary>
    private Dictionary<int, RankData> data = new Dictionary<int, RankData>();   //所有people的数据
    /// <summary>
    /// One message instance reused for every kill sound; its fields are overwritten before each
    /// dispatch.
    /// </summary>
    private GameMusicEventMessage MusicMsg = new GameMusicEventMessage();        //播放音效的消息
    /// <summary>
    /// Rebuilt from data on every rank event and sorted by source descending, so index 0 holds the
    /// highest score.
    /// </summary>
    private List<RankData> ranks = new List<RankData>();                         //里程数排序              0位第一
    public GameMainWindow() : base(WindowInfo.GameMainWindowInfo) { }
    /// <summary>
    /// Counts down from 5 toward 0 in OnUpdate; the timer fill equals _time1 / 5.
    /// </summary>
    private float _time1 = 5f;                      //玩家复活的倒计时参考
    protected override void OnCreate() { }
    protected override void OnInit()
    {
        base.OnInit();
        FN_Init();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        FN_Cancel();
    }
    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (isPlay)
        {
            // Shows the remaining time truncated to a whole number, so 4.98 displays as 4.
            tfd_showTime.text = ((int)(_time1)).ToString();
            // A fixed step per update call, not scaled by frame time, so the countdown speed
            // follows the update rate.
            _time1 -= 0.02f;
            //计时器增长
            timer.fillAmount = 1 - (5 - _time1) / 5;
            if (_time1 <= 0)
            {
                // The callback clears isPlay first, so the swap to the game-over window runs once.
                FN_btn_cancleCallBack();
            }
        }
    }

    private void FN_Init()
    {
        // Listeners are registered before the children are looked up; the child names below must
        // match the UI package.
        FN_Register();
        JoystickCompent = GetWindowChild("n31").asCom;
        joystick = new JoystickModule(JoystickCompent);
        btn_resurgence = GetWindowChild("n2").asButton;
        btn_resurgence.onClick.Add(FN_btn_resurgence);
        Rank1 = GetWindowChild("n18").asCom;
        Rank2 = GetWindowChild("n20").asCom;
        Rank3 = GetWindowChild("n21").asCom;
        Rank4 = GetWindowChild("n26").asCom;
        com_showKill = GetWindowChild("n24").asCom;
        tfd_showMaxMileage = GetWindowChild("n25").asTextField;
        timer = GetWindowChild("n4").asImage;
        tfd_showTime = GetWindowChild("n17").asTextField;
        controller = GetMainView().GetController("Switch");
        // Shows the stored best mileage with two decimals, e.g. 12.5 becomes 最高记录12.50%.
        tfd_showMaxMileage.text = "最高记录" + LocalDataManager.instance.LocalDataGet.MaxMileage.ToString("0.00") + "%";
        #region 释放物体
        // Removes a scene object named Zone 1 Copy if one exists; Find runs twice, once to test
        // and once to get the object.
        if (GameObject.Find("Zone 1 Copy") != null)
        {
            UnityEngine.Object.Destroy(GameObject.Find("Zone 1 Copy"));
        }
        #endregion
    }

    private void FN_Register()
    {
        // FN_Cancel removes these same five ID and handler pairs, so any listener added here needs
        // a matching removal there.
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_SHOW_KILL, FN_ShowKill);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAME_OVER, FN_GameOver);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_DAMAGE, FN_Damage);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_ADD_RANKDATA, FN_AddRankData);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAMECONTINUESELECT, FN_GameGoOnHandle);
    }

    private void FN_Cancel()
    {
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_SHOW_KILL, FN_ShowKill);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAME_OVER, FN_GameOver);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_DAMAGE, FN_Damage);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_ADD_RANKDATA, FN_AddRankData);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAMECONTINUESELECT, FN_GameGoOnHandle);
    }
    /// <summary>
    /// 计时器倒计时回调
    /// </summary>
    private void FN_btn_cancleCallBack()
    {
        isPlay = false;
        UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameMainWindow);
        UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameOverWindow);
        UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameOverWindow);
    }
    /// <summary>
    /// 显示杀的数量
    /// </summary>
    /// <param name="msg"></param>
    private void FN_ShowKill(GameEventMessage msg)
    {
        // Expects a GameLogicIntEventMessage carrying the kill count; a count of 0 returns early,
        // leaving the sound and counter text untouched.
        GameLogicIntEventMessage msgRight = msg as GameLogicIntEventMessage;
        switch (msgRight.value)
        {
            case 0: return;
            case 1:
                MusicMsg.musicName = "kill1";
                break;
            case 2:
                MusicMsg.musicName = "kill2";
                break;
            case 3:
                MusicMsg.musicName = "kill3";
                break;
            case 4:
                MusicMsg.musicName = "kill4";
                break;
            case 5:
                MusicMsg.musicName = "kill5";
                break;
            // Every count above 5 uses the same god sound.
            default:
                MusicMsg.musicName = "god";
                break;
        }
        MusicMsg.musicType = MusicCommonDefine.MusicType.UIMusic.ToString();
        MusicMsg.isExit = false;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, GameLogicListenerID.GAMELOGIC_MUSIC_PLAY, MusicMsg);
        // Shows the count after a multiplication sign, e.g. 3 becomes ×3.
        com_showKill.GetChild("n1").asTextField.text = "×" + msgRight.value;
    }

    private void FN_ChangeControlState(int state)
    {
        controller.selectedIndex = state;
    }


    /// <summary>
    /// 显示里程数
    /// </summary>
    private void FN_ShowMileage()
    {
        // Called only for id 1, so data[1] is present; the player's slot shows three spaces
        // instead of a rank number, e.g. source 42.5 shows as 42.50%.
        Rank4.GetChild("n19").asTextField.text = "   " + data[1].name + " " + data[1].source.ToString("0.00") + "%";          //第一位
        Rank4.GetChild("n18").asImage.color = data[1].curColor;
        LocalDataManager.instance.LocalDataGet.CurMileage = data[1].source;                 //记录玩家死亡的里程数
        // CurMileage always takes the latest reported score, while MaxMileage only rises; an equal
        // score rewrites the same value.
        if (LocalDataManager.instance.LocalDataGet.MaxMileage <= data[1].source)        //到达了最高的里程数 记录最高的里程数
        {
            LocalDataManager.instance.LocalDataGet.MaxMileage = data[1].source;
        }
    }
    /// <summary>
    /// 游戏失败 切换控制器
    /// </summary>
    /// <param name="msg"></param>
    private void FN_GameOver(GameEventMessage msg)
    {
        // true here pairs with false in FN_GameGoOnHandle when play resumes.
        joystick.FN_GameOver(true);
    }
    /// <summary>
    /// 玩家死了 打开死亡界面
    /// </summary>
    /// <param name="msg"></param>
    private void FN_Damage(GameEventMessage msg)
    {
        UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameMainWindow);
        UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameOverWindow);
        UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameOverWindow);
    }
    /// <summary>
    /// 添加Rank数据
    /// </summary>
    /// <param name="msg"></param>
    private void FN_AddRankData(GameEventMessage msg)
    {
        RankData msgRight = msg as RankData;
        // Upserts by id, so repeated events for one id replace rather than duplicate it.
        if (data.ContainsKey(msgRight.id)) { data[msgRight.id] = msgRight; }
        else { data.Add(msgRight.id, msgRight); }
        if (msgRight.id == 1) { FN_ShowMileage(); }
        // Rebuilds the list from every stored record, so the order reflects the latest scores.
        ranks.Clear();
        ranks.AddRange(data.Values);
        FN_SortRankData();
    }
    /// <summary>
    /// 排序排名
    /// </summary>
    private void FN_SortRankData()
    {
        // Exchange sort, descending: each later element with source >= ranks[i] swaps into i, so i
        // ends with the largest remaining. Example [10, 30, 20]: i=0 gives [30,10,20], i=1 gives
        // [30,20,10]. Equal scores also swap, so ties can reorder between calls.
        for (int i = 0; i < ranks.Count; i++)
        {
            for (int j = i; j < ranks.Count - 1; j++)
            {
                if (ranks[i].source <= ranks[j + 1].source)
                {
                    RankData rank = ranks[i];
                    ranks[i] = ranks[j + 1];
                    ranks[j + 1] = rank;
                }
            }
        }
        FN_UpdateRank();
    }
    /// <summary>
    /// 删除Rank数据
    /// </summary>
    /// <param name="msg"></param>
    private void FN_RemoveRankData(GameEventMessage msg)
    {
        RankData msgRight = msg as RankData;
        if (data.ContainsKey(msgRight.id))
        {
            // Only data changes; ranks and the labels keep the entry until the next FN_AddRankData
            // rebuilds them.
            data.Remove(msgRight.id);
        }
    }

    /// <summary>
    /// 更新显示排名
    /// </summary>
    private void FN_UpdateRank()
    {
        // Only positions 0 to 2 have a slot, so extra entries are skipped, and with fewer than
        // three records the unused slots keep their old text. Child names differ per slot
        // (n19/n18, n9/n10, n10/n11).
        for (int i = 0; i < ranks.Count; i++)
        {
            switch (i)
            {
                case 0:
                    Rank1.GetChild("n19").asTextField.text = "1 " + ranks[0].name + " " + ranks[0].source.ToString("0.00") + "%";
                    Rank1.GetChild("n18").asImage.color = ranks[0].curColor;
                    break;
                case 1:
                    Rank2.GetChild("n9").asTextField.text = "2 " + ranks[1].name + " " + ranks[1].source.ToString("0.00") + "%";
                    Rank2.GetChild("n10").asImage.color = ranks[1].curColor;
                    break;
                case 2:
                    Rank3.GetChild("n10").asTextField.text = "3 " + ranks[2].name + " " + ranks[2].source.ToString("0.00") + "%";
                    Rank3.GetChild("n11").asImage.color = ranks[2].curColor;
                    break;
            }
        }
    }

    #region 复活功能

    private void FN_btn_resurgence()
    {
        
    }
    private void FN_GameGoOnHandle(GameEventMessage msg)
    {
        // Expects a GameUIBoolMessage: true resumes play in this window, false leaves for the
        // game-over window.
        GameUIBoolMessage msgRight = msg as GameUIBoolMessage;
        if (msgRight.value)//继续游戏
        {
            // Announces the continue, returns the controller to page 0 and re-enables the
            // joystick.
            GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.UILOGIC_GAMEGO_ON, null);
            controller.selectedIndex = 0;
            joystick.FN_GameOver(false);
        }
        else//结束游戏
        {
            UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameMainWindow);
            UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameOverWindow);
            UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameOverWindow);
        }
    }

    #endregion
}
