/*
 * Window built from GameBeginWindowInfo whose only behaviour is to save the local data again
 * through LocalDataManager when the window is destroyed.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using pb;
using UnityEngine;


public class GameBeginWindow : UIWindowBase
{
    public GameBeginWindow() : base(WindowInfo.GameBeginWindowInfo)
    {
    }

    protected override void OnCreate()
    {
  
    }
    
    //初始化
    protected override void OnInit()
    {
    }
    
    protected override void OnDestroy()
    {
        LocalDataManager.instance.FN_AgainSaveData();
    }
    
    //关闭时调用
    protected override void OnHide()
    {
    }
}
