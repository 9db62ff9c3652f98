/*
 * Drives one player or AI piece in a territory game. Each frame it steers toward a joystick vector
 * (human) or an IA destination (AI) and clamps the position to the playground radius. While
 * outside its own Zone it samples points, spawns pooled trail colliders and extends a LineRenderer
 * tail. Re-entering the own zone closes the loop through DrawShape, which rebuilds the zone mesh,
 * recomputes the area percent, cuts crossed zones and clears the trail. Touching a trail calls Hit
 * on that trail's owner, which splits and burns its tail until Die runs. Joystick input arrives
 * through an event listener added in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System;

public class Player : MonoBehaviour
{
    #region Private Fields
    /// <summary>
    /// Reused payload for the game-over event: Die sends value 1 on the first game over and 0 on
    /// every later one.
    /// </summary>
    private GameUIIntMessage message = new GameUIIntMessage();

    /// <summary>
    /// Positions sampled while outside the own zone; the first entry is the last position inside
    /// the zone, and the list is the outline handed to Zone.CheckZone and DrawZone.
    /// </summary>
    List<Vector2> _points = new List<Vector2>();
    /// <summary>
    /// Pooled trail objects in spawn order; Hit uses a trail's index here to choose where the
    /// LineRenderer tail is split.
    /// </summary>
    public List<GameObject> _trailColliders = new List<GameObject>();
    /// <summary>
    /// Mask objects spawned alongside trails only while the player is inside another player's zone.
    /// </summary>
    List<GameObject> _trailMasks = new List<GameObject>();
    /// <summary>
    /// Starts true because the piece begins inside its own zone; OnZoneExit and OnZoneEnter act
    /// only when this flag changes.
    /// </summary>
    bool _inZone = true;
	/// <summary>
	/// Minimum seconds that must accumulate in frameTime before another point is sampled into
	/// _points.
	/// </summary>
	float frameTimeToPrint = 0.04f;
	/// <summary>
	/// Foreign zones entered during the current excursion; DrawShape cuts each of them with the own
	/// zone, then replaces the list.
	/// </summary>
	List<Zone> zoneList = new List<Zone> ();

    /// <summary>
    /// Becomes true after the first game-over dispatch, so later dispatches send 0 instead of 1.
    /// </summary>
    bool IsRest;
    public string PlayerName = string.Empty;

    Vector3 _lastMovement;
    float _startTime;
    Vector3 _lastPos;
    bool _shapeDrawn;
    Vector3 _lastTrailPos;
    bool _inOtherZone;
    /// <summary>
    /// These defaults are overwritten in Start (10, 10, 8, 4) and again by UpdateSpeed.
    /// </summary>
    float _baseSpeed = 15;
    float _baseSpeedIA = 15;
    float _baseRotationSpeed = 8;
    float _baseRotationSpeedIA = 4;
    Zone _curentZone;

    /// <summary>
    /// Per-frame normalized steering direction built from vector2, the joystick value received in
    /// FN_GetVector.
    /// </summary>
    private Vector3 vector;
    private Vector3 vector2;

    LineRenderer _lineRenderer;
    bool _victory;
    bool _drawing;
    bool _killed;
    float _exitZoneTime;

    public int OwnerID = 0;
    Zone _zone;

    [HideInInspector]
    public Color KillColor = Color.white;

    float frameTime = 0;

    IA _ia;

    private Color thisColor;

    GameObject ZoneCopy;
    GameObject ShadowCopy;

    public LineRenderer LineRendererForBurning;
    bool _isDead;

    Color _color;

    /// <summary>
    /// Share of the playground covered by the own zone mesh, as returned by Playground.GetPercent;
    /// reaching 100 triggers victory in SetPercent.
    /// </summary>
    float _zonePercent = 0;

    public MeshFilter Zone;

    /// <summary>
    /// XP needed per level; AddXp carries the remainder over, so each level costs 100.
    /// </summary>
    int _expToGrow = 100;
    int _level = 1;
    Coroutine _burnRoutine;

    bool _firstZoneUpdate = false;

	public GameObject Skin;
	public string SkinId;

    bool _isBurning;

    int _killCount;

	public ParticleSystem ZoneParticles;

    public bool IsIA;

    int _serialKillCount;

    /// <summary>
    /// Makes the first SetPercent call skip XP, so the initial zone area is not rewarded as a gain.
    /// </summary>
    bool _firstPercent = true;

    bool _started;

    /// <summary>
    /// Set by Hit to the player that touched this tail; Die credits that player with a kill unless
    /// it is this player.
    /// </summary>
    Player _killer;

    bool _extralifeUsed;

	bool _isKing;

    int _currentXP;
    #endregion

    #region Public Properties
    public LineRenderer LineRenderer
    {
        get
        {
            return _lineRenderer;
        }
    }

    public bool Drawing
    {
        get
        {
            return _drawing;
        }
    }

    public Zone PlayerZone
    {
        get
        {
            return _zone;
        }
    }

    public Color ExplosionColor
    {
        get
        {
            return _color;
        }
        set
        {
            _color = value;
        }
    }

    public float ZonePercent
    {
        get
        {
            return _zonePercent;
        }
    }

    /// <summary>
    /// The setter also mirrors the value for the human player (OwnerID 1) into local data and
    /// notifies the UI, so KillCount++ in Die goes through it.
    /// </summary>
    public int KillCount
    {
        get
        {
            return _killCount;
        }
        set
        {
            _killCount = value;
            if (OwnerID == 1)
            {
                LocalDataManager.instance.LocalDataGet.CurKill = _killCount;
                GameLogicIntEventMessage msg = new GameLogicIntEventMessage();
                msg.value = _killCount;
                GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameUIIntEvent.UINTEREVENT_ADDKILL, msg);
            }
        }
    }

    public bool ExtralifeUsed
    {
        get
        {
            return _extralifeUsed;
        }
    }

	public bool IsKing
	{
		get
		{
			return _isKing;
		}
		set
		{
			_isKing = value;
		}
	}

    public int Level
    {
        get
        {
            return _level;
        }
    }
    #endregion

    #region Private Methods

	void FN_Register()
	{
		GameListenerManager.instance.AddEventListener (GameListenerManager.ListenerType.TYPE_GAMELOGIC, GameBridgeEvent.BRIDGEEVENT_ALTER_VECTOR, FN_GetVector);
	}

	void FN_Cancel()
	{
		GameListenerManager.instance.RemoveEventListener (GameListenerManager.ListenerType.TYPE_GAMELOGIC, GameBridgeEvent.BRIDGEEVENT_ALTER_VECTOR, FN_GetVector);
	}

	/// <summary>
	/// Stores the joystick value scaled by 1/50; Update normalizes it, so only its direction and
	/// whether it is zero matter.
	/// </summary>
	void FN_GetVector(GameEventMessage msg)
	{
		GameUIVector2Message msg1 = (GameUIVector2Message)msg;
		vector2 = msg1.value/50;
	}

    /// <summary>
    /// Deregistration passes true unless the player won.
    /// </summary>
    void OnDestroy()
    {
		FN_Cancel ();
		if (ZoneManager.instance != null)
        {
            ZoneManager.instance.DeregisterPlayer(this, !_victory);
        }
	}

	/// <summary>
	/// Fetches _lineRenderer before ClearTrails, which writes to it. A human resets KillCount so
	/// the UI shows 0, and its movement waits for StartAnim. An AI starts at once with a random 0
	/// to 249 XP; for example 249 gives level 3 with 49 XP left.
	/// </summary>
	void Start()
	{
        _baseSpeed = 10;
        _baseSpeedIA = 10;
        _baseRotationSpeed = 8;
        _baseRotationSpeedIA = 4;
        _zone = Zone.GetComponent<Zone>();
		_ia = GetComponent<IA>();
		_lineRenderer = GetComponent<LineRenderer>();

        if (!IsIA)
        {
            KillCount = 0;
        }

        if (!IsIA)
        {
            if (!GameManager.instance.EnableMaps)
                Camera.main.GetComponent<FollowTarget>().Target = transform;
            Invoke("StartAnim", 0.5f);
        }
        else
        {
            _started = true;
            _zone.SetPlayerStartShadow(false);
        }

        ClearTrails();

        if (IsIA)
        {
            AddXp(UnityEngine.Random.Range(0, 250));
            if (!GameManager.instance.EnableLevelZone)
            {
                // Repeats every 15 to 24 seconds through GetBigger rescheduling itself, but only
                // when zone-based levelling is off.
                Invoke("GetBigger", UnityEngine.Random.Range(15, 25));
            }
        }

        ZoneManager.instance.RegisterPlayer(GetComponent<Player>());

		FN_Register ();
    }

    public void UpdateSpeed()
    {
        _baseSpeed = GameManager.instance.PlayerSpeed;
        _baseSpeedIA = GameManager.instance.IASpeed;
        _baseRotationSpeed = GameManager.instance.PlayerRotationSpeed;
        _baseRotationSpeedIA = GameManager.instance.IARotationSpeed;
    }

    /// <summary>
    /// Grows an AI by 100 XP only while it is more than 10% outside the viewport on some axis, or
    /// always when there is no main camera, then schedules itself again for as long as the object
    /// lives.
    /// </summary>
    void GetBigger()
    {
        if (Camera.main)
        {
            Vector2 viewportPos = Camera.main.WorldToViewportPoint(transform.position);
            if (viewportPos.x < -0.1f || viewportPos.x > 1.1f || viewportPos.y < -0.1f || viewportPos.y > 1.1f)
            {
                AddXp(100);
            }
        }
        else
            AddXp(100);

        Invoke("GetBigger", UnityEngine.Random.Range(15, 25));
    }

    /// <summary>
    /// Re-runs the zone check on the current outline, but only while the player is outside its own
    /// zone.
    /// </summary>
    public void ForceCheckZone()
    {
        if (!_inZone)
            _zone.CheckZone(_points);
	}

    /// <summary>
    /// Spawn animation: detaches the camera, drops the piece from z = -15 onto the zone offset in
    /// 0.25 s, and hides the start shadow. It then plays three 0.1 s squash-and-stretch scales and,
    /// last, sets _started and re-attaches the camera, so Update does nothing until the sequence
    /// ends.
    /// </summary>
    void StartAnim()
    {
		FollowTarget followTarget = Camera.main.GetComponent<FollowTarget>();
		followTarget.Target = null;
        _zone.SetPlayerStartShadow(true);
        transform.position = new Vector3(_zone.Offset.x, _zone.Offset.y, -15);

        Sequence seq = DOTween.Sequence();

        seq.Append(transform.DOLocalMoveZ(0, 0.25f));
        seq.AppendCallback(delegate
        {
            _zone.SetPlayerStartShadow(false);
        });
        seq.Append(transform.DOScale(new Vector3(1.2f, 1.2f, 0.5f), 0.1f));
        seq.Append(transform.DOScale(new Vector3(0.8f, 0.8f, 2), 0.1f));
        seq.Append(transform.DOScale(new Vector3(1, 1, 1), 0.1f));
        seq.AppendCallback(delegate
        {
            _started = true;
            Camera.main.GetComponent<FollowTarget>().enabled = true;
            Camera.main.GetComponent<FollowTarget>().Target = transform;
        });
    }

    /// <summary>
    /// The tail line uses the same color at half alpha; thisColor is also what SetPercent reports
    /// in the rank data.
    /// </summary>
    public void SetColor(Color color)
    {
        thisColor = color;

        GetComponent<LineRenderer>().material.color = new Color(color.r, color.g, color.b, 0.5f);
        GetComponent<Renderer>().material.color = color;
    }

	/// <summary>
	/// Early exits first: before the spawn animation ends, before the game starts, and while dead.
	/// The in-zone test then uses the position from the previous frame, before this frame's
	/// movement.
	/// </summary>
	void Update()
	{
        if (!_started)
            return;

        if (GameManager.instance.HidePseudos)
        {
        }
        if (!GameManager.instance.IsStarted)
            return;

        if (_isDead)
        {
            if (transform.position.z > 50)
            {
                Die(true);
            }
            return;
        }

        if (!_firstZoneUpdate)
        {
            // The first active frame reports the starting zone percent to the ranking.
            SetPercent();
            _firstZoneUpdate = true;
        }


        if(_zone.IsPointInside(transform.position))
		{
			OnZoneEnter();
		}
		else
		{
			OnZoneExit();
		}

        Vector3 startPos = transform.position;

        if (!IsIA)
        {
            // With zero input the previous direction is kept, so the piece never stops.
            vector = vector2.normalized;

            if (vector.sqrMagnitude < 0.00001f)
            {
                vector = _lastMovement;
            }
            var newPosition = transform.position + vector;
            Vector3 diff = newPosition - transform.position;
            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

            // Subtracting 90 degrees makes transform.up point along the input; input (1,0) gives
            // atan2 = 0 and then -90, which turns up toward +x.
            angle -= 90;

            Quaternion newRot = Quaternion.AngleAxis(angle, Vector3.forward);

            if (GameManager.instance.EnableLevelKill || GameManager.instance.EnableLevelZone)
            {
                // Delta time is capped at 0.04 s so a frame hitch cannot snap the turn or jump the
                // position. Levels 1 to 20 scale rotation up to base+1 and speed up to base+4, and
                // Mathf.Lerp clamps higher levels. At level 10 the speed is base + 4*9/19, about
                // base+1.9.
                transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Mathf.Min(Time.deltaTime, 0.04f) * Mathf.Lerp(_baseRotationSpeed, _baseRotationSpeed + 1, (_level - 1) / 19f));
                transform.position += transform.up * Mathf.Lerp(_baseSpeed, _baseSpeed + 4, (_level - 1) / 19f) * Mathf.Min(Time.deltaTime, 0.04f);
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Mathf.Min(Time.deltaTime, 0.04f) * _baseRotationSpeed);
                transform.position += transform.up * _baseSpeed * Mathf.Min(Time.deltaTime, 0.04f);
            }
            _lastMovement = vector;
        }
        else
        {
            // AI steering uses the same math toward the IA's current destination, with up to +2
            // extra rotation speed from level.
            Vector3 nextStep = _ia.GetCurrentDestination();
            Vector3 diff = nextStep - transform.position;
            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

            angle -= 90;
            
            Quaternion newRot = Quaternion.AngleAxis(angle, Vector3.forward);

            if (GameManager.instance.EnableLevelKill || GameManager.instance.EnableLevelZone)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Mathf.Min(Time.deltaTime, 0.04f) * Mathf.Lerp(_baseRotationSpeedIA, _baseRotationSpeedIA + 2, (_level - 1) / 19f));
                transform.position += transform.up * Mathf.Lerp(_baseSpeedIA, _baseSpeedIA + 4, (_level - 1) / 19f) * Mathf.Min(Time.deltaTime, 0.04f);
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Mathf.Min(Time.deltaTime, 0.04f) * _baseRotationSpeedIA);
                transform.position += transform.up * _baseSpeedIA * Mathf.Min(Time.deltaTime, 0.04f);
            }
        }

        // Keeps the piece within a sphere of the playground radius around the world origin.
        transform.position = Vector3.ClampMagnitude(transform.position, Playground.Instance.Radius);

        if (!_inZone)
        {
            frameTime += Time.deltaTime;
			if (frameTime > frameTimeToPrint)
            {
                _points.Add(transform.position);
                frameTime = 0;
            }
            
            // Above 10% coverage the zone check runs only on frames where the point count is a
            // multiple of 4, which cuts the number of checks on a large zone.
            if (_zonePercent > 10)
            {
                if (_points.Count % 4 == 0)
                {
                    _zone.CheckZone(_points);
                }
            }
            else
            {
                _zone.CheckZone(_points);
            }

            // A new trail segment is placed every 0.25 world units of travel, at z + 0.5, rotated
            // 90 degrees from the heading. Human trails use layer 0 and others use layer 9.
            if (Vector3.Distance(_lastTrailPos, transform.position) > (0.25f))
            {
                var trail = PoolManager.instance.GetTrail();
                var trailCollider = trail.GetComponent<TrailCollider>();
                trailCollider.Init(_zone.ShadowColor);
                trailCollider.OwnerID = OwnerID;
                trail.transform.DOScaleY(transform.localScale.y, 0);
                trail.transform.position = transform.position - Vector3.forward * -0.5f;
                trail.transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 90));

                if (OwnerID == 1)
                    trailCollider.gameObject.layer = 0;
                else
                    trailCollider.gameObject.layer = 9;

                _trailColliders.Add(trail);

                _lastTrailPos = transform.position;

                if (_inOtherZone)
                {
                    var trailMask = PoolManager.instance.GetTrailMask();
                    trailMask.transform.DOScaleY(transform.localScale.y, 0);
                    trailMask.transform.position = transform.position - Vector3.forward * -0.25f;
                    trailMask.transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 90));

                    _trailMasks.Add(trailMask);
                }

                Vector3[] linerendererPoints = new Vector3[_lineRenderer.positionCount + 1];

                // When the tail is empty it is first seeded with the previous frame's position, so
                // the first segment starts where the piece left; the line renderer therefore holds
                // one point more than there are trails.
                if(_lineRenderer.positionCount == 0)
                {
                    linerendererPoints = new Vector3[_lineRenderer.positionCount + 1];
                    _lineRenderer.GetPositions(linerendererPoints);
                    linerendererPoints[linerendererPoints.Length - 1] = new Vector3(_lastPos.x, _lastPos.y ,-0.1f);
                    _lineRenderer.positionCount = linerendererPoints.Length;
                    _lineRenderer.SetPositions(linerendererPoints);
                }

                linerendererPoints = new Vector3[_lineRenderer.positionCount + 1];
                _lineRenderer.GetPositions(linerendererPoints);
                linerendererPoints[linerendererPoints.Length - 1] = new Vector3(transform.position.x, transform.position.y, -0.1f);
                _lineRenderer.positionCount = linerendererPoints.Length;
                _lineRenderer.SetPositions(linerendererPoints);
            }

        }

        // Saved after movement; OnZoneExit uses it as the last point inside the zone, and it seeds
        // the next tail.
        _lastPos = transform.position;

    
    }
	/// <summary>
	/// Runs every frame the piece is inside its zone but acts only on re-entry. A burning tail is
	/// thrown away, and clearing _isBurning stops BurnTail from scheduling itself again. Otherwise
	/// the excursion is closed into a shape.
	/// </summary>
	void OnZoneEnter()
	{
		if (_inZone)
			return;
		if (_isBurning)
		{
            _isBurning = false;
			_points.Clear();
			ClearTrails();
		}
		else
		{
			DrawShape();
		}

		_inZone = true;

        if (IsIA)
        {
		}
        else
        {
            if (GameManager.instance.Vibrations)
                VibrationUtils.Vibrate(VibrationUtils.VibrationType.Medium);
            _serialKillCount = 0;
        }

        frameTime = 0;

        StopInZoneFX();
    }

    /// <summary>
    /// Runs each frame outside the zone but acts only on the transition: the outline starts at the
    /// last inside position, and the zone is told where the player left.
    /// </summary>
    void OnZoneExit()
    {
        if (_inZone)
        {
            _inZone = false;
			_points.Add(_lastPos);
			_zone.SetPlayerExitPosition(_lastPos);
            _isBurning = false;

			_exitZoneTime = Time.time;
        }
    }

    /// <summary>
    /// Touching its own trail hurts this player only if the trail is active. Touching another
    /// player's trail calls Hit on that trail's owner, with this player recorded as the killer.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("TrailCollider") && !_isDead)
        {
            TrailCollider trail = other.GetComponent<TrailCollider>();
            if (trail.OwnerID == OwnerID)
            {
                if (trail.IsActive)
                {
                    Hit(trail, this);
                }
            }
            else
            {
                Player player = ZoneManager.instance.GetPlayerByID(trail.OwnerID);
                if (player != null)
                {
                    player.Hit(trail, this);
                }
            }
        }

        if (other.CompareTag("Zone"))
        {
            Zone zone = other.GetComponent<Zone>();
            if (zone.OwnerID != OwnerID)
            {
                OnZoneEnter(zone);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Zone"))
        {
            Zone zone = other.GetComponent<Zone>();
            if (zone.OwnerID != OwnerID)
                OnZoneExit(zone);
        }
    }

    /// <summary>
    /// Remembers the zone for cutting in DrawShape. Only leaving the most recently entered zone
    /// clears _inOtherZone, so with overlapping zones the flag stays set until that one is left.
    /// </summary>
    void OnZoneEnter(Zone zone)
    {
		if (!zoneList.Contains (zone)) {
			zoneList.Add (zone);
		}
        _curentZone = zone;

        _inOtherZone = true;

        zone.OnPlayerEnter(this);

        InZoneFX(zone);
    }

    void OnZoneExit(Zone zone)
    {
        if (zone == _curentZone)
            _inOtherZone = false;

        zone.OnPlayerExit(this);

        StopInZoneFX();
    }

    public void ForceZoneExit(Zone zone)
    {
        OnZoneExit(zone);
    }
	/// <summary>
	/// Recomputes the coverage, publishes it to the ranking UI, and, when zone levelling is on,
	/// turns the change into XP: a 2.5-point gain gives a human 50 XP and an AI 250. A shrinking
	/// zone gives negative XP. Reaching 100% marks victory and stops Update 2 seconds later through
	/// WinFinish.
	/// </summary>
	public void SetPercent(){
		float temp = _zonePercent;
		_zonePercent = Playground.Instance.GetPercent (_zone.GetMeshArea ());
        RankData rankdata = new RankData();
        rankdata.id = OwnerID;
        rankdata.name = PlayerName;
        rankdata.curColor = thisColor;
        rankdata.source = _zonePercent;
        GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameUIDateEvent.UIDATEVENT_ALTER_RANK, rankdata);

        float dif = _zonePercent - temp;
		if (_firstPercent)
		{
            _firstPercent = false;
		}
		else {
            float roundValue = Mathf.Round(dif * 100) / 100;
            if (GameManager.instance.EnableFeedbacks && OwnerID == 1 && roundValue > 0)
            {
            }

            if (GameManager.instance.EnableLevelZone)
            {
                if (!IsIA)
                {
                    AddXp(Mathf.RoundToInt(dif * 20));
                }
                else
                {
                    AddXp(Mathf.RoundToInt(dif * 100));
                }
            }

        }

        if (OwnerID == 1)
        {
        }
        if (_zonePercent >= 100)
        {
            _victory = true;
            CopyZone();
            Invoke("WinFinish", 2);
		}
	}
	void WinFinish(){
		_started = false;
	}
	/// <summary>
	/// The order matters. The zone is checked and redrawn from the outline first, so SetPercent
	/// reads the new mesh area. Each recorded zone that still exists is then cut by the new zone
	/// before the encompass check and the reset of the outline and trail.
	/// </summary>
	void DrawShape()
    {
        _drawing = true;
        _zone.CheckZone(_points);
        _zone.DrawZone(_points);

        SetPercent();

        for (int i = 0; i < zoneList.Count; i++)
        {
			if (zoneList [i] != null && !zoneList[i].IsDestroyed) {
				zoneList [i].CutZone (_zone);
            }
        }

        ZoneManager.instance.CheckEncompass(_zone);

        zoneList = new List<Zone>();
        _points.Clear();
        ClearTrails();

        GameManager.instance.AdaptCamera();
    }

    /// <summary>
    /// Each trail's collider bounds are queued for an A* recalculation before the pooled object is
    /// deactivated. New lists replace the old ones, and both line renderers are emptied.
    /// </summary>
    void ClearTrails()
    {
        for(int i = 0; i < _trailColliders.Count; i++)
        {
            GameManager.instance.AddAstarRecalculation(_trailColliders[i].GetComponent<Collider>().bounds);
            _trailColliders[i].SetActive(false);
        }
        _trailColliders = new List<GameObject>();

        for (int i = 0; i < _trailMasks.Count; i++)
        {
            _trailMasks[i].SetActive(false);
        }
        _trailMasks = new List<GameObject>();

        _lineRenderer.SetPositions(new Vector3[0]);
        _lineRenderer.positionCount = 0;

        LineRendererForBurning.SetPositions(new Vector3[0]);
        LineRendererForBurning.positionCount = 0;
    }

    /// <summary>
    /// Runs on the owner of the touched trail; killer is the player that touched it, which may be
    /// the owner itself. A tail that is already burning ignores further hits. All colliders are
    /// disabled, and the line is split at the touched trail's index: points 0..index go to the
    /// burning renderer, and index..end stay in the main one.
    /// </summary>
    void Hit(TrailCollider trail, Player killer)
    {
		if (_isBurning)
			return;
		
		if (!IsIA && GameManager.instance.Vibrations)
            VibrationUtils.Vibrate(VibrationUtils.VibrationType.Strong);

		if (IsIA && killer.OwnerID == 1 && GameManager.instance.Vibrations)
            VibrationUtils.Vibrate(VibrationUtils.VibrationType.Medium);
		
        _killer = killer;
        _isBurning = true;

        int index = _trailColliders.IndexOf(trail.gameObject);
        for (int i = 0; i < _trailColliders.Count; i++)
        {
            _trailColliders[i].SetActive(false);
        }

        Vector3[] linerendererPoints = new Vector3[_lineRenderer.positionCount];
        _lineRenderer.GetPositions(linerendererPoints);

        List<Vector3> points = new List<Vector3>();
        List<Vector3> points2 = new List<Vector3>();

        for (int i =0; i <= index; i++) {
            if (i < _lineRenderer.positionCount)
                points.Add(_lineRenderer.GetPosition(i));
        }
        for (int i = index; i < _lineRenderer.positionCount; i++)
        {
            if (i < _lineRenderer.positionCount)
            points2.Add(_lineRenderer.GetPosition(i));
        }

        LineRendererForBurning.positionCount = points.Count;
        LineRendererForBurning.SetPositions(points.ToArray());

        _lineRenderer.positionCount = points2.Count;
        _lineRenderer.SetPositions(points2.ToArray());


        HitRecursive();
    }

    void HitRecursive()
    {
        _burnRoutine = StartCoroutine(BurnTail(0.01f));
    }


    /// <summary>
    /// Each step waits about 0.01 s. The number of points removed is scaled to a 60 fps baseline: 4
    /// per step at 30 fps becomes 8, and at 120 fps becomes 2. Both halves shrink from the split
    /// point outward, the burning half from its end and the main half from its start.
    /// </summary>
    IEnumerator BurnTail(float delay)
    {
        yield return new WaitForSeconds(delay);

        int nbToDestroyPerFrame = 4;
        if (GameManager.instance.EnableSlowTailBurn)
            nbToDestroyPerFrame = 2;


        float frameRate = 1 / Time.deltaTime;
        nbToDestroyPerFrame = Mathf.CeilToInt(60 / frameRate * nbToDestroyPerFrame);


        if(LineRendererForBurning.positionCount  > 0)
        {
            Vector3[] linerendererPoints2 = new Vector3[LineRendererForBurning.positionCount];
            LineRendererForBurning.GetPositions(linerendererPoints2);
            List<Vector3> points2 = new List<Vector3>();
            points2.AddRange(linerendererPoints2);
            for (int i = 0; i < nbToDestroyPerFrame; i++)
            {
                if (points2.Count > 0)
                    points2.RemoveAt(points2.Count-1);
            }
            LineRendererForBurning.positionCount = points2.Count;
            LineRendererForBurning.SetPositions(points2.ToArray());
        }


        if (_lineRenderer.positionCount > 0)
        {
            Vector3[] linerendererPoints = new Vector3[_lineRenderer.positionCount];
            _lineRenderer.GetPositions(linerendererPoints);
            List<Vector3> points = new List<Vector3>();
            points.AddRange(linerendererPoints);
            for (int i = 0; i < nbToDestroyPerFrame; i++)
            {
                if (points.Count > 0)
                {
                    points.RemoveAt(0);
                }
            }
            _lineRenderer.positionCount = points.Count;
            _lineRenderer.SetPositions(points.ToArray());
        }

        // Once the main half has burned back to the player, the player dies; re-entering the zone
        // first clears _isBurning and the chain stops.
        if (_lineRenderer.positionCount <= 0 && _isBurning)
        {

            Die();
        }
        else if (_isBurning && !_isDead)
        {
            HitRecursive();
        }
        
    }

    public void CheckBestScore()
    {
        if (_zonePercent > GameManager.instance.BestScore && OwnerID == 1)
        {
            GameManager.instance.SetBestScore(_zonePercent);
        }
    }

    /// <summary>
    /// _killed is set only by KillPlayer, so a player already killed is not processed twice. The
    /// burn is stopped, the object is deactivated and trails are cleared. The killer's KillCount
    /// setter is used so the UI updates. For the human, the first death while ads are enabled only
    /// uses the extra life and leaves the object inactive for Respawn; otherwise KillPlayer ends
    /// the game. AI players lose their zone and object.
    /// </summary>
    public void Die(bool destroy = true)
    {
		if (_killed)
			return;

		if (_zonePercent > GameManager.instance.BestScore && OwnerID == 1)
        {
            GameManager.instance.SetBestScore(_zonePercent);
        }

        if (_burnRoutine != null)
            StopCoroutine(_burnRoutine);
        
        if (OwnerID == 1)
        {
            if (destroy)
            {
                CopyZone();
            }
        }

        _isDead = true;
        _isBurning = false;
        gameObject.SetActive(false);
        _points.Clear();
        ClearTrails();

        if (destroy)
        {
            DestroyFX();
        }

        if (_killer != this && _killer != null)
        {
            _killer.KillColor = _zone.Color;
            _killer.KillCount++;

            if (_killer.OwnerID == 1 && _isKing)
            {
            }
        }

        
        if (OwnerID == 1)
        {
            if (!_extralifeUsed && CommonDefine.AdsState)
            {
                _extralifeUsed = true;
			} else {
				KillPlayer (false);
			}
            if (IsRest == false)
            {
                message.value = 1;
                IsRest = true;
            }
            else
            {
                message.value = 0;
            }

            GameListenerManager.instance.DispatchEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, GameUIIntEvent.UIINTEREVENT_GAMEOVER, message);

		} else {
			_zone.Die ();
			Destroy (gameObject);
		}
    }

    void DelayedShowRVPanel()
    {
    }

    /// <summary>
    /// The score sent to OnGameOver is the percent times 100, rounded: 12.345% gives 1235. The
    /// game-over screen is delayed 1 s, or 0.5 s when coming from the ad panel. A victory skips
    /// both game-over calls.
    /// </summary>
    public void KillPlayer(bool fromRvPanel, bool fromVictory = false)
    {
        if (_killed)
            return;

        _killed = true;
        if (!fromVictory)
        {
            GameManager.instance.OnGameOver(Mathf.RoundToInt(_zonePercent*100));
        }
        _zone.Die();
        Destroy(gameObject);

        float timeBeforeDisplayGameOver = 1f;
        if (fromRvPanel)
        {
            timeBeforeDisplayGameOver = 0.5f;
        }

        if (!fromVictory)
        {
            GameManager.instance.CallDelayedGameOver(timeBeforeDisplayGameOver,_drawing);
        }
    }


    /// <summary>
    /// Restores time scale, then up to 100 times picks 4 random zone outline points, which may
    /// repeat, and accepts their bounding-box center if it lies inside the zone. For example (0,0),
    /// (4,0), (4,2), (0,2) gives (2,1). If the zone has no points or every try fails, the zone
    /// dies, a new player is spawned and this object is destroyed.
    /// </summary>
    public void Respawn()
    {
        Time.timeScale = 1;
        _killed = false;
        List<Vector2> points = _zone.GetPoints();
        bool safe = false;
        if (points.Count > 0)
        {
            int nbTries = 0;
            Vector2 spawnPoint = Vector2.zero;
            while (!safe && (nbTries < (100)))
            {
                List<Vector2> list = new List<Vector2>();
                for (int i = 0; i < 4; i++)
                {
                    list.Add(points[UnityEngine.Random.Range(0, points.Count)]);
                }
                spawnPoint = FindCenter(list);

                if (_zone.IsPointInside(new Vector3(spawnPoint.x, spawnPoint.y, 0)))
                    safe = true;
                nbTries++;
            }
            transform.position = new Vector3(spawnPoint.x, spawnPoint.y, transform.position.z);
        }
        if (safe)
        {
            _isDead = false;
            gameObject.SetActive(true);
        }
        else
        {
            _zone.Die();
            ZoneManager.instance.SpawnPlayer(false);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns the midpoint of the axis-aligned bounding box, not the mean of the points; the list
    /// must not be empty.
    /// </summary>
    Vector2 FindCenter(List<Vector2> targets)
    {
        Vector2 min = targets[0];
        Vector2 max = targets[0];
        for (int i = 1; i < targets.Count; i++)
        {
            Vector2 target = targets[i];
            if (target.x < min.x)
                min.x = target.x;
            if (target.x > max.x)
                max.x = target.x;

            if (target.y < min.y)
                min.y = target.y;
            if (target.y > max.y)
                max.y = target.y;
        }

        return min + 0.5f * (max - min);
    }

    void DestroyFX()
    {
        // Color gradient in the explosion color whose alpha stays 1 up to the midpoint and fades
        // to 0 at the end.
        Gradient grad = new Gradient();
        grad.SetKeys(new GradientColorKey[] { new GradientColorKey(_color, 0.0f), new GradientColorKey(_color, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(1.0f, 0.5f), new GradientAlphaKey(0.0f, 1.0f) });

        MaterialPropertyBlock block = new MaterialPropertyBlock();
    }

    void InZoneFX(Zone zone)
    {
    }

    void StopInZoneFX()
    {
    }

    void CopyZone()
    {
    }

    /// <summary>
    /// Adds XP and converts whole multiples of _expToGrow into levels in one pass, keeping the
    /// remainder. For example 90 + 250 = 340 gives +3 levels and 40 XP, and the scale tweens to 1 +
    /// (level-1) * 0.2. Negative amounts lower XP but never the level.
    /// </summary>
    void AddXp(int amount)
    {
        _currentXP += amount;

        bool showEffect = false;
        while (_currentXP >= _expToGrow)
        {
            showEffect = true;
            _level+= _currentXP / _expToGrow;
            _currentXP %= _expToGrow;
            transform.DOScale(1 + (_level - 1) * 0.2f, 0.3f);
            if (OwnerID == 1)
            {
                GameManager.instance.AdaptCamera();
            }

            if (GameManager.instance.EnableFeedbacks && OwnerID == 1)
            {
                Invoke("DelayedSizeUp", 0.5f);
            }
        }
    }

    void DelayedSizeUp()
    {
    }

	#endregion
}
