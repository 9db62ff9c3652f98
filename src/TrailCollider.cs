using UnityEngine;

/// <summary>
/// One pooled trail segment. It stays harmless while its owner is still on it and turns active once
/// the owner has left it for good, so a contestant never burns on the piece it just laid. Init
/// rearms it each time the pool hands it out.
/// </summary>
public class TrailCollider : MonoBehaviour
{
	public int OwnerID;

	private bool _isActive;
	private Collider _collider;
	private Collider _ownerCollider;
	private MaterialPropertyBlock _propBlock;

	public bool IsActive
	{
		get
		{
			return _isActive;
		}
	}

	public void Init(Color color)
	{
		_isActive = false;
		_ownerCollider = null;

		// Colored the way the zones are, through the renderer's property block.
		if (_propBlock == null)
		{
			_propBlock = new MaterialPropertyBlock();
		}
		Renderer renderer = GetComponent<Renderer>();
		renderer.GetPropertyBlock(_propBlock);
		_propBlock.SetColor("_Color", color);
		renderer.SetPropertyBlock(_propBlock);
	}

	/// <summary>
	/// The trigger checks use world boxes that grow as a collider turns. The owner has left for good
	/// once it is farther along x or y than both boxes' half diagonals, which no turn on the spot
	/// can bridge.
	/// </summary>
	void Update()
	{
		if (_isActive)
			return;

		if (_ownerCollider == null)
		{
			// OwnerID is set after Init, so the owner is looked up here.
			Player owner = ZoneManager.instance.GetPlayerByID(OwnerID);
			if (owner == null)
				return;
			_ownerCollider = owner.GetComponent<Collider>();
		}
		if (_collider == null)
		{
			_collider = GetComponent<Collider>();
		}

		Bounds ownerBox = _ownerCollider.bounds;
		Bounds box = _collider.bounds;
		float reach = ((Vector2)ownerBox.extents).magnitude + ((Vector2)box.extents).magnitude;
		Vector3 gap = ownerBox.center - box.center;
		if (Mathf.Abs(gap.x) > reach || Mathf.Abs(gap.y) > reach)
		{
			_isActive = true;
		}
	}
}
