/*
 * Base class for game windows. It keeps its WindowInfo and builds a full-screen content pane from
 * that info's package and component name. It gives subclasses child lookups, lifecycle hooks, and
 * helpers that send sound and buy events. initMainWindow must run before any child lookup, since
 * lookups read contentPane. Dispose calls the base Dispose before OnDestroy. Show and hide skip
 * animation: showing calls OnShown directly, and hiding hides at once.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class UIWindowBase : Window
{
	public UIWindowBase(WindowInfo info)
    {
       this.WindowInfo = info;
    }
    public WindowInfo WindowInfo { get; private set; }

    public virtual void initMainWindow()
    {
        // The package is WindowInfo.Name and the component is MainComponetName, which is "Main"
        // for every descriptor in WindowInfo.
        this.contentPane = UIPackage.CreateObject(this.WindowInfo.Name, this.WindowInfo.MainComponetName).asCom;
        this.contentPane.SetSize(GRoot.inst.width, GRoot.inst.height);
        // The size relation keeps the pane matching GRoot when the stage resizes.
        this.contentPane.AddRelation(GRoot.inst, RelationType.Size);


        //初始化方法调用。
        OnCreate();
    }
    protected GObject GetWindowChild(string name)
    {
        // An empty name returns null without touching contentPane; a null name throws when Length
        // is read.
        if(name.Length < 1)
        {
            return null;
        }
        GObject child = this.contentPane.GetChild(name);
        return child;
    }

    protected Controller GetController(string name)
    {
        if (name.Length < 1)
        {
            return null;
        }
        Controller child = this.contentPane.GetController(name);
        return child;
    }
    public override void Dispose()
    {
        base.Dispose();
        OnDestroy();
    }

    //设置窗口是否可以点击透过。
    public void SetOpaque(bool opaque)
    {
        this.contentPane.opaque = opaque;
    }

    public GComponent GetMainView()
    {
        return this.contentPane;
    }

    public virtual void UpdateNet(float time)
    {

    }
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected virtual void OnCreate()
    {
        Debug.Log("UIWindowBase,OnCreate");
    }

    protected override void OnInit()
    {

    }

    protected override void OnShown()
    {

    }

    protected override void OnHide()
    {

    }

    protected override void DoShowAnimation()
    {
        OnShown();
    }

    protected override void DoHideAnimation()
    {
        this.HideImmediately();
    }

    protected virtual void OnDestroy()
    {

    }

    /// <summary>
    /// The four sound helpers differ only in the UIMusic name. Each one builds a new message with
    /// isExit false and sends it as SOUND_PLAY on the game-logic channel.
    /// </summary>
    public void PlayUIClickMusic()
    {
        GameMusicEventMessage msg = new GameMusicEventMessage();
        msg.musicType = MusicCommonDefine.MusicType.UIMusic.ToString();
        msg.musicName = MusicCommonDefine.UIMusic.ui_click.ToString();
        msg.isExit = false;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)EventType.EventType_GAMELOGIC.EVENTTYPE_GAMELOGIC_SOUND_PLAY, msg);
    }
    //Ui 打开音效。
    public void PlayUIOPenMusic()
    {
        GameMusicEventMessage msg = new GameMusicEventMessage();
        msg.musicType = MusicCommonDefine.MusicType.UIMusic.ToString();
        msg.musicName = MusicCommonDefine.UIMusic.ui_open.ToString();
        msg.isExit = false;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)EventType.EventType_GAMELOGIC.EVENTTYPE_GAMELOGIC_SOUND_PLAY, msg);
    }

    //UI关闭音效。
    public void PlayUICloseMusic()
    {
        GameMusicEventMessage msg = new GameMusicEventMessage();
        msg.musicType = MusicCommonDefine.MusicType.UIMusic.ToString();
        msg.musicName = MusicCommonDefine.UIMusic.ui_close.ToString();
        msg.isExit = false;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)EventType.EventType_GAMELOGIC.EVENTTYPE_GAMELOGIC_SOUND_PLAY, msg);
    }
    public void PlayerUIDetermine()
    {
        GameMusicEventMessage msg = new GameMusicEventMessage();
        msg.musicType = MusicCommonDefine.MusicType.UIMusic.ToString();
        msg.musicName = MusicCommonDefine.UIMusic.ui_determine.ToString();
        msg.isExit = false;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)EventType.EventType_GAMELOGIC.EVENTTYPE_GAMELOGIC_SOUND_PLAY, msg);
    }
    /// <summary>
    /// Only sends the request on the UI-logic channel. The result comes back separately as
    /// SHOP_BUY_RES, which GameShopWindow handles in FN_BuyCallBack.
    /// </summary>
    public void FN_buy(int id)
    {
        GameUIIntMessage msg = new GameUIIntMessage();
        msg.value = id;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_SHOP_BUY_REQ, msg);
    }
}
