/*
 * Connects a JoystickModule to area n1 of this object's UIPanel. Text field n9 shows each move
 * angle and is cleared when the touch ends. Escape quits the application.
 */
using UnityEngine;
using FairyGUI;

public class JoystickMain : MonoBehaviour
{
    GComponent _mainView;
    GTextField _text;
    JoystickModule _joystick;
    public JoystickMain()
    {
    }
    void Start()
    {
        Stage.inst.onKeyDown.Add(OnKeyDown);
        
        _mainView = GetComponent<UIPanel>().ui;
        _text = _mainView.GetChild("n9").asTextField;
        _joystick = new JoystickModule(_mainView);
        _joystick.onMove.Add(__joystickMove);
        _joystick.onEnd.Add(__joystickEnd);
    }

    void __joystickMove(EventContext context)
    {
        // onMove sends the angle in degrees as a float.
        float a = (float)context.data;
       _text.text = string.Empty + a ;
       
    }
    void __joystickEnd()
    {
        _text.text = string.Empty;
    }

    void OnKeyDown(EventContext context)
    {
        if (context.inputEvent.keyCode == KeyCode.Escape)
            Application.Quit();
    }


}
