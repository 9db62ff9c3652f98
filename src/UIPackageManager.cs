/*
 * Tracks which window types have their FairyGUI package loaded, so each is added once and removed
 * once. Init loads the shared CommonRes package, which is not tracked. The AddPackage overloads
 * load from the descriptor's path, from a desc/res bundle pair, or from one bundle. All of them
 * skip types already listed. RemovePackage unloads by the package name from WindowInfo and then
 * forgets the type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FairyGUI;

public class UIPackageManager
{
    private List<WindowInfo.WindowType> _listPackage = new List<WindowInfo.WindowType>();

    public UIPackageManager()
    {

    }

    public void Init()
	{
		AddPrePackage();
	}

	//添加UI预包。
	private void AddPrePackage()
	{
		//加载公共UI资源包。
		UIPackage.AddPackage("UI/CommonRes");
		
	}

	/// <summary>
    /// 添加包。
    /// </summary>
    public void AddPackage(WindowInfo.WindowType type)
    {
        // A repeated add is logged and ignored, so the list holds at most one entry per type.
        if (_listPackage.Contains(type))
        {
            Debug.Log("UIPackageManager,AddPackage,had loaded. type = " + type);
            return;
        }
        WindowInfo winInfo = WindowInfo.GetWindowInfo(type);
        if (winInfo == null)
        {
            Debug.Log("UIPackageManager,AddPackage,win info error. type = " + type);
            return;
        }
        // Path is "UI/" plus the window name, for example "UI/GameShopPanel".
        string packagePath = winInfo.Path;
        //加载包。
        UIPackage.AddPackage(packagePath);
        //添加包到列表。
        _listPackage.Add(type);
    }

    /// <summary>
    /// 添加包。
    /// </summary>
    public void AddPackage(WindowInfo.WindowType type, AssetBundle desc, AssetBundle res)
    {
        if (_listPackage.Contains(type))
        {
            Debug.Log("UIPackageManager,AddPackage,had loaded. type = " + type);
            return;
        }

        // Accepts only values strictly between Type_Error and Type_Total, which are 1 to 6. This
        // overload does no WindowInfo lookup.
        if (type <= WindowInfo.WindowType.Type_Error || type >= WindowInfo.WindowType.Type_Total)
        {
            Debug.LogWarning("UIPackageManager,AddPackage,type error. type = " + type);
            return;
        }

        if (desc == null)
        {
            Debug.LogWarning("UIPackageManager,AddPackage,desc AssetBundle error. type = " + type);
            return;
        }

        if (res == null)
        {
            Debug.LogWarning("UIPackageManager,AddPackage,res AssetBundle error. type = " + type);
            return;
        }

        //加载包。
        UIPackage.AddPackage(desc, res);
        //添加包到列表。
        _listPackage.Add(type);
    }

    /// <summary>
    /// 添加包。
    /// </summary>
    public void AddPackage(WindowInfo.WindowType type, AssetBundle bundle)
    {
        if (_listPackage.Contains(type))
        {
            Debug.Log("UIPackageManager,AddPackage,had loaded. type = " + type);
            return;
        }

        // Same range check as the two-bundle overload.
        if (type <= WindowInfo.WindowType.Type_Error || type >= WindowInfo.WindowType.Type_Total)
        {
            Debug.LogWarning("UIPackageManager,AddPackage,type error. type = " + type);
            return;
        }

        if (bundle == null)
        {
            Debug.LogWarning("UIPackageManager,AddPackage,bundle AssetBundle error. type = " + type);
            return;
        }

        //加载包。
        UIPackage.AddPackage(bundle);
        //添加包到列表。
        _listPackage.Add(type);
    }

    /// <summary>
    ///  卸载包。
    /// </summary>
    public void RemovePackage(WindowInfo.WindowType type)
    {
        // A type not in the list is logged and ignored, so a second remove does nothing more.
        if (!_listPackage.Contains(type))
        {
            Debug.Log("UIPackageManager,RemovePackage, but pacakge had removed. type = " + type);
            return;
        }

        WindowInfo winInfo = WindowInfo.GetWindowInfo(type);
        if (winInfo == null)
        {
            Debug.Log("UIPackageManager,RemovePackage,win info error. type = " + type);
            return;
        }

        //ui包名。
        string packageName = winInfo.Name;
        //释放。
        if (UIPackage.GetByName(packageName) != null)
        {
            UIPackage.RemovePackage(packageName);
        }
        //移除。
        _listPackage.Remove(type);
    }
}
