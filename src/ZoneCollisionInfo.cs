using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One slice of an outline cut by a rival zone (Zone.CutZone): the slice's points, the rival run
/// nearest its first point with that run's index, and the index of the run nearest its last point.
/// Slices whose indices chain close into the pieces left after the cut.
/// </summary>
public class ZoneCollisionInfo
{
	public List<Vector2> Points;
	public List<Vector2> StartPoints;
	public int StartIndex;
	public int EndIndex;

	/// <summary>
	/// The end run itself is not kept: CutZone joins slices through their start runs only.
	/// </summary>
	public ZoneCollisionInfo(List<Vector2> points, List<Vector2> startPoints, int startIndex, List<Vector2> endPoints, int endIndex)
	{
		Points = points;
		StartPoints = startPoints;
		StartIndex = startIndex;
		EndIndex = endIndex;
	}
}
