/*
 * Runs the hero shop screen. On init it registers for gold and purchase-result events, binds
 * controls, then shows the hero whose id is CurId. The arrow buttons step CurId through 1 to 5 and
 * redraw the name, cost, stat bars, buy button and model preview. Buy either activates an owned
 * hero locally or sends a purchase request, and the reply decides ownership. Close plays the
 * reverse transition, then swaps to the login window. That swap destroys this window, which
 * unregisters the listeners.
 */
using UnityEngine;
using FairyGUI;
using System;
using System.Collections.Generic;
using Pathfinding;
using LitJson;
using DG.Tweening;
public class GameShopWindow : UIWindowBase
{
    private GButton btn_return;
    private GButton btn_buy;
    private GButton btn_left;
    private GButton btn_right;

    private GComponent com_tooltip;
    private GGraph img_Graph;

    private GList list_speed;
    private GList list_hp;

    private GTextField tfd_cost;
    private GTextField tfd_name;


    /// <summary>
    /// Id of the hero being previewed. It starts from the saved selection, and arrow clicks keep it
    /// within 1 to 5. It must be a key of Hover_hero.configs, because every display method indexes
    /// that dictionary with it.
    /// </summary>
    private int CurId;

    /// <summary>
    /// Cached from ConfigMgr in FN_InitData and read by FN_ShowBuyBtnData for the model name.
    /// </summary>
    Dictionary<int, Hover_heroConfig> m_configs;
    Transition arise;
    public GameShopWindow() : base(WindowInfo.GameShopWindowInfo)
    {
       
    }
    protected override void OnCreate()
    {
       
    }
    /// <summary>
    /// FN_Init must bind the controls before FN_InitData sets numItems and writes text into them.
    /// </summary>
    protected override void OnInit()
    {
        FN_Register();
        FN_Init();
        FN_InitData();
    }
    /// <summary>
    /// Reached from Dispose through UIWindowBase. It removes the two listeners with the same
    /// channel, id and method used in FN_Register.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        FN_Cancel();
    }
    void FN_ShowGold()
    {
        tfd_cost.text = LocalDataManager.instance.LocalDataGet.Coins.ToString();
    }
    private void FN_Init()
    {
        btn_return = GetWindowChild("btn_return").asButton;
        btn_buy = GetWindowChild("btn_buy").asButton;
        
        com_tooltip = GetWindowChild("com_tooltip").asCom;

        list_speed = com_tooltip.GetChild("list_speed").asList;
        list_hp = com_tooltip.GetChild("list_hp").asList;

        tfd_cost = GetWindowChild("tfd_cost").asTextField;

        tfd_name = com_tooltip.GetChild("tfd_name").asTextField;

        btn_left = GetWindowChild("btn_left").asButton;

        btn_right = GetWindowChild("btn_right").asButton;

        img_Graph = GetWindowChild("img_Graph").asGraph;
        
        arise = GetMainView().GetTransition("arise");
        btn_return.onClick.Add(FN_btn_closeCallBack);
        btn_buy.onClick.Add(FN_btn_buyCallBack);
        btn_left.onClick.Add(() => { FN_btn_directionCallBack(-1); });
        btn_right.onClick.Add(() => { FN_btn_directionCallBack(1); });

        // In virtual lists the itemProvider picks each cell's resource by index. Reassigning
        // numItems makes the lists call the providers again.
        list_hp.SetVirtual();
        list_speed.SetVirtual();

        list_speed.itemProvider = GetList_SpeedItemResource;
        list_hp.itemProvider = GetList_HpItemResource;

        list_hp.itemRenderer = RenderListItem;
        list_speed.itemRenderer = RenderListItem;

    }
    private void FN_InitData()
    {
        m_configs = ConfigMgr.GetInstance().Hover_hero.configs;
        CurId = LocalDataManager.instance.LocalDataGet.CurId;
        // Each stat bar has five cells. A hero with speed 3 gets cells 0 to 2 red and cells 3 and
        // 4 black.
        list_speed.numItems = 5;
        list_hp.numItems = 5;
        FN_ShowData();
    }
    private void RenderListItem(int index, GObject obj)
    {

    }
    void FN_Register()
    {
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_RESET_GOLD,FN_UpdateGold);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_SHOP_BUY_RES, FN_BuyCallBack);
    }
    void FN_Cancel()
    {
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_RESET_GOLD, FN_UpdateGold);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_SHOP_BUY_RES, FN_BuyCallBack);
    
    }
    /// <summary>
    /// The message must be a GameLogicIntEventMessage or the cast throws. The text shown comes from
    /// Coins in local data, not from the message.
    /// </summary>
    public void FN_UpdateGold(GameEventMessage msg)
    {
        if (LocalDataManager.instance.LocalDataGet == null)
        {
            return;
        } 
        GameLogicIntEventMessage goldMsg = (GameLogicIntEventMessage)msg;
        GTextField tfd = GetWindowChild("com_showGold").asCom.GetChild("n21").asTextField;
       
        tfd.text = LocalDataManager.instance.LocalDataGet.Coins.ToString();
    }
    /// <summary>
    /// Reply to a request sent by FN_buy. On true, it adds CurId to ownedList, makes it the current
    /// hero, saves, and refreshes the button and model; on false, nothing changes. CurId is read
    /// when the reply arrives, so the hero shown at that moment is the one recorded.
    /// </summary>
    public void FN_BuyCallBack(GameEventMessage msg)
    {
        GameUIBoolMessage buyMsg = (GameUIBoolMessage)msg;
        if (buyMsg.value)
        {
            LocalDataManager.instance.LocalDataGet.ownedList.Add(CurId);
            LocalDataManager.instance.LocalDataGet.CurId = CurId;
            LocalDataManager.instance.FN_AgainSaveData();
            FN_ShowBuyBtnData();
        }
    }
    /// <summary>
    /// Red while index is below the hero's speed, black otherwise. For example, speed 2 makes cells
    /// 0 and 1 red and cells 2 to 4 black. FN_btn_directionCallBack uses the same rule for Hp.
    /// </summary>
    private string GetList_SpeedItemResource(int index)
    {
        if (index < ConfigMgr.GetInstance().Hover_hero.configs[CurId].speed)
        {
            return "ui://GameShopPanel/img_red";
        }
        else
        {
            return "ui://GameShopPanel/img_black";
        }
    }
    private string GetList_HpItemResource(int index)
    {
        if (index < ConfigMgr.GetInstance().Hover_hero.configs[CurId].Hp)
        {
            return "ui://GameShopPanel/img_red";
        }
        else
        {
            return "ui://GameShopPanel/img_black";
        }
    }
    /// <summary>
    /// Loads the prefab named by shop_name from under PlayerRootPath and sets its transform. It
    /// then puts a new instantiated copy into img_Graph on every call.
    /// </summary>
    void FN_ShowBuyBtnData()
    {
        FN_ShowBuyBtn();
        string modelName = m_configs[CurId].shop_name;
        GameObject prefab = ResourceManager.LoadResource<GameObject>(modelName, CommonDefine.PlayerRootPath + modelName);
        prefab.transform.localPosition = new Vector3(0f, -130f, 500f);
        prefab.transform.localScale = new Vector3(180f, 180f, 180f);
        prefab.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        img_Graph.SetNativeObject(new GoWrapper(GameObject.Instantiate(prefab)));
    }
    /// <summary>
    /// The active check comes first, so the current hero shows "Activated" on controller page 1
    /// whether or not it is in ownedList. An owned hero shows "Activate", and any other hero shows
    /// its price followed by "$".
    /// </summary>
    void FN_ShowBuyBtn()
    {
        if (CurId == LocalDataManager.instance.LocalDataGet.CurId)
        {
            btn_buy.GetController("show").selectedIndex = 1;
            btn_buy.GetChild("n5").asTextField.text = "Activated";
        }
        else if (LocalDataManager.instance.LocalDataGet.ownedList.Contains(CurId))
        {
            btn_buy.GetController("show").selectedIndex = 0;
            btn_buy.GetChild("n4").asTextField.text = "Activate";
        }
        else
        {
            btn_buy.GetController("show").selectedIndex = 0;
            btn_buy.GetChild("n4").asTextField.text = ConfigMgr.GetInstance().Hover_hero.configs[CurId].price.ToString() + "$";
        }
    }
    /// <summary>
    /// A cost of 0 shows "Free", -1 shows the ad-unlock text, and any other value is printed after
    /// "Unlock :".
    /// </summary>
    private void FN_ShowData()
    {
        if (ConfigMgr.GetInstance().Hover_hero.configs[CurId].cost == 0f)
        {
            tfd_cost.text = "Free";
        }
        else if (ConfigMgr.GetInstance().Hover_hero.configs[CurId].cost == -1f)
        {
            tfd_cost.text = "Unlock : Watch Ads five times";
        }
        else
        {
            tfd_cost.text = "Unlock :" + ConfigMgr.GetInstance().Hover_hero.configs[CurId].cost.ToString();
        }

        tfd_name.text = ConfigMgr.GetInstance().Hover_hero.configs[CurId].description.ToString();
        FN_ShowBuyBtnData();
    }
    /// <summary>
    /// The window swap waits for the reverse transition to finish, through FN_TransitionCallBack.
    /// The close sound plays at once.
    /// </summary>
    private void FN_btn_closeCallBack()
    {
        arise.PlayReverse(FN_TransitionCallBack);
        PlayUICloseMusic();
    }
    private void FN_ChangeWindow(WindowInfo.WindowType typeIn, WindowInfo.WindowType typeOut)
    {
        UIManager.instance.CreateWindow(typeIn);
        UIManager.instance.ShowWindow(typeIn);
        UIManager.instance.DestroyWindow(typeOut);
    }
    private void FN_TransitionCallBack()
    {
        FN_ChangeWindow(WindowInfo.WindowType.Type_GameLoginWindow, WindowInfo.WindowType.Type_GameShopWindow);
    }
    private void FN_btn_startCallBack()
    {
        LocalDataManager.instance.LocalDataGet.CurId = CurId;
        FN_ChangeWindow(WindowInfo.WindowType.Type_GameMainWindow, WindowInfo.WindowType.Type_GameShopWindow);
       
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_OPEN_MAINWINDOW_REQ, null);
        PlayUIClickMusic();
    }
    private void FN_btn_buyCallBack()
    {
        FN_BuyCar();
        PlayUIClickMusic();
    }
    /// <summary>
    /// Wraps the id: from 5, +1 gives 6, which becomes 1; from 1, -1 gives 0, which becomes 5. It
    /// then redraws, and resets numItems so the bars follow the new id.
    /// </summary>
    private void FN_btn_directionCallBack(int index)
    {
        CurId += index;
        if (CurId > 5)
        {
            CurId = 1;
        }
        else if (CurId < 1)
        {
            CurId = 5;
        }
        FN_ShowData();
        list_speed.numItems = 5;
        list_hp.numItems = 5;
    }
    /// <summary>
    /// For an owned hero it only changes the active id in memory and refreshes the button; no save
    /// is called here. For an unowned hero it sends a purchase request and waits for
    /// FN_BuyCallBack.
    /// </summary>
    void FN_BuyCar()
    {
        if (CurId == LocalDataManager.instance.LocalDataGet.CurId)
        {
            return;
        }
        if (LocalDataManager.instance.LocalDataGet.ownedList.Contains(CurId))
        {
            LocalDataManager.instance.LocalDataGet.CurId = CurId;
            FN_ShowBuyBtn();
        }
        else
        {
            FN_buy(CurId);
        }
    }

}
