using UnityEngine;

/// <summary>
/// Hands out pooled trail segments and trail masks. Both pools are set on the Manager prefab.
/// </summary>
public class PoolManager : MonoBehaviour
{
	public static PoolManager instance;

	public ObjectPool TrailPool;
	public ObjectPool TrailMaskPool;

	void Awake()
	{
		instance = this;
	}

	public GameObject GetTrail()
	{
		return TrailPool.GetNext();
	}

	public GameObject GetTrailMask()
	{
		return TrailMaskPool.GetNext();
	}
}
