using UnityEngine;

/// <summary>
/// On the main camera: keeps it over Target at the offset it had at Start (from the target, or from
/// the origin when there is none yet), scaled by Zoom. With no target the camera stays put.
/// </summary>
public class FollowTarget : MonoBehaviour
{
	public Transform Target;

	/// <summary>
	/// Set by GameManager.AdaptCamera; 1 keeps the start offset.
	/// </summary>
	public float Zoom = 1f;

	private Vector3 _offset;

	void Start()
	{
		_offset = transform.position;
		if (Target != null)
		{
			_offset -= Target.position;
		}
	}

	// After every Update has moved the contestants.
	void LateUpdate()
	{
		if (Target == null)
			return;
		transform.position = Target.position + _offset * Zoom;
	}
}
