/*
 * Keeps a polygonal territory for one owner as an ordered boundary list (zonePoints) and
 * triangulates it into the zone mesh, a shadow mesh and a MeshCollider. Start seeds a circle of
 * points around Offset and colours the renderers through property blocks. DrawZone splices a
 * traced path into the boundary between the exit vertex stored by SetPlayerExitPosition and the
 * vertex nearest the path's end. It then builds the outlines on both sides of the path, lets
 * GenerateZoneMesh keep the larger one, and animates the region between the old arc and the path.
 * CutZone removes vertices lying inside another zone and rebuilds the outline, and Die fades the
 * zone out and forces every tracked player out of it.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Zone : MonoBehaviour
{

	/// <summary>
	/// Circle radius for the starting outline; it also sets the point spacing, since Start steps by
	/// 0.08 / Radius of a full turn.
	/// </summary>
	public float Radius = 10f;
	private Vector2[] polygon;
	public GameObject Dot;

	private MeshFilter _mesh;
	private Vector3 _normal = Vector3.zero;
	private List<GameObject> _dots = new List<GameObject>();

	private Vector2 center;
	/// <summary>
	/// Current boundary in polygon order; GetPoints, IsPointInside, the exit lookup and both
	/// outline builders all read it, and GenerateZoneMesh replaces it with whichever outline it
	/// keeps.
	/// </summary>
	private List<Vector2> zonePoints;
	private bool _switched;
	private int _currentCase;
	private int _switchedCase;
	/// <summary>
	/// Vector3.zero is treated as "no exit recorded": DrawZone resets it to zero, and CutZone and
	/// GetZoneToKeep then fall back to the owner's current position.
	/// </summary>
	private Vector3 _playerExitPosition;
	private int _indexEnter;
	private int _indexExit;
	private MeshCollider _collider;

	public MeshFilter ShadowMesh;
	public MeshFilter MaskMesh;
	public MeshFilter CreatedMesh;

    public MeshRenderer ShadowStartRenderer;

	public Player Owner;
	public int OwnerID;

	public Vector2 Offset;

	public Color dotColor;
	public int IndexColor;

	public Color Color;
	public Color ShadowColor;
	public Color ScoreColor;

    public Renderer Renderer;

	private MaterialPropertyBlock propBlock;

	public bool IsDestroyed;

	/// <summary>
	/// One sequence is shared by Die and CreatedAnim; each kills the running one before starting
	/// its own, so only one tween drives the colour at a time.
	/// </summary>
	private Sequence createdTween;

	public bool IsPlayer;

    private GameObject dotCenterZone;
    private GameObject dotCenterPoints;
    private GameObject dotCenterPlayerZone;

	private bool _reversed;
	private bool _pause;
	private List<GameObject> dots = new List<GameObject> ();

    /// <summary>
    /// _shortCase and _longCase tag which splice DrawZone used for each outline, and _case takes
    /// the tag of the outline GenerateZoneMesh keeps.
    /// </summary>
    private int _case;
	private int _shortCase;
	private int _longCase;

	private void Start ()
	{
		gameObject.name = "Zone_" + OwnerID;
		ZoneManager.instance.RegisterZone (this, IsPlayer);

        _mesh = GetComponent<MeshFilter>();

        Renderer[] _meshRenderer = GetComponents<Renderer>();
        foreach (Renderer renderer in _meshRenderer)
        {
			// Reading .material gives each renderer its own material instance, so raising its
			// queue to 3002 does not change the shared asset; the shadow is later set to 2000 so
			// it draws earlier.
			renderer.material.renderQueue = 3002;
        }

		float angle;
		// With Radius 10 the step is 0.008 of a turn, so there are roughly 126 points about 0.05
		// rad apart. The angle is advanced before use, so the first point is one step past angle
		// zero and the last runs slightly beyond a full turn.
		float step = 0.08f / Radius;
		angle = 0f;

        int numPoints = (int) (1f / step + 1);
		Vector2[] points = new Vector2[numPoints];
		for (int i = 0; i < numPoints; i++)
		{
			angle += 2 * Mathf.PI * step;
			var x = Radius * Mathf.Cos(angle) + Offset.x;
			var y = Radius * Mathf.Sin(angle)+ Offset.y;
			points[i] = new Vector2(x, y);
		}
		GenerateZoneMesh(points);

		//Color Zone
		propBlock = new MaterialPropertyBlock();
		// A property block sets the colour per renderer without touching the material.
		GetComponent<Renderer> ().GetPropertyBlock(propBlock);
		propBlock.SetColor("_Color", Color);
		GetComponent<Renderer> ().SetPropertyBlock(propBlock);

		//Color Shadow
		propBlock = new MaterialPropertyBlock();
		// This block gets ShadowColor and is applied to CreatedMesh only after the shadow renderer
		// is set up. The propBlock field is overwritten again later by the Die and CreatedAnim
		// tweens.
		CreatedMesh.GetComponent<Renderer>().GetPropertyBlock(propBlock);
		propBlock.SetColor("_Color", ShadowColor);

		ShadowMesh.GetComponent<Renderer>().material.renderQueue = 2000;
		ShadowMesh.transform.localPosition = Vector3.forward;

		MaterialPropertyBlock propBlockShadow = new MaterialPropertyBlock ();
		ShadowMesh.GetComponent<Renderer> ().GetPropertyBlock (propBlockShadow);
		propBlockShadow.SetColor ("_Color", ShadowColor);
		ShadowMesh.GetComponent<Renderer> ().SetPropertyBlock (propBlockShadow);
		CreatedMesh.GetComponent<Renderer> ().SetPropertyBlock (propBlock);

        ShadowStartRenderer.SetPropertyBlock(propBlockShadow);
        ShadowStartRenderer.transform.position = new Vector3(0f, 0f, 0.49f);
		// Both overlay meshes stay hidden until CreatedAnim shows them.
		CreatedMesh.gameObject.SetActive (false);
		MaskMesh.gameObject.SetActive (false);
	}

    public void SetPlayerStartShadow(bool active){
	}

	public void Die ()
	{
		// Deregisters before the fade so the manager stops seeing the zone while the 0.25 s
		// animation still runs.
		ZoneManager.instance.DeregisterZone (this);
		IsDestroyed = true;

        if (createdTween != null)
        {
            createdTween.Kill();
        }

        createdTween = DOTween.Sequence();

        Color endColor = ShadowColor;
        Color currentColor = Color;
		// Tweens a local colour from Color to ShadowColor over 0.22 s, and each update writes it
		// to both _Color and _ColorConstant on the Renderer field.
		createdTween.Join (DOTween.To (() => currentColor, x => currentColor = x, endColor, 0.22f).OnUpdate (delegate {
			propBlock = new MaterialPropertyBlock ();
			Renderer.GetPropertyBlock (propBlock);


			propBlock.SetColor("_Color", currentColor);
			propBlock.SetColor("_ColorConstant", currentColor);

			Renderer.SetPropertyBlock (propBlock);
		}));

		// Sinks the zone to z = 1 and, on completion, calls the parameterless Destroy below rather
		// than Object.Destroy.
		transform.DOMoveZ (1f, 0.25f).OnComplete (Destroy);
		ShadowMesh.transform.DOLocalMoveZ (0f, 0.25f);

		// Iterates a copy so that any change to _playersInZone made during ForceZoneExit cannot
		// break the loop; null entries are skipped.
		Player[] _playersOnTheZoneCopy = _playersInZone.ToArray();
		foreach (Player player in _playersOnTheZoneCopy)
		{
			if (player != null) {
				player.ForceZoneExit (this);
			}
		}

		_playersInZone.Clear ();
    }

    void Destroy()
    {
        // The one-argument call resolves to Object.Destroy; when the destroyed zone belongs to the
        // player, the game is also paused by setting the time scale to zero.
        Destroy(gameObject);

		if (IsPlayer) {
			Time.timeScale = 0f;
		}
    }

	public void GenerateMesh(Vector2[] vertices2D, MeshFilter mesh)
	{
		// Triangulates an arbitrary 2D outline at z = 0 into the given filter, with no winding fix
		// or UVs; CreatedAnim uses it for the mask and overlay meshes.
		Triangulator tr = new Triangulator(vertices2D);
		int[] triangles = tr.Triangulate();

		Vector3[] vertices = new Vector3[vertices2D.Length];
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);
		}

		Mesh msh = new Mesh();
		msh.vertices = vertices;
		msh.triangles = triangles;
		msh.RecalculateNormals();
		msh.RecalculateBounds();
		
		mesh.mesh = msh;
	}

	public void GenerateZoneMesh(Vector2[] vertices)
	{
		// Passes an empty second outline, so the area comparison in the two-outline overload picks
		// between the given outline and an empty mesh.
		GenerateZoneMesh(vertices, new Vector2[]{});
	}

	public int GenerateZoneMesh(Vector2[] vertices2DShort, Vector2[] vertices2DLong)
    {
		// Dots created by CreateDots belong to the current outline and are destroyed on every
		// rebuild, as is the previous collider.
		for (int i = 0; i < dots.Count; i++) {
			Destroy (dots[i]);
		}

		dots = new List<GameObject> ();

		if (_collider) {
			Destroy (_collider);
		}
        
		List<Vector2> pointlist = new List<Vector2> ();
		List<Vector2> pointlistlong = new List<Vector2> ();
        Triangulator tr = new Triangulator(vertices2DShort);
		int[] triShort = tr.Triangulate();

		Triangulator trLong = new Triangulator (vertices2DLong);
		int[] triLong = trLong.Triangulate ();

		Vector3[] vertices = new Vector3[vertices2DShort.Length];
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] = new Vector3(vertices2DShort[i].x, vertices2DShort[i].y, 0);
			pointlist.Add( vertices2DShort[i] );
		}
		Vector3[] verticesLong = new Vector3[vertices2DLong.Length];
		for (int i = 0; i < vertices2DLong.Length; i++)//Gen Long Vertices 
		{
			verticesLong[i] = new Vector3(vertices2DLong[i].x, vertices2DLong[i].y, 0);
			pointlistlong.Add( vertices2DLong[i] );
		}

        //MESHZONE SHORTED
		Mesh msh = new Mesh();
		msh.vertices = vertices;
		msh.triangles = triShort;
		msh.RecalculateNormals();
		msh.RecalculateBounds();
		float shortedArea = MeshUtils.GetMeshArea (msh);

		//MESHZONE LONG
		Mesh mshL = new Mesh();
		mshL.vertices = verticesLong;
		mshL.triangles = triLong;
		mshL.RecalculateNormals();
		mshL.RecalculateBounds();
		float longArea = MeshUtils.GetMeshArea(mshL);

		List<Vector2> zoneKeep = new List<Vector2> ();
		int caseReturn = 0;
		// Keeps the outline with the larger area, and a tie goes to the short one; the result is 1
		// for vertices2DShort and 2 for vertices2DLong. Both branches return early, before any
		// mesh is assigned, when the short outline has no points.
		if (shortedArea >= longArea) {
			caseReturn = 1;
			if (pointlist.Count <= 0) {
				return 1;
			}
			zonePoints = pointlist;
			_mesh.mesh = msh;
			ShadowMesh.mesh = msh;

			zoneKeep.AddRange (vertices2DShort);

			_case = _shortCase;
		} else {
			caseReturn = 2;
			if ( pointlist.Count <= 0) {
				return 2;
			}
			zonePoints = pointlistlong;
			_mesh.mesh = mshL;
			ShadowMesh.mesh = mshL;

			zoneKeep.AddRange (vertices2DLong);
			_case = _longCase;
		}


		// Reads the first normal to find the facing. If its rounded z is above -1, the flat
		// triangle array is reversed. For example [a,b,c,d,e,f] becomes [f,e,d,c,b,a], which turns
		// each triangle's winding around, so the normals point toward -z. The shadow mesh gets the
		// same flip.
		_normal = _mesh.mesh.normals [0];

		if (Mathf.Round (_normal.z) > -1) {
			_mesh.mesh.triangles = _mesh.mesh.triangles.Reverse ().ToArray ();
			_mesh.mesh.RecalculateNormals ();
			_mesh.mesh.RecalculateBounds ();

			ShadowMesh.mesh.triangles = ShadowMesh.mesh.triangles.Reverse ().ToArray ();
			ShadowMesh.mesh.RecalculateNormals ();
			ShadowMesh.mesh.RecalculateBounds ();

			_normal = _mesh.mesh.normals [0];
			_reversed = true;
		} else {
			_reversed = false;
		}
		Vector2 total = Vector2.zero;
		foreach (Vector2 v in zoneKeep)
		{
			total += v;
		}
		// Center is the plain average of the kept vertices, not the area centroid.
		center = total / zoneKeep.Count;

		//Génération des UV
		_collider = gameObject.AddComponent<MeshCollider> ();

		Vector2[] uvs = new Vector2[zoneKeep.Count];

		Bounds b = _mesh.mesh.bounds ;
		Vector3[] verticesBis = _mesh.mesh.vertices;

		for (int i = 0; i < verticesBis.Length; i++)
		{
			// Planar UVs from vertex x and y divided by 75, so the texture repeats every 75 units.
			// A vertex at (150, -75) maps to (2, -1). The UV array is sized from zoneKeep, which
			// holds the same points as the mesh vertices.
			uvs[i] = new Vector2(verticesBis[i].x / 75, verticesBis[i].y / 75);
		}
		_mesh.mesh.uv = uvs;
		_mesh.mesh.RecalculateNormals ();
		_mesh.mesh.RecalculateBounds ();
		_mesh.mesh.RecalculateTangents ();

		return caseReturn;
    }

	/// <summary>
	/// Single-outline rebuild that also resets zonePoints, center and the collider, but has no area
	/// choice, no winding correction and no UVs.
	/// </summary>
	public void GenerateZoneMeshOLD(Vector2[] vertices2D)
	{
		if (_collider) {
			Destroy (_collider);
		}
		zonePoints = new List<Vector2>();

		Triangulator tr = new Triangulator(vertices2D);
		int[] triangles = tr.Triangulate();

		Vector3[] vertices = new Vector3[vertices2D.Length];
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);
			zonePoints.Add( vertices2D[i] );
		}

		Vector2 total = Vector2.zero;
		foreach (Vector2 v in vertices2D)
		{
			total += v;
		}
		center = total / vertices2D.Length;
		Mesh msh = new Mesh();
		msh.vertices = vertices;
		msh.triangles = triangles;
		msh.RecalculateNormals();
		msh.RecalculateBounds();

		_mesh.mesh = msh;
		ShadowMesh.mesh = msh;

		_collider = gameObject.AddComponent<MeshCollider> ();
	}

	public List<Vector2> GetPoints()
	{
		return zonePoints;
	}

	/// <summary>
	/// Snaps the given position to the nearest boundary vertex and stores that vertex, not the raw
	/// position, as the exit; an empty boundary only logs an error.
	/// </summary>
	public void SetPlayerExitPosition(Vector3 position){
		SetIndexExit (position);
		if (zonePoints.Count > 0) {
			_playerExitPosition = zonePoints [_indexExit];
		} else {
			Debug.LogError ("SetPlayerExitPosition : zonePoints is empty");
		}

	}

	public Vector2 GetExitPosition(){
		// _indexExit is refreshed by SetPlayerExitPosition and at the end of CutZone; any other
		// change to zonePoints leaves it pointing at the old index.
		return zonePoints [_indexExit];
	}

	/// <summary>
	/// Linear nearest-vertex search on x and y only; ties keep the earlier index, and an empty list
	/// leaves _indexExit unchanged.
	/// </summary>
	private void SetIndexExit(Vector3 position){
		float minDist = 10000000;
		for(int i = 0; i < zonePoints.Count; i++){
			float dist = Vector2.Distance (zonePoints [i], position);
			if (dist < minDist) {
				_indexExit = i;
				minDist = dist;
			}
		}
	}

    public void CheckZone(List<Vector2> _points)
    {

    }

    public void DrawZone(List<Vector2> _points)
    {
		if (IsDestroyed) {
			return;
		}
		if (_points.Count <= 0) {
			Debug.Log ("Zone " + OwnerID +" is empty !");
			return;
		}
        //Destruction des dots déjà instanciées
        for (int i = 0; i < dots.Count; i++)
        {
            Destroy(dots[i]);
        }
        dots = new List<GameObject>();

		// The entry is the boundary vertex nearest the path's last point, so the path is taken to
		// run from the exit vertex to the entry vertex.
		Vector2 firstClosestPointToFind = _points[_points.Count - 1];
		float closestDist = 10000000;
		for(int i = 0; i < zonePoints.Count; i++){
			float dist = Vector2.Distance (zonePoints [i], firstClosestPointToFind);
			if (dist < closestDist) {
				_indexEnter = i;
				closestDist = dist;
			}
		}

        //Créé 2 zones qui contiennent la zone actuelle
		List<Vector2> zone1 = new List<Vector2>();
		zone1.AddRange(zonePoints);

		List<Vector2> zone2 = new List<Vector2>();
		zone2.AddRange(zonePoints);


		List<Vector2> pointsReverse = new List<Vector2>();
		pointsReverse.AddRange(_points);
		pointsReverse.Reverse();


		List<Vector2> zoneToPass = new List<Vector2>();
		List<Vector2> zoneKeep = new List<Vector2>();
		List<Vector2> zoneKeepedToPass = new List<Vector2> ();

		int indexForZone, nbPoints;

		// indexForZone is the lower of the two indices and nbPoints is the forward gap. With exit
		// 10 and enter 70, indexForZone is 10 and nbPoints is 60.
		if (_indexExit < _indexEnter) {
			indexForZone = _indexExit;
			nbPoints = _indexEnter - _indexExit;
		} else {
			indexForZone = _indexEnter;
			nbPoints = _indexExit - _indexEnter;
		}

		//BASIC ZONE
		zoneKeep.AddRange ( _points.ToArray() );
		// A gap of more than half the boundary removes the wrap-around arc instead. With 100
		// points, exit 10 and enter 70, indices 70..99 and then 0..9 are cut into zoneToPass, and
		// zone1 keeps 10..69 followed by the reversed path.
		if (nbPoints > zonePoints.Count / 2f) {
			if (_indexExit < _indexEnter) {
				zoneKeep = pointsReverse;

				zoneToPass.AddRange (zonePoints.GetRange (_indexEnter, zonePoints.Count - _indexEnter));
				zoneToPass.AddRange (zonePoints.GetRange (0, _indexExit));

				zone1.RemoveRange (_indexEnter, zonePoints.Count - _indexEnter);
				zone1.RemoveRange (0, _indexExit);
				_shortCase = 1;
			} else {
				if (_indexEnter == _indexExit) {
					_indexEnter += 1;
				}
				zoneToPass.AddRange (zonePoints.GetRange (_indexExit, zonePoints.Count - _indexExit));
				zoneToPass.AddRange (zonePoints.GetRange (0, _indexEnter));

				zone1.RemoveRange (_indexExit, zonePoints.Count - _indexExit);
				zone1.RemoveRange (0, _indexEnter);

				_shortCase = 2;
			}
			zone1.AddRange (zoneKeep);
		} else {
			// Equal indices give a gap of 0; bumping the exit makes the splice run in reverse and
			// remove just the one shared vertex.
			if (_indexEnter == _indexExit) {
				_indexExit += 1;
			}
			if (_indexExit > _indexEnter) {
				zoneKeep = pointsReverse;
			}
			zoneToPass.AddRange (zonePoints.GetRange (indexForZone, nbPoints + 1));
			zone1.RemoveRange (indexForZone, nbPoints + 1);
			zone1.InsertRange (indexForZone, zoneKeep);

			_shortCase = 3;
		}

		zoneKeep = new List<Vector2> ();
		zoneKeep.AddRange (_points.ToArray ());
		// zone2 makes the opposite choice to zone1, so the two outlines are the two sides of the
		// path. When nbPoints is exactly half the count, neither strict test holds and both
		// outlines use the in-place splice.
		if (nbPoints < zonePoints.Count / 2f) {
			//zoneKeedBasic
			if (_indexExit < _indexEnter) {
				zoneKeepedToPass.AddRange (zonePoints.GetRange (_indexEnter, zonePoints.Count - _indexEnter));
				zoneKeepedToPass.AddRange (zonePoints.GetRange (0, _indexExit));

				zoneKeep = pointsReverse;

				zone2.RemoveRange (_indexEnter, zonePoints.Count - _indexEnter);
				zone2.RemoveRange (0, _indexExit);

				_longCase = 5;
			} else {
				if (_indexEnter == _indexExit) {
					_indexEnter += 1;
				}
				zoneKeepedToPass.AddRange (zonePoints.GetRange (_indexExit, zonePoints.Count - _indexExit));
				zoneKeepedToPass.AddRange (zonePoints.GetRange (0, _indexEnter));
				zone2.RemoveRange (_indexExit, zonePoints.Count - _indexExit);
				zone2.RemoveRange (0, _indexEnter);

				_longCase = 6;
			}
			zone2.AddRange (zoneKeep);
		} else {
			if (_indexEnter == _indexExit) {
				_indexExit += 1;
			}
			if (_indexExit > _indexEnter) {
				zoneKeep = pointsReverse;
			}
			zoneKeepedToPass.AddRange (zonePoints.GetRange (indexForZone, nbPoints + 1));
			zone2.RemoveRange (indexForZone, nbPoints + 1);
			zone2.InsertRange (indexForZone, zoneKeep);

			_longCase = 7;
		}



		// Drops any vertex more than 5 units from its predecessor. Scanning from the end keeps
		// unvisited indices stable, and index 0 is never removed.
		for (int i = zone1.Count - 1; i >= 0; i--) {
			if (i > 0 && Vector2.Distance (zone1 [i - 1], zone1 [i]) > 5f) {
				zone1.RemoveAt (i);
			}
		}

		for (int i = zone2.Count - 1; i >= 0; i--) {
			if (i > 0 && Vector2.Distance (zone2 [i - 1], zone2 [i]) > 5f) {
				zone2.RemoveAt (i);
			}
		}


        Vector2[] Pointsforbuild = new Vector2[zone1.Count];
        for (int i = 0; i < zone1.Count; i++)
        {
            Pointsforbuild[i] = zone1[i];
        }
		Vector2[] Pointsforbuild2 = new Vector2[zone2.Count];
		for (int i = 0; i < zone2.Count; i++)
		{
			Pointsforbuild2[i] = zone2[i];
		}
		// The outline kept by GenerateZoneMesh decides which cut arc, closed by the path, forms
		// the gained region that gets animated.
		int returnCase = GenerateZoneMesh(Pointsforbuild, Pointsforbuild2);
		_switched = false;
		_currentCase = 0;
		_switchedCase = 0;


		// Clears the exit so later cuts fall back to the owner's live position until
		// SetPlayerExitPosition is called again.
		_playerExitPosition = Vector3.zero;
		List<Vector2> returnList;
		if (returnCase == 1)
		{
			returnList = zoneToPass;
		}
		else
		{
			returnList = zoneKeepedToPass;
		}
		if (returnList.Count > 0)
		{
			// Orients the arc so that its last vertex meets the path's first point. If the arc
			// starts nearer the path start it is reversed, and appending the path then closes the
			// polygon.
			float dist = Vector2.Distance (returnList [0], _points [0]);
			float dist2 = Vector2.Distance (returnList [0], _points [_points.Count -1]);

			if (dist < dist2) {
				returnList.Reverse ();
			}

			returnList.AddRange (_points);
		}

		Vector2[] returnMesh = new Vector2[returnList.Count];
		for (int i = 0; i < returnList.Count; i++)
		{
			returnMesh[i] = returnList[i];
		}
		if (returnMesh.Length > 0)
		{
			CreatedAnim (returnMesh);
		}


    }

    private void CreatedAnim(Vector2[] vertices)
    {
        // The same polygon feeds both the mask and the overlay; the overlay starts at local z = 1
        // and slides to -0.05 in 0.35 s.
        GenerateMesh(vertices, MaskMesh);
		GenerateMesh(vertices, CreatedMesh);
        CreatedMesh.gameObject.SetActive(true);
        MaskMesh.gameObject.SetActive(true);
        if (createdTween != null)
        {
            createdTween.Kill();
        }

        createdTween = DOTween.Sequence();

        CreatedMesh.transform.localPosition = new Vector3(0f, 0f, 1f);
		
		createdTween.Join(CreatedMesh.transform.DOLocalMoveZ(-0.05f, 0.35f));


		Color currentColor = ShadowColor;

		// For the CUBE skin the overlay fades from ShadowColor to Color over 0.5 s and hides both
		// meshes when the fade completes. Killing the sequence early skips that completion, but
		// the new animation schedules its own hide.
		if (Owner != null && Owner.SkinId == "CUBE")
		{
			createdTween.Join(
				DOTween.To(() => currentColor, x => currentColor = x, Color, 0.5f).OnUpdate(delegate {
					propBlock = new MaterialPropertyBlock ();
					CreatedMesh.GetComponent<Renderer> ().GetPropertyBlock (propBlock);

					propBlock.SetColor("_Color", currentColor);
					propBlock.SetColor("_ColorConstant", currentColor);

					CreatedMesh.GetComponent<Renderer> ().SetPropertyBlock (propBlock);
				}).OnComplete(EndCreatedAnim)
			);
		}
		else
		{
			// Other skins take the zone's own material and final colour at once, hide the mask
			// immediately and hide the overlay after 0.5 s. CancelInvoke makes repeated calls
			// leave a single pending hide.
			CreatedMesh.GetComponent<MeshRenderer> ().material = _mesh.GetComponent<MeshRenderer> ().material;
			MaskMesh.gameObject.SetActive (false);

			propBlock = new MaterialPropertyBlock ();
			CreatedMesh.GetComponent<Renderer> ().GetPropertyBlock (propBlock);
			propBlock.SetColor ("_Color", Color);
			propBlock.SetColor("_ColorConstant", Color);
			CreatedMesh.GetComponent<Renderer> ().SetPropertyBlock (propBlock);
			CancelInvoke ("EndCreatedAnim");
			Invoke ("EndCreatedAnim", 0.5f);
		}
	}

    private void EndCreatedAnim()
    {
        CreatedMesh.gameObject.SetActive(false);
        MaskMesh.gameObject.SetActive(false);
    }

    /// <summary>
    /// Membership uses Unity's Vector2 ==, which treats vectors within a tiny distance as equal;
    /// when a Vector3 is passed, its z is dropped first.
    /// </summary>
    bool ManualPointsContain(List<Vector2> concurrentZonePoints, Vector2 pointToSearch)
    {
        bool contain = false;
        int count = concurrentZonePoints.Count;

        for (int i = 0; i < count; i++)
        {
            if (concurrentZonePoints[i] == pointToSearch)
            {
                contain = true;
                break;
            }

        }

        return contain;
    }

    public void CutZone(Zone concurrentZone)
    {
		if (IsDestroyed) {
			return;
		}
		List<Vector2> points = concurrentZone.GetPoints();
        // Snapshot of the boundary before removals; the inside test for the other zone's vertices
        // and the restore for OwnerID 1 both use it.
        List<Vector2> orignalZonePoints = new List<Vector2>(zonePoints);

		Vector3 computedPlayerExit = Vector3.zero;
		if (_playerExitPosition == Vector3.zero) {
			Player p = ZoneManager.instance.GetPlayerByID(OwnerID);
			if (p != null) {
				computedPlayerExit = p.transform.position;
			}


		} else {
			computedPlayerExit = _playerExitPosition;
		}


        int startIndex = -1;

        List<int> indexes = new List<int>();

        //INDEX WHERE CUT OCCURS
        for (int i = zonePoints.Count -1; i >= 0 ; i -= 1)
        {
            if (concurrentZone.IsPointInside(zonePoints[i]) && ! ManualPointsContain(points, zonePoints[i]))
            {
                zonePoints.RemoveAt(i);
                startIndex = i;

                for (int j = 0; j < indexes.Count; j++)
                {
                    indexes[j] = indexes[j] - 1;
                }
            }
            else
            {
                if (startIndex >= 0)
                {
                    indexes.Add(startIndex);
                    startIndex = -1;
                }
            }
        }

        if (startIndex != -1)
        {
            indexes.Add(startIndex);
        }


		// Ascending gap order, for example [2, 6].
		indexes.Reverse ();
		List<List<Vector2>> zoneTriangleCutedOne = new List<List<Vector2>> ();
        //CUT LISTS FOR TRIANGLE 1
		for (int i = 0; i < indexes.Count; i++) {
			int startFor1 = 0;
			int nbElements1 = indexes [i];
			if (i > 0) {
				startFor1 = indexes [i - 1];
				nbElements1 = indexes[i] - indexes[i -1];
			}
			zoneTriangleCutedOne.Add(zonePoints.GetRange (startFor1, nbElements1));

			if (i == 0 && indexes.Count > 1 && indexes [indexes.Count -1] < zonePoints.Count) {
				zoneTriangleCutedOne [i].InsertRange (0, zonePoints.GetRange (indexes [indexes.Count -1], zonePoints.Count - indexes [indexes.Count -1]));
			}
		}

		//CUT LISTS FOR POINTS 
		List<List<Vector2>> zonePointsInsidePointsZone = new List<List<Vector2>> ();
        //2nd STEP = keep points only if not here = on update will be here
        List<Vector2> currentPoints = null;
        // Groups the other zone's vertices that lie inside the original boundary (and are not on
        // it) into consecutive runs. A vertex outside breaks a run, while shared vertices are
        // skipped without breaking it.
        for (int i = 0; i < points.Count; i += 1)
        {
            if (!ManualPointsContain(orignalZonePoints, points[i]))
            {
                if (MeshUtils.IsPointInside(points[i], orignalZonePoints))
                {
                    if (currentPoints == null)
                    {
                        currentPoints = new List<Vector2>();
                    }
                    currentPoints.Add(points[i]);
                }
                else
                {
                    if (currentPoints != null)
                    {
                        zonePointsInsidePointsZone.Add(currentPoints);
                        currentPoints = null;
                    }
                }
            }

        }

        if (currentPoints != null)
        {
            zonePointsInsidePointsZone.Add(currentPoints);
        }

		// Several pieces and several runs mean the cut split the zone into separate parts to
		// rebuild.
		if (zoneTriangleCutedOne.Count > 1 && zonePointsInsidePointsZone.Count > 1)
		{
			List<ZoneCollisionInfo> collisions = new List<ZoneCollisionInfo> ();
			for (int i = 0; i < zoneTriangleCutedOne.Count; i++) {
				if (zoneTriangleCutedOne [i].Count == 0) {
					continue;
				}
				float dist2 = 10000000;
				float dist = 10000000;

				List<Vector2> data2 = null;
				List<Vector2> data = null;

				int indexZonePoints1 = -1;
				int indexZonePoints2 = -1;
				for (int j = 0; j < zonePointsInsidePointsZone.Count; j++) {
					if (zonePointsInsidePointsZone [j].Count == 0) {
						continue;
					}
					// For each piece, finds the run endpoint nearest its first vertex and the run
					// endpoint nearest its last vertex. The first run is oriented to end where the
					// piece starts and the second to start where the piece ends, and each is
					// recorded with its run index.
					float disttest = Vector3.Distance (zoneTriangleCutedOne [i] [0], zonePointsInsidePointsZone [j] [0]);
					float dist2test = Vector3.Distance (zoneTriangleCutedOne [i] [zoneTriangleCutedOne [i].Count - 1], zonePointsInsidePointsZone [j] [0]);

					if (disttest < dist) {
						dist = disttest;
						indexZonePoints1 = j;
						data = new List<Vector2> (zonePointsInsidePointsZone [j]);
						data.Reverse ();
					}

					if (dist2test < dist2) {
						indexZonePoints2 = j;
						dist2 = dist2test;
						data2 = new List<Vector2> (zonePointsInsidePointsZone [j]);
					}

					disttest = Vector3.Distance (zoneTriangleCutedOne [i] [0], zonePointsInsidePointsZone [j] [zonePointsInsidePointsZone [j].Count - 1]);
					dist2test = Vector3.Distance (zoneTriangleCutedOne [i] [zoneTriangleCutedOne [i].Count - 1], zonePointsInsidePointsZone [j] [zonePointsInsidePointsZone [j].Count - 1]);
					if (disttest < dist) {
						indexZonePoints1 = j;
						dist = disttest;
						data = new List<Vector2> (zonePointsInsidePointsZone [j]);
					}

					if (dist2test < dist2) {
						indexZonePoints2 = j;
						dist2 = dist2test;
						data2 = new List<Vector2> (zonePointsInsidePointsZone [j]);
						data2.Reverse ();
					}
				}
				collisions.Add (new ZoneCollisionInfo (zoneTriangleCutedOne [i], data, indexZonePoints1, data2, indexZonePoints2));
			}

			List<List<Vector2>> realZones = new List<List<Vector2>> ();
			List<int> loadedIndexes = new List<int> ();

			// A collision whose two run indices match closes on one run by itself. Otherwise it is
			// joined with the first unused collision whose end index equals its start index, and
			// their point lists are concatenated into one outline.
			for (int i = 0; i < collisions.Count; i++) {
				if (collisions [i].StartIndex == collisions [i].EndIndex) {
					List<Vector2> currentTmpZone = new List<Vector2> ();
					currentTmpZone.AddRange (collisions [i].Points);
					currentTmpZone.AddRange (collisions [i].StartPoints);

					loadedIndexes.Add (i);
					realZones.Add (currentTmpZone);
					continue;
				}
				for (int k = 0; k < collisions.Count; k++) {
					if (loadedIndexes.Contains (k)) {
						continue;
					}

					if (collisions [k].EndIndex == collisions [i].StartIndex) {
						List<Vector2> currentTmpZone = new List<Vector2> ();
						currentTmpZone.AddRange (collisions [i].StartPoints);
						currentTmpZone.AddRange (collisions [i].Points);
						currentTmpZone.AddRange (collisions [k].StartPoints);
						currentTmpZone.AddRange (collisions [k].Points);

						loadedIndexes.Add (i);
						loadedIndexes.Add (k);
						realZones.Add (currentTmpZone);
						break;
					}
				}
			}

			List<Vector2> zoneToKeep = GetZoneToKeep (realZones);
			// When no part is chosen, OwnerID 1 gets its original boundary back. The early return
			// skips the mesh rebuild and the percentage update, so other owners keep the shrunk
			// point list with the old mesh.
			if (zoneToKeep.Count <= 0) {
				if (OwnerID == 1) {
					zonePoints = orignalZonePoints;
				}
				return;
			} else {
				zonePoints = zoneToKeep;
			}
		}
		else if (zonePointsInsidePointsZone.Count > 0) {
			// A single run of the other zone's vertices is reversed and inserted at the first gap,
			// closing the boundary along the other zone's edge.
			if (indexes.Count > 0) {
				zonePointsInsidePointsZone [0].Reverse ();
				zonePoints.InsertRange (indexes [0], zonePointsInsidePointsZone [0]);
			}
		}

		//ALLWAYS TO END FOR UP ZONES WITHOUT TO WORRY ABOUT TRIANGLES
		for (int i = zonePoints.Count - 1; i >= 0; i--) {
			if (i > 0 && Vector2.Distance (zonePoints [i - 1], zonePoints [i]) > 5f) {
				zonePoints.RemoveAt (i);
			} 
		}

		Vector2[] stockpoints2 = new Vector2[zonePoints.Count];
		for (int i = 0; i < zonePoints.Count; i++) {
			stockpoints2 [i] = zonePoints [i];
		}

		GenerateZoneMesh(stockpoints2);

		// Re-snaps the stored exit to the rebuilt boundary so _indexExit stays valid for
		// GetExitPosition.
		if (_playerExitPosition != Vector3.zero) {
			SetIndexExit (_playerExitPosition);
		}

		//UPDATE POURCENTAGE
		Player p2 = ZoneManager.instance.GetPlayerByID(OwnerID);
		if (p2 != null) {
			p2.SetPercent ();
		}

    }

	/// <summary>
	/// With no recorded exit and no owner found, a random part is returned. With no recorded exit
	/// but an owner, the first part whose vertices or interior contain the owner's position is
	/// returned, or an empty list if none does. With a recorded exit, the part owning the vertex
	/// nearest it is returned, and ties go to the earlier part.
	/// </summary>
	List<Vector2> GetZoneToKeep(List<List<Vector2>> lists)
	{
		bool exitZonePosition = false;
		Vector3 computedPlayerExit = Vector3.zero;
		if (_playerExitPosition == Vector3.zero) {
			Player p = ZoneManager.instance.GetPlayerByID(OwnerID);
			if (p == null) {
				return lists [UnityEngine.Random.Range (0, lists.Count)];
			}
			computedPlayerExit = p.transform.position;
		} else {
			computedPlayerExit = _playerExitPosition;
			exitZonePosition = true;
		}



		if (!exitZonePosition)
		{
			List<Vector2> keepedList = new List<Vector2> ();
			for(int i = 0; i < lists.Count; i++){
				if (ManualPointsContain (lists [i], computedPlayerExit) || MeshUtils.IsPointInside (computedPlayerExit, lists [i])) {
					keepedList = lists [i];
					break;
				}
			}
			return keepedList;
		}

		//CONDITION VERIF
		float minDist = 10000000;
		int index = -1;

		for (int j = 0; j < lists.Count; j++) {
			for (int i = 0; i < lists [j].Count; i++) {
				float dist = Vector2.Distance (lists [j] [i], computedPlayerExit);
				if (dist < minDist) {
					index = j;
					minDist = dist;
				} 
			}
		}

		if (index == -1) {
			Debug.LogError ("GetZoneToKeep, Lists are empty : zone " + OwnerID);
			return new List<Vector2>{ };
		}
		return lists [index];
	}

    public GameObject CreateDots(Color color, int nameIndex, Vector2 position, int index)
    {
		// The dot keeps its world position when parented to the zone, and its sorting order equals
		// nameIndex. It is tracked so the next DrawZone or GenerateZoneMesh destroys it.
		GameObject o = Instantiate (Dot);
		o.transform.position = position;
		o.name = "Dot_" + nameIndex + " - " + index; 
		o.GetComponent<SpriteRenderer>().color = color;
        o.GetComponent<SpriteRenderer>().sortingOrder = nameIndex;
        o.transform.SetParent(transform);
		dots.Add (o);
		return o;
    }

    public bool IsPointInside(Vector3 aLocalPoint)
    {
		// Tests against the boundary list rather than the mesh, and z is dropped by the Vector3 to
		// Vector2 conversion.
		return MeshUtils.IsPointInside (aLocalPoint, zonePoints);
    }

	//Check collisions
	public bool PointInTriangle (Vector2 p, Vector2 p0, Vector2 p1, Vector2 p2)
	{
		// s and t are scaled barycentric weights of p, and A is twice the signed area, with all
		// three flipped so A is positive. For p0(0,0), p1(1,0), p2(0,1) and p(0.25,0.25): s = t =
		// 0.25 and A = 1, so p is inside. Points on the p0 edges count as outside, and points on
		// edge p1-p2 count as inside.
		float s = (p0.y * p2.x - p0.x * p2.y + (p2.y - p0.y) * p.x + (p0.x - p2.x) * p.y);
		float t = (p0.x * p1.y - p0.y * p1.x + (p0.y - p1.y) * p.x + (p1.x - p0.x) * p.y);

		if ((s < 0) != (t < 0))
			return false;

		float A = (-p1.y * p2.x + p0.y * (p2.x - p1.x) + p0.x * (p1.y - p2.y) + p1.x * p2.y);

		if (A < 0.0)
		{
			s = -s;
			t = -t;
			A = -A;
		}

		return s > 0 && t > 0 && (s + t) <= A;
	}

	public float GetMeshArea()
	{
		return MeshUtils.GetMeshArea (GetComponent<MeshFilter>().mesh);
	}

	/// <summary>
	/// Players currently inside, filled by OnPlayerEnter and emptied by Die. Entering twice adds a
	/// second entry, and each exit removes only one.
	/// </summary>
	private List<Player> _playersInZone = new List<Player>();

	public void OnPlayerEnter(Player p)
	{
		_playersInZone.Add (p);
	}

	public void OnPlayerExit(Player p)
	{
		if (_playersInZone.Contains (p)) {
			_playersInZone.Remove (p);
		}
	}
}
