/*
 * Tracks the scene's zones and players, spawns players with a starting zone at a free spot, and
 * kills players whose zone is enclosed by another. SpawnPlayer asks GetAvailablePosition for a
 * point, where Vector2.zero means rejected. On rejection the human spawn retries after 0.025
 * seconds and an AI spawn just returns false. A zone and its player share one owner ID: the human
 * is always 1 and AI players take rising IDs from 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using System.Linq;

public class ZoneManager : MonoBehaviour {
	public static ZoneManager instance;

	public Zone zonePrefab;
	public Player playerPrefab;

	private List<Zone> _zones = new List<Zone>();
	private List<Player> _players = new List<Player>();
	public List<Player> Players
	{
		get { return _players; }
	}

	/// <summary>
	/// Next AI owner ID. It starts at 2 because 1 is the human, and only AI spawns advance it.
	/// </summary>
	private int _IDCounter = 2;

	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// Rejects the candidate, returning Vector2.zero, if it lies within 20 units of player 1,
	/// within radius 3 of a Zone, DeathCollider or TrailCollider, or inside any registered zone.
	/// </summary>
	private Vector2 GetAvailablePosition()
	{
		Vector2 pos = Playground.Instance.GetAvailablePosition();

		Player p = GetPlayerByID(1);
		if(p != null && Vector2.Distance(p.transform.position, pos) <= 20)
			return Vector2.zero;

		Collider[] colliders = Physics.OverlapSphere(pos, 3);
		foreach(Collider c in colliders)
			if(c.CompareTag("Zone") || c.CompareTag("DeathCollider") || c.CompareTag("TrailCollider"))
				return Vector2.zero;

		foreach(Zone z in _zones)
			if(z.IsPointInside(pos))
				return Vector2.zero;

		return pos;
	}

	public bool SpawnPlayer(bool isIA)
	{
		float zoneRadius = 3f;

		Vector2 pos = GetAvailablePosition();
		if(pos == Vector2.zero)
		{
			if(!isIA)
				StartCoroutine(RetrySpawn(isIA));
			return false;
		}

		// Instantiate a zone for this player
		int ownerId = _IDCounter;
		// With the counter at 2, an AI gets ID 2 and the counter becomes 3; the human gets 1 and
		// the counter stays the same.
		if(isIA) _IDCounter++;
		else     ownerId = 1;

		Zone zone = Instantiate(zonePrefab);
		zone.OwnerID = ownerId;
		zone.Radius = zoneRadius;
		zone.Offset = pos;
		zone.IsPlayer = !isIA;
		zone.Color = new Color(Random.value, Random.value, Random.value);

		// Instantiate the actual player.
		Player player = Instantiate(playerPrefab);
		player.transform.position = pos;
		player.IsIA = isIA;
		player.OwnerID = zone.OwnerID;
		zone.Owner = player;

		player.SetColor(zone.Color);

		// Inject the zone's mesh filter to the player so it can update it while moving.
		player.Zone = zone.GetComponent<MeshFilter>();

		if(isIA)
			player.PlayerName = NameManager.Instance.GetRandomName();
		else player.PlayerName = NameManager.Instance.GetPlayerName();
		UIPanel uiPanel = player.GetComponentInChildren<UIPanel>();
		// Child "n0" shows the name in the zone's colour.
		uiPanel.ui.GetChild("n0").text = player.PlayerName;
		uiPanel.ui.GetChild("n0").asTextField.color = zone.Color;

		RegisterPlayer(player);
		return true;
	}

	IEnumerator RetrySpawn(bool isIA)
	{
		yield return new WaitForSeconds(0.025f);
		SpawnPlayer(isIA);
	}

	public Player GetPlayerByID(int OwnerId)
	{
		foreach(Player player in _players)
			if(OwnerId == player.OwnerID)
				return player;
		return null;
	}

	public void RegisterZone(Zone zone, bool isPlayer)
	{
		if(_zones.Contains(zone))
			return;

		_zones.Add(zone);
	}

	public void DeregisterZone(Zone zone)
	{
		if(!_zones.Contains(zone))
			return;

		_zones.Remove(zone);
	}

	public void RegisterPlayer(Player player)
	{
		if(_players.Contains(player))
			return;

		_players.Add(player);
	}

	public void DeregisterPlayer(Player player, bool callGameOver)
	{
		if(!_players.Contains(player))
			return;

		_players.Remove(player);
	}

	IEnumerator CallGameOver(float delay, bool drawing)
	{
		yield return new WaitForSeconds(delay);
	}

	public void CheckEncompass(Zone zone)
	{
		// Going backwards means removing entry i while visiting it leaves the lower indices still
		// to visit unchanged.
		for(int i = _zones.Count - 1; i >= 0; i--)
			if(_zones[i] != zone)
				if(_zones[i].GetPoints().Count > 0)
				{
					// Another zone counts as enclosed when its first point lies inside this zone
					// but is not one of this zone's own points.
					if(zone.IsPointInside(_zones[i].GetPoints()[0]) && !zone.GetPoints().Contains(_zones[i].GetPoints()[0]))
					{
						Player p = instance.GetPlayerByID(_zones[i].OwnerID);
						p.Die(true);
					}
				}
				else Debug.LogError("Encompass => a zone has no points : " + _zones[i].OwnerID);
	}

	public int GetNbPlayers()
	{
		return _players.Count;
	}

	public List<Player> GetSortedPlayerList()
	{
		List<Player> retList = new List<Player>(_players);
		// Sorting ascending and then reversing gives largest ZonePercent first.
		retList = retList.OrderBy(x => x.ZonePercent).ToList();
		retList.Reverse();

		for(int i = 0; i < retList.Count; i++)
			if(GameManager.instance.ForceCrownOnPlayer && !GameManager.instance.CrownDisabled)
			{
			}

		//get rid off dead players
		List<Player> deadlist = new List<Player>();
		// Dead players are collected first and removed afterwards, because removing from retList
		// while enumerating it would throw.
		foreach(Player p in retList)
			if(p.PlayerZone == null)
				deadlist.Add(p);
		foreach(Player p in deadlist)
			retList.Remove(p);

		return retList;
	}
}
