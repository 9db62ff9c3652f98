/*
 * Login screen that shows the stored player name and best progress, lets the player edit the name,
 * toggle music, open the skin shop or start a game. OnInit runs FN_Init, which looks up the child
 * widgets and wires their click and focus handlers, so the widget fields stay null until OnInit
 * has run. Music and name changes are written to LocalDataManager.instance.LocalDataGet and saved
 * at once with FN_AgainSaveData. The start button only dispatches an event, and
 * SceneManager.FN_GameStart does the actual start. The skin button replaces this window with the
 * shop window.
 */
using FairyGUI;
using FairyGUI.Utils;       
using UnityEngine;

public class GameLoginWindow : UIWindowBase
{
    private GButton btn_gameStart;
    private GButton btn_Music;
    private GButton btn_noAds;
    private GTextInput tfd_showPlayName;          //大侠姓名名字
    private GTextField tfd_showMaxSource;       //显示最大评分
    private Transition transition;                //动效
    /// <summary>
    /// Records whether transition last played forward, so FN_btn_setCallBack alternates between
    /// Play and PlayReverse.
    /// </summary>
    private bool set = false;

    public GameLoginWindow() : base(WindowInfo.GameLoginWindowInfo)
    {
        
    }
    
    protected override void OnCreate()
    {
        
    }
    
    protected override void OnInit()
    {
        base.OnInit();
        FN_Init();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    
    private void FN_Init()
    {
        btn_gameStart       = GetWindowChild("btn_start").asButton;
        btn_Music           = GetWindowChild("n19").asButton;
        tfd_showPlayName       = GetWindowChild("com_name").asCom.GetChild("n11").asTextInput;
        tfd_showPlayName.textFormat.size = 33;
        tfd_showPlayName.textFormat.color = new Color(255, 255, 255);
        tfd_showMaxSource      = GetWindowChild("n17").asTextField;
        // The toggle's selected state is the inverse of CurMusicSwitch, so a selected button means
        // music is off.
        btn_Music.selected = !LocalDataManager.instance.LocalDataGet.CurMusicSwitch;
        
        btn_Music.onClick.Add(FN_MusicHandle);
        btn_gameStart.onClick.Add(FN_btn_gameStartCallBack);
        GetWindowChild("btn_skin").onClick.Add(FN_btn_skinCallBack);
        // The start button is enabled again here because FN_btn_gameStartCallBack disables it
        // after one press.
        btn_gameStart.enabled = true;
        // When Suuid still holds the literal "游客", the field shows a prompt text instead. Any
        // other value is shown as the name.
        if (LocalDataManager.instance.LocalDataGet.Suuid == "游客")
        {
            tfd_showPlayName.text = "大侠请留名";
        }
        else
        {
            tfd_showPlayName.text = LocalDataManager.instance.LocalDataGet.Suuid;
        }

        // The value is formatted with two decimals plus a percent sign. For example, a MaxMileage
        // of 12.3456 is shown as "12.35%".
        tfd_showMaxSource.text = LocalDataManager.instance.LocalDataGet.MaxMileage.ToString("0.00") + "%";//历史行驶进度

        tfd_showPlayName.onFocusIn.Add(onFocusIn);
        tfd_showPlayName.onFocusOut.Add(onFocusOut);
    }

    /// <summary>
    /// The switch is read before it is flipped. If music was on, it is closed; otherwise the volume
    /// is initialised again. Then the flag is inverted and saved.
    /// </summary>
    private void FN_MusicHandle()
    {
        if (LocalDataManager.instance.LocalDataGet.CurMusicSwitch)
        {
            GameMusicMonoSingleTon<GameMusicManager>.Instance.FN_CloseMusic();
        }
        else
        {
            GameMusicMonoSingleTon<GameMusicManager>.Instance.FN_InitSoundVolume();
        }
        LocalDataManager.instance.LocalDataGet.CurMusicSwitch = !LocalDataManager.instance.LocalDataGet.CurMusicSwitch;
        LocalDataManager.instance.FN_AgainSaveData();
    }

    private void onFocusIn()
    {
        // Clears the field on focus. onFocusOut saves the text typed; an empty field keeps the
        // stored Suuid.
        tfd_showPlayName.text = null;
    }

    private void onFocusOut()
    {
        // Null or empty text leaves Suuid unchanged. This includes a field left blank after
        // onFocusIn cleared it, which then stays blank on screen.
        if (string.IsNullOrEmpty(tfd_showPlayName.text))
        {
            return;
        }
        LocalDataManager.instance.LocalDataGet.Suuid = tfd_showPlayName.text;
        LocalDataManager.instance.FN_AgainSaveData();
    }

    private void FN_btn_gameStartCallBack()
    {
        // EVENTTYPE_UILOGIC_OPEN_MAINWINDOW_REQ starts the game. Disabling the button blocks repeated
        // starts until FN_Init re-enables it when the window is built again.
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_OPEN_MAINWINDOW_REQ, null);
        // CanResurgence is set true at each start. SceneManager.FN_GameOver sets it back to false.
        LocalDataManager.instance.LocalDataGet.CanResurgence = true;
        btn_gameStart.enabled = false;

        PlayUIClickMusic();
    }
    
    private void FN_btn_skinCallBack()
    {
        // The login window is destroyed before the shop window is created and shown, so the two
        // never coexist.
        UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameLoginWindow);
        UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameShopWindow);
        UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameShopWindow);
        PlayUIOPenMusic();
    }

    private void FN_btn_rankingCallBack()
    {
        PlayUIOPenMusic();
    }

    private void FN_btn_discussCallBack()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ELVEVIA.endlesshighway");
        PlayUIOPenMusic();
    }

    private void FN_btn_shareHandler()
    {
        GameUIShareMessage msg = new GameUIShareMessage();
        msg.ShareType = 0;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameLogicListenerID.GAMELOGIC_SHARE, msg);
        PlayUIClickMusic();
    }
    
    private void FN_btn_noAdsHandler()
    {
        FN_buy(6);
        PlayUIOPenMusic();
    }
    
    private void FN_btn_setCallBack()
    {
        if (set)
        {
            transition.PlayReverse();
        }
        else
        {
            transition.Play();
        }

        set = !set;
        PlayUIOPenMusic();
    }

    }
