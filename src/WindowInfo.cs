/*
 * Describes each UI window: its enum type, package name, load path ("UI/" plus the name), main
 * component name and window class. Six static descriptors exist once the class initialises.
 * GetWindowInfo finds them only after Init has added them to the lookup dictionary and returns
 * null before that. Init uses Dictionary.Add, so a second call throws.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// 窗口信息基类。
/// </summary>
public class WindowInfo
{
    /*UI窗体名。*/
    private class WindowName
    {
        public static readonly string GameMainWindow = "GameMainPanel";
        public static readonly string GameLoginWindow = "GameLoginPanel";
        public static readonly string GameOverWindow = "GameOverPanel";
        public static readonly string GameSetWindow = "GameSetPanel";
        public static readonly string GameShopWindow = "GameShopPanel";
        public static readonly string GameBeginWindow = "GameBeginPanel";
    }

    /*UI窗体类型。*/
    public enum WindowType
    {
        /*错误类型。*/
        Type_Error = 0,
        /// <summary>
        /// Real window types run from 1 (Main) to 6 (Begin). Type_Total is 7, one past the last,
        /// and is the upper bound in UIPackageManager's range checks.
        /// </summary>
        Type_GameMainWindow,
        Type_GameLoginWindow,
        Type_GameOverWindow,
        Type_GameSetWindow,
        Type_GameShopWindow,
        Type_GameBeginWindow,
        Type_Total
    }
    /// <summary>
    /// For example, "GameShopPanel" becomes the load path "UI/GameShopPanel".
    /// </summary>
    private const string WIN_PATH_PREFIX = "UI/";

    /// <summary>
    /// Every descriptor uses this name, so each package must export a component called Main for
    /// initMainWindow to build it.
    /// </summary>
    private const string MAIN_COMPONENT_NAME_DEFAULT = "Main";

    /// <summary>
    /// 所有窗口信息。
    /// </summary>
    private static Dictionary<WindowType, WindowInfo> _dicWindowInfo = new Dictionary<WindowType, WindowInfo>();

    // 窗口信息。
    public static readonly WindowInfo GameMainWindowInfo =  new WindowInfo(WindowType.Type_GameMainWindow, WindowName.GameMainWindow, MAIN_COMPONENT_NAME_DEFAULT, typeof(GameMainWindow));
    public static readonly WindowInfo GameLoginWindowInfo = new WindowInfo(WindowType.Type_GameLoginWindow, WindowName.GameLoginWindow, MAIN_COMPONENT_NAME_DEFAULT, typeof(GameLoginWindow));
    public static readonly WindowInfo GameOverWindowInfo = new WindowInfo(WindowType.Type_GameOverWindow, WindowName.GameOverWindow, MAIN_COMPONENT_NAME_DEFAULT, typeof(GameOverWindow));
    public static readonly WindowInfo GameSetWindowInfo = new WindowInfo(WindowType.Type_GameSetWindow, WindowName.GameSetWindow, MAIN_COMPONENT_NAME_DEFAULT, typeof(GameSetWindow));
    public static readonly WindowInfo GameShopWindowInfo = new WindowInfo(WindowType.Type_GameShopWindow, WindowName.GameShopWindow, MAIN_COMPONENT_NAME_DEFAULT, typeof(GameShopWindow));
    public static readonly WindowInfo GameBeginWindowInfo = new WindowInfo(WindowType.Type_GameBeginWindow, WindowName.GameBeginWindow, MAIN_COMPONENT_NAME_DEFAULT, typeof(GameBeginWindow));
    /// <summary>
    /// Path is derived here from the name. All properties have private setters that are set only in
    /// this constructor.
    /// </summary>
    public WindowInfo(WindowType type, string winName, string mainComName, Type classType)
    {
        this.Type = type;
        this.Name = winName;
        this.Path = WIN_PATH_PREFIX + this.Name;
        this.MainComponetName = mainComName;
        this.ClassType = classType;
    }
    //窗口类型。
    public WindowType Type { get; private set; }
    //窗口名。
    public string Name { get; private set; }
    //窗口路径。
    public string Path { get; private set; }
    //主面板名。
    public string MainComponetName { get; private set; }
    //窗口类型。
    public Type ClassType { get; private set; }
    /// <summary>
    /// For example: "WindowName : GameShopPanel MainComponetName : Main WindowPath :
    /// UI/GameShopPanel".
    /// </summary>
    public override string ToString()
    {
        return string.Format("WindowName : {0} MainComponetName : {1} WindowPath : {2}", this.Name, this.MainComponetName, this.Path);
    }

    /// <summary>
    /// Returns null for any type Init did not register, including Type_Error, Type_Total and every
    /// type before Init has run.
    /// </summary>
    public static WindowInfo GetWindowInfo(WindowType type)
    {
        if (_dicWindowInfo.ContainsKey(type))
        {
            return _dicWindowInfo[type];
        }

        return null;
    }

    public static void Init()
    {
		_dicWindowInfo.Add(GameMainWindowInfo.Type, GameMainWindowInfo);
		_dicWindowInfo.Add(GameLoginWindowInfo.Type, GameLoginWindowInfo);
        _dicWindowInfo.Add(GameOverWindowInfo.Type, GameOverWindowInfo);
        _dicWindowInfo.Add(GameSetWindowInfo.Type, GameSetWindowInfo);
        _dicWindowInfo.Add(GameShopWindowInfo.Type, GameShopWindowInfo);
        _dicWindowInfo.Add(GameBeginWindowInfo.Type, GameBeginWindowInfo);
    }
}
