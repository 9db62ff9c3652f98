/*
 * Settings screen: FN_Init finds the close, remove-ads and music buttons and the version label by
 * name, hooks their clicks and syncs the music toggle with the saved switch. The music button
 * flips the saved switch and turns game audio off or back on. Closing saves the local data store
 * and, once the reverse animation finishes, swaps this window for the login window.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 游戏设置界面
/// </summary>
public class GameSetWindow : UIWindowBase
{
    private GButton btn_close;                                                                       //关闭
    private GButton btn_removeAds;                                                                   //去除广告
    private GButton btn_music;                                                                       //开关音效
    private GTextField tfd_showVersion;                                                              //显示版本号
    private Transition arise;                                                                        //出现到动画
    public GameSetWindow() : base(WindowInfo.GameSetWindowInfo) { }

    protected override void OnCreate()
    {

    }
    protected override void OnInit()
    {
        FN_Init();
    }



    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    private void FN_Init()
    {
        // Base initialization runs here rather than in OnInit.
        base.OnInit();
        btn_close = GetWindowChild("btn_cancle").asButton;
        btn_removeAds = GetWindowChild("btn_removeAds").asButton;
        btn_music = GetWindowChild("btn_music").asButton;
        arise = GetMainView().GetTransition("arise");
        tfd_showVersion = GetWindowChild("tfd_showVersion").asTextField;
        btn_close.onClick.Add(FN_btn_closeCallBack);
        btn_removeAds.onClick.Add(FN_btn_removeAdsCallBack);
        btn_music.onClick.Add(FN_btn_musicCallBack);
        // Application.version is the build version set in Unity's player settings.
        tfd_showVersion.text = "Ver:" + Application.version;
        FN_InitBtnState();
    }

    /// <summary>
    /// 初始化按钮状态
    /// </summary>
    private void FN_InitBtnState()
    {
        // Reads the saved switch so the toggle and its Enable/Disable caption match stored state
        // when the window opens.
        btn_music.selected = LocalDataManager.instance.LocalDataGet.CurMusicSwitch;
        btn_removeAds.GetChild("title").asTextField.text = "Remove";
        if (LocalDataManager.instance.LocalDataGet.CurMusicSwitch) { btn_music.GetChild("title").asTextField.text = "Enable"; }
        else { btn_music.GetChild("title").asTextField.text = "Disable"; }

    }
    /// <summary>
    /// 关闭
    /// </summary>
    private void FN_btn_closeCallBack()
    {
        // The save runs right after the reverse animation starts, not when it ends; the window
        // swap waits for FN_TransitionCallBack.
        arise.PlayReverse(FN_TransitionCallBack);
        LocalDataManager.instance.FN_AgainSaveData();
        PlayUICloseMusic();
    }
    /// <summary>
    /// 点击关闭的动画回调
    /// </summary>
    private void FN_TransitionCallBack()
    {
        // Login is created and shown before this window is destroyed.
        UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameLoginWindow);
        UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameLoginWindow);
        UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameSetWindow);
    }
    /// <summary>
    /// 去除广告
    /// </summary>
    private void FN_btn_removeAdsCallBack()
    {
        Debug.Log("去除广告 ");
        PlayUIClickMusic();
    }
    /// <summary>
    /// 重力
    /// </summary>
    private void FN_btn_spinCallBack()
    {
        // Only updates the stored mode; closing the window calls FN_AgainSaveData afterwards.
        LocalDataManager.instance.LocalDataGet.CurOperation = Operation.SpinMode;
        PlayUIClickMusic();
    }
    /// <summary>
    /// 触控
    /// </summary>
    private void FN_btn_tapCallBack()
    {
        LocalDataManager.instance.LocalDataGet.CurOperation = Operation.TapMode;
        PlayUIClickMusic();
    }
    /// <summary>
    /// 音乐开关
    /// </summary>
    private void FN_btn_musicCallBack()
    {
        // Branches on the current saved value: when on, the caption becomes Disable, audio is
        // closed and the switch set false; otherwise volume is reinitialised and the switch set
        // true.
        if (LocalDataManager.instance.LocalDataGet.CurMusicSwitch)
        {
            btn_music.GetChild("title").asTextField.text = "Disable";
            GameMusicMonoSingleTon<GameMusicManager>.Instance.FN_CloseMusic();
            LocalDataManager.instance.LocalDataGet.CurMusicSwitch = false;
        }
        else
        {
            btn_music.GetChild("title").asTextField.text = "Enable";
            GameMusicMonoSingleTon<GameMusicManager>.Instance.FN_InitSoundVolume();
            LocalDataManager.instance.LocalDataGet.CurMusicSwitch = true;
        }
        PlayUIClickMusic();
    }
}
