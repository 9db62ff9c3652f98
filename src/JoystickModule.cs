/*
 * Turns drags on the n1 area into swipe steps. A touch start claims that touch id and adds stage
 * move and end handlers. A move more than 20 units from the last reported point sends the delta,
 * with y flipped so up is positive, as a ROLE_MOVE game event. It then calls onMove with the angle
 * in degrees and makes that point the new reference. Touch end releases the id, removes the stage
 * handlers and calls onEnd. FN_GameOver(true) stops further steps.
 */
using UnityEngine;
using DG.Tweening;
using FairyGUI;

public class JoystickModule : EventDispatcher
{
    public JoystickModule(GComponent mainView)
    {
        onMove = new EventListener(this, "onMove");
        onEnd = new EventListener(this, "onEnd");
        _touchArea =mainView.GetChild("n1");
        // -1 means no touch is tracked; only one touch is followed at a time.
        touchId = -1;
       
        _touchArea.onTouchBegin.Add(onTouchDown);
        
    }
    float _InitX;
    float _InitY;
    float _startStageX;
    float _startStageY;
    float _lastStageX;
    float _lastStageY;
    GObject _touchArea;
    int touchId;
    Tweener _tweener;
    /// <summary>
    /// A single message object is reused for every dispatch; each gesture overwrites its value.
    /// </summary>
    GameUIVector2Message msg = new GameUIVector2Message();
    bool IsOver;
    public EventListener onMove { get; private set; }
    public EventListener onEnd { get; private set; }
    public int radius { get; set; }

    public void Trigger(EventContext context)
    {
        onTouchDown(context);
    }



    // Event handler : on touch begin
    void onTouchDown(EventContext context)
    {
        // A second finger is ignored while one is already being tracked.
        if (touchId == -1)
        {
            
            InputEvent evt = (InputEvent)context.data;
            touchId = evt.touchId;

            if (_tweener != null)
            {
                _tweener.Kill(false);
                _tweener = null;
            }
            Vector2 pt = GRoot.inst.GlobalToLocal(new Vector2(evt.x, evt.y));
            float stageX = pt.x;
            float stageY = pt.y;
            _lastStageX = stageX;
            _lastStageY = stageY;
            // These stage handlers are added on every touch start and removed when the touch ends.
            Stage.inst.onTouchMove.Add(OnTouchMove);
            Stage.inst.onTouchEnd.Add(OnTouchUp);
        }
    }

    //Event handler : on touch end
    void OnTouchUp(EventContext context)
    {
        InputEvent evt = (InputEvent)context.data;
        if (touchId != -1 && evt.touchId == touchId)
        {
            
            touchId = -1;
            Stage.inst.onTouchMove.Remove(OnTouchMove);
            Stage.inst.onTouchEnd.Remove(OnTouchUp);
            onEnd.Call();

           
        }
    }
    //Event handler : on touch drag move
    void OnTouchMove(EventContext context)
    {

        InputEvent evt = (InputEvent)context.data;
        if (touchId != -1 && evt.touchId == touchId)
        {
            //Get current touch position

            Vector2 pt = GRoot.inst.GlobalToLocal(new Vector2(evt.x, evt.y));
            float stageX = pt.x;
            float stageY = pt.y;

            // Example: a move from (100,100) to (110,120) covers about 22.4 units, so a step
            // fires. The delta is (10,-20) and the angle is atan2(-20,10), about -63.4 degrees.
            if (Vector3.Distance(new Vector2(_lastStageX, _lastStageY), pt) > 20 && !IsOver)
            {
                FN_Gesture(new Vector2(_lastStageX, _lastStageY), pt);
                onMove.Call(Mathf.Atan2(msg.value.y, msg.value.x) * Mathf.Rad2Deg);
                _lastStageX = stageX;
                _lastStageY = stageY;
            }

        }
    }
    
    void FN_Gesture( Vector2 start,Vector2 end)
    {
        msg.value.x = end.x - start.x;
        msg.value.y = start.y - end.y;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)EventType.EventType_GAMELOGIC.EVENTTYPE_GAMELOGIC_ROLE_MOVE, msg);
    }

    public void FN_GameOver(bool change)
    {
        IsOver = change;
    }
}
