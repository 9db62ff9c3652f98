/*
 * Drives a game session through three events that FN_Init registers and OnDestroy removes: a start
 * request, game over and reset. Start makes sure a Manager cloned from the CurManger prefab
 * exists, unpauses time, and after a half-second delay swaps the login window for the main window
 * and spawns the player. Game over resets the main camera, clears CanResurgence and destroys
 * Manager. Reset swaps the main window back to the login window. FN_Init must be called first,
 * since nothing else here registers the handlers.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using Pathfinding;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    public GameObject Manager;
    public GameObject CurManger;
    public void FN_Init()
    {
            GameMusicMonoSingleTon<GameSetInfo>.Instance.FN_Init();
            FN_Register();
    }
    private void FN_Register()
    {
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_OPEN_MAINWINDOW_REQ, FN_GameStart);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, GameLogicListenerID.GAMELOGIC_GAMEOVER, FN_GameOver);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)UILogicEventType.UIEventType.Type_GameRest, FN_GameRest);
    }
    /// <summary>
    /// Removes the same three handlers under the same keys as FN_Register, so events stop reaching
    /// this component once it is destroyed.
    /// </summary>
    private void FN_Cancel()
    {
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)EventType.EventType_UILOGIC.EVENTTYPE_UILOGIC_OPEN_MAINWINDOW_REQ, FN_GameStart);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, GameLogicListenerID.GAMELOGIC_GAMEOVER, FN_GameOver);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)UILogicEventType.UIEventType.Type_GameRest, FN_GameRest);
    }
    /// <summary>
    /// Runs on EVENTTYPE_UILOGIC_OPEN_MAINWINDOW_REQ, which the login window's start button
    /// dispatches. An existing Manager is reused; a new one is cloned from CurManger only when none
    /// exists.
    /// </summary>
    private void FN_GameStart(GameEventMessage msg)
    {
        if (Manager == null)
        {
            Manager = Instantiate(CurManger);
        }

        // Only a timeScale of exactly 0 is reset to 1; any other value is kept.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }

        StartCoroutine(FN_Wait());
    }

    private IEnumerator FN_Wait()
    {
        // WaitForSeconds counts scaled time, so this delay can only finish because FN_GameStart
        // forced timeScale off 0.
        yield return new WaitForSeconds(0.5f);
        UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameLoginWindow);
        UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameMainWindow);
        UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameMainWindow);
        
        //调用生成一辆车
        ZoneManager.instance.SpawnPlayer(false);
    }

    private void FN_GameOver(GameEventMessage msg)
    {
        Camera.main.transform.position = new Vector3(-0.06815988f, 5.92315f, 23.21802f);
        Camera.main.transform.rotation = UnityEngine.Quaternion.Euler(10.147f, 2.529f, 0.302f);

        // Clearing CanResurgence here pairs with the login start button, which sets it true for
        // each new run.
        LocalDataManager.instance.LocalDataGet.CanResurgence = false;
        // Once Unity completes the destruction, Manager compares equal to null, so the next
        // FN_GameStart clones a fresh one.
        Destroy(Manager.gameObject);
    }

    private void FN_GameRest(GameEventMessage msg)
    {
        // Reset only swaps the windows; the Manager object and the camera are left as they are.
        UIManager.instance.DestroyWindow(WindowInfo.WindowType.Type_GameMainWindow);
        UIManager.instance.CreateWindow(WindowInfo.WindowType.Type_GameLoginWindow);
        UIManager.instance.ShowWindow(WindowInfo.WindowType.Type_GameLoginWindow);
    }

    private void OnDestroy()
    {
        FN_Cancel();
    }
}
