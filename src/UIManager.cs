/*
 * A lazily created singleton that keeps each created window, keyed by window type. Init must run
 * first: it registers the window descriptors, loads the shared UI package and sets screen scaling.
 * CreateWindow loads the window's package, builds the window by reflection and stores it without
 * showing it. DestroyWindow disposes the window, drops it and unloads its package. A type with no
 * stored window makes calls return null or false; Show, Hide and Destroy also log a warning.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using System;

public class UIManager
{   //UI包管理器。
    private UIPackageManager _uiPackageMgr;
   
    private static UIManager _instance;
    // 窗口字典。
    private Dictionary<WindowInfo.WindowType, UIWindowBase> _dicWindows = new Dictionary<WindowInfo.WindowType, UIWindowBase>();
    
    private UIManager()
    {

    }
    public static UIManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UIManager();
            }

            return _instance;
        }
    }

    public void Init()
    {
        // Run Init only once: WindowInfo.Init uses Dictionary.Add, which throws on a repeated key.
        WindowInfo.Init();
        _uiPackageMgr = new UIPackageManager();
        _uiPackageMgr.Init();
        GRoot.inst.SetContentScaleFactor(CommonDefine.UI_SCREEN_WIDTH, CommonDefine.UI_SCREEN_HEIGHT);
        UIConfig.defaultFont = "SimHei";
    }

    //创建窗口，未显示。
    //type 窗口类型。
    public bool CreateWindow(WindowInfo.WindowType type)
    {
        // Creating a type that already exists counts as success and keeps the existing instance.
        if (_dicWindows.ContainsKey(type))
        {
            Debug.LogWarning("create existed window, type = " + type);
            return true;
        }

        WindowInfo winInfo = WindowInfo.GetWindowInfo(type);
        if (winInfo == null)
        {
            Debug.LogWarning("UIManager,CreateWindow, winInfo == null, type = " + type);
            return false;
        }

        //添加包。
        _uiPackageMgr.AddPackage(winInfo.Type);

        // ClassType needs a public parameterless constructor, because no arguments are passed.
        // GameShopWindow's constructor supplies its own descriptor to the base class.
        UIWindowBase newWin = (UIWindowBase)Activator.CreateInstance(winInfo.ClassType);
        if (newWin == null)
        {
            Debug.LogError("UIManager,CreateWindow, winInfo == null, type = " + type);
            return false;
        }
        // Builds the content pane from the package loaded above, so AddPackage has to come first.
        newWin.initMainWindow();

        _dicWindows.Add(type, newWin);

        _registerNetFrameUpdateListener(newWin, true);
        return true;
    }

    /// <summary>
    ///   销毁窗口 。
    /// </summary>
    public void DestroyWindow(WindowInfo.WindowType type)
    {
        if (!_dicWindows.ContainsKey(type))
        {
            Debug.LogWarning("UIManager,DestroyWindow,the window not exist. type = " + type);
            return;
        }

        UIWindowBase win = _dicWindows[type];

        // Dispose runs the window's OnDestroy before its package is unloaded.
        if (win != null)
        {
            //释放包。
            _registerNetFrameUpdateListener(win, false);
            win.Dispose();

            _dicWindows.Remove(type);

            _uiPackageMgr.RemovePackage(type);
        }
    }

    private void _registerNetFrameUpdateListener(UIWindowBase winBase, bool toadd)
    {
    }
    /// <summary>
    /// 显示窗口。
    /// </summary>
    /// <param name="type"></param>
    public UIWindowBase ShowWindow(WindowInfo.WindowType type)
    {
        if (!_dicWindows.ContainsKey(type))
        {
            Debug.LogWarning("UIManager,ShowWindow,the window not exist. type = " + type);
            return null;
        }

        UIWindowBase win = _dicWindows[type];
        if (win != null)
        {
            win.Show();
        }

        return win;
    }
    /// <summary>
    /// 隐藏窗口。
    /// </summary>
    public void HideWindow(WindowInfo.WindowType type)
    {
        if (!_dicWindows.ContainsKey(type))
        {
            Debug.LogWarning("UIManager,HideWindow,the window not exist. type = " + type);
            return;
        }
        UIWindowBase win = _dicWindows[type];
        if (win != null)
        {
            win.Hide();
        }
    }

    /// <summary>
    /// 隐藏所有窗口。
    /// </summary>
    public void HideAllWindow()
    {
        // Only windows that are showing get hidden; every window stays stored.
        foreach (UIWindowBase winBase in _dicWindows.Values)
        {
            if (winBase.isShowing)
            {
                winBase.Hide();
            }
        }
    }

    public UIWindowBase GetWindow(WindowInfo.WindowType type)
    {
        if (_dicWindows.ContainsKey(type))
        {
            return _dicWindows[type];
        }

        return null;
    }

    public bool HadWindow(WindowInfo.WindowType type)
    {
        if (_dicWindows.ContainsKey(type))
        {
            return true;
        }
        return false;
    }

    public bool WindowIsShow(WindowInfo.WindowType type)
    {
        return _dicWindows.ContainsKey(type) && _dicWindows[type].isShowing;
    }
}
