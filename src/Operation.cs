/// <summary>
/// Control modes stored in LocalData.CurOperation.
/// </summary>
public class Operation
{
	public const int SpinMode = (int)CommonDefine.CarOperation.Type_Joystick;
	public const int TapMode = (int)CommonDefine.CarOperation.Type_Tap;
}
