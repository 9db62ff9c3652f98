/*
 * Holds one battle's statistics in static fields, shared process-wide and all starting at zero.
 */
using UnityEngine;

public static class BattleData{
	
	public static int killnum = 0;
	public static int lifenum = 0;
	public static int time =0;
	public static int maxNum = 0;
	public static int rank = 0;
	public static float moveDis = 0;
	
}
