/*
 * Steers a computer-controlled player, but only while its Player reports IsIA, through a queue of
 * waypoints, using the A* Seeker to turn the front waypoint into path corners. Start must run
 * first, because Update reads the Player and Zone it caches. Each frame Update casts rays along
 * the local up axis, which is used as the heading. Its own trail or a DeathCollider makes it take
 * a sidestep route, and a trail whose OwnerID is 1 makes it chase that trail. It then picks the
 * point to steer at, which GetCurrentDestination exposes, and drops corners and waypoints once it
 * is within 2 units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class IA : MonoBehaviour
{
	/// <summary>
	/// Pathfinder used by FindPath; must be assigned in the inspector.
	/// </summary>
	public Seeker Seeker;

	private Player _player;
	/// <summary>
	/// Last target chosen by Update; zero until the first AI frame.
	/// </summary>
	private Vector3 _pointToReach = Vector3.zero;
	/// <summary>
	/// High-level goals; index 0 is current, and Update refills the list when empty so that index
	/// is valid.
	/// </summary>
	private List<Vector3> _waypoints = new List<Vector3>();
	/// <summary>
	/// Seeker corners toward _waypoints[0], consumed from the front.
	/// </summary>
	private List<Vector3> _waypointsPath = new List<Vector3>();
	private Zone _zone;
	/// <summary>
	/// Time.time before which DeathCollider hits are ignored.
	/// </summary>
	private float _stopDetectionUntil = 0;
	/// <summary>
	/// Set while chasing a trail with OwnerID 1; it stops the side-ray scans and is cleared when
	/// the waypoint is reached.
	/// </summary>
	private bool _hunting = false;
	/// <summary>
	/// Keeps Update from starting a second request while one is pending.
	/// </summary>
	private bool _computingPath = false;
	/// <summary>
	/// Min and max random offset, 3 to 15 units, for wander and sidestep points.
	/// </summary>
	private Vector2 _wanderDistance = new Vector2(3f, 15f);
	private List<GameObject> dots = new List<GameObject>();

	void Start()
	{
		_player = GetComponent<Player>();
		_zone = _player.Zone.GetComponent<Zone>();
	}

	/// <summary>
	/// With forceBlock, the default used by every call here, the path is waited for and copied at
	/// once; otherwise OnPathComplete fills it later.
	/// </summary>
	void FindPath(Vector3 destination, bool forceBlock = true)
	{
		_computingPath = true;
		var p = Seeker.StartPath(transform.position, destination, OnPathComplete);
		if (forceBlock)
		{
			p.BlockUntilCalculated();
			_waypointsPath = p.vectorPath;
			_computingPath = false;
		}
	}

	/// <summary>
	/// On error neither field changes, so the old corners remain.
	/// </summary>
	void OnPathComplete(Path p)
	{
		if (!p.error)
		{
			_computingPath = false;
			_waypointsPath = p.vectorPath;
		}
	}

	void Update()
	{
		if (!_player.IsIA) return;
		// Refilling first keeps every _waypoints[0] below in range.
		if (_waypoints.Count <= 0)
		{
			ChooseDestinations();
		}

		RaycastHit[] hits;

		//Enemy Trail avoid collision
		hits = Physics.RaycastAll(transform.position, transform.TransformDirection(Vector3.up), 10f);
		// Ray of length 10 along the heading.
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider.CompareTag("TrailCollider"))
			{
				var trail = hit.collider.GetComponent<TrailCollider>();
				// Only trails with OwnerID 1 are chased: the trail's position replaces the current
				// waypoint and is pathed to at once.
				if (trail.OwnerID != _player.OwnerID)
				{
					if (trail.OwnerID == 1)
					{
						_waypoints[0] = hit.collider.transform.position;
						FindPath(_waypoints[0]);
						_hunting = true;
					}
				}
				else _waypoints = ChooseAvoidingPath();

				// Stops at the first TrailCollider in the returned array, so any later
				// DeathCollider hit in it is not examined this frame.
				break;
			}

			//Trail avoid collision
			if (hit.collider.CompareTag("DeathCollider") && _stopDetectionUntil < Time.time)
			{
				// The 0.25 s pause set by ChooseAvoidingPath stops one obstacle from replacing the
				// route again on every frame.
				_waypoints = ChooseAvoidingPath();
			}
		}

		//Hunt for the player
		if (!_hunting)
		{
			// Diagonal 15-unit rays, right then left of the heading. Each matching hit repaths, so
			// the last one in the array wins.
			hits = Physics.RaycastAll(transform.position, transform.TransformDirection(Vector3.right + Vector3.up), 15f);
			foreach (RaycastHit hit in hits)
			{
				if (hit.collider.CompareTag("TrailCollider"))
				{
					var trail = hit.collider.GetComponent<TrailCollider>();
					if (trail.OwnerID == 1)
					{
						_waypoints[0] = hit.collider.transform.position;
						FindPath(_waypoints[0]);
						_hunting = true;
					}
				}
			}
			hits = Physics.RaycastAll(transform.position, transform.TransformDirection(-Vector3.right + Vector3.up), 15f);
			foreach (RaycastHit hit in hits)
			{
				if (hit.collider.CompareTag("TrailCollider"))
				{
					var trail = hit.collider.GetComponent<TrailCollider>();
					if (trail.OwnerID == 1)
					{
						_waypoints[0] = hit.collider.transform.position;
						FindPath(_waypoints[0]);
						_hunting = true;
					}
				}
			}
		}

		// No corners yet: request them unless a request is pending, and meanwhile aim straight at
		// the waypoint.
		if (_waypointsPath.Count <= 0)
		{
			if (!_computingPath)
				FindPath(_waypoints[0]);
			_pointToReach = _waypoints[0];
		}
		else
		{
			_pointToReach = _waypointsPath[0];
			// Vector2 drops z, so arrival is judged in the x-y plane.
			if (Vector2.Distance(_waypointsPath[0], transform.position) <= 2f)
				_waypointsPath.Remove(_waypointsPath[0]);
		}
		// Clearing the corners makes the next frame path toward the new front waypoint; an emptied
		// list is refilled next frame.
		if (Vector2.Distance(_waypoints[0], transform.position) <= 2f)
		{
			_waypoints.Remove(_waypoints[0]);
			_waypointsPath.Clear();
			_hunting = false;
		}
	}

	public UnityEngine.Vector3 GetCurrentDestination()
	{
		return _pointToReach;
	}

	/// <summary>
	/// Route: a zone point, a point offset from it, a point offset from that one, then a second
	/// zone point. Example: zone (0,0) → (7,-4) → (17,-1) → zone point.
	/// </summary>
	public void ChooseDestinations()
	{
		_waypoints.Clear();

		Vector2 localZonePoint1 = ChooseRandomZoneDest();
		Vector2 localZonePoint2 = ChooseRandomZoneDest();

		Vector2 worldPoint1 = ChooseRandomWorldDest(localZonePoint1);
		Vector2 worldPoint2 = ChooseRandomWorldDest(worldPoint1);

		_waypoints.Add(localZonePoint1);
		_waypoints.Add(worldPoint1);
		_waypoints.Add(worldPoint2);
		_waypoints.Add(localZonePoint2);
		// Old corners would otherwise steer toward the previous goal.
		_waypointsPath.Clear();
	}

	private Vector2 ChooseRandomZoneDest()
	{
		// Range excludes its upper int bound, so any index is valid; the zone needs at least one
		// point.
		List<Vector2> points = _zone.GetPoints();

		return points[UnityEngine.Random.Range(0, points.Count)];
	}

	/// <summary>
	/// Each axis gets its own random sign and 3 to 15 magnitude; a nonzero force argument overrides
	/// the sign. Example: (2,5), signs +1/-1, magnitudes 4/10 → (6,-5).
	/// </summary>
	private Vector2 ChooseRandomWorldDest(Vector2 origPoint, int forceXdir = 0, int forceYdir = 0)
	{
		int xdir = UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1;
		int ydir = UnityEngine.Random.Range(0, 2) == 1 ? -1 : 1;
		if (forceXdir != 0)
		{
			xdir = forceXdir;
		}
		if (forceYdir != 0)
		{
			ydir = forceYdir;
		}
		float x = origPoint.x + UnityEngine.Random.Range(_wanderDistance.x, _wanderDistance.y) * xdir;
		float y = origPoint.y + UnityEngine.Random.Range(_wanderDistance.x, _wanderDistance.y) * ydir;
		Vector3 point = new Vector3(x, y);
		return point;
	}

	/// <summary>
	/// Builds a two-point escape: a sidestep or backstep 3 to 15 units away, then a random zone
	/// point.
	/// </summary>
	List<Vector3> ChooseAvoidingPath()
	{
		List<Vector3> newWaypoints = new List<Vector3>();
		Vector3 forward = Vector3.zero;
		RaycastHit[] rightHits = Physics.RaycastAll(transform.position, transform.TransformDirection(Vector3.right + Vector3.up), 50f);
		RaycastHit[] leftHits = Physics.RaycastAll(transform.position, transform.TransformDirection(-Vector3.right + Vector3.up), 50f);
		bool playerTrail = false;
		// Any hit on both sides, whatever its tag, means step backwards.
		if (rightHits.Length > 0 && leftHits.Length > 0)
		{
			forward = transform.TransformDirection(-Vector3.up * UnityEngine.Random.Range(_wanderDistance.x, _wanderDistance.y));
		}
		else
		{
			foreach (RaycastHit hit in rightHits)
			{
				if (hit.collider.CompareTag("TrailCollider"))
				{
					var trail = hit.collider.GetComponent<TrailCollider>();
					if (trail.OwnerID == _player.OwnerID)
					{
						forward = transform.TransformDirection(-Vector3.right * UnityEngine.Random.Range(_wanderDistance.x, _wanderDistance.y));
						playerTrail = true;
					}
				}
				// Only the first right hit is inspected.
				break;
			}
			if (!playerTrail)
			{
				foreach (RaycastHit hit in leftHits)
				{
					if (hit.collider.CompareTag("TrailCollider"))
					{
						var trail = hit.collider.GetComponent<TrailCollider>();
						if (trail.OwnerID == _player.OwnerID)
						{
							forward = transform.TransformDirection(Vector3.right * UnityEngine.Random.Range(_wanderDistance.x, _wanderDistance.y));
							playerTrail = true;
						}
					}
				}
			}
			if (!playerTrail)
			{
				forward = transform.TransformDirection(-Vector3.up * UnityEngine.Random.Range(_wanderDistance.x, _wanderDistance.y));
			}
		}

		_stopDetectionUntil = Time.time + 0.25f;
		// Turns the local offset into a world point.
		forward += transform.position;
		newWaypoints.Add(forward);
		Vector2 p = ChooseRandomZoneDest();
		newWaypoints.Add(p);

		_waypointsPath.Clear();
		return newWaypoints;
	}

	public void CreateDots(Color color, int nameIndex, Vector2 position)
	{
	}
}
