/*
 * Counts the main player's mileage during a run: while IsBegin is true, FixedUpdate adds one
 * whenever game time passes timer and sends the value to the UI logic listeners.
 */
using UnityEngine;

/// <summary>
/// 记录一些主玩家游戏(跑酷)中的数据
/// </summary>
public class PlayData : MonoBehaviour
{
    /// <summary>
    /// 里程
    /// </summary>
    private int mileage = 0;

    private GameUIFloatMessage msg = new GameUIFloatMessage();
    private float timer = 0;
    public int coin = 0;
    public bool IsBegin = false;

    #region 计时器相关

    private void FixedUpdate()//计时 里程增加
    {
        if (IsBegin == false)
            return;

        if (Time.time > timer)
        {
            mileage++;
            msg.value = mileage;
            GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, (int)UILogicEventType.UIEventType.Type_ShowMileage, msg);
            // The next step waits 0.1 s, about ten per second.
            timer = Time.time + 0.1f;
        }
    }

    #endregion
}
