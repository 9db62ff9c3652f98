// Stand-in for the device vibration plugin (VibrationUtils): there is no device, the strength is logged.
using UnityEngine;

public static class VibrationUtils
{
	public enum VibrationType
	{
		Medium,
		Strong
	}

	public static void Vibrate(VibrationType type)
	{
		Debug.Log("Vibrate: " + type);
	}
}
