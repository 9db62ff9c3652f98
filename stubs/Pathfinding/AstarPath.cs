// Stand-in for A* Pathfinding's AstarPath: the scene's pathfinder (active); with no graph there is nothing to update.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	void Awake()
	{
		active = this;
	}

	void OnDestroy()
	{
		if (active == this) active = null;
	}

	public void UpdateGraphs(Bounds bounds)
	{
	}
}
