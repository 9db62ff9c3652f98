// Claiming's geometry through Zone, Triangulator and MeshUtils, on the host's own prefabs; MeshUtils alone.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The host's scene (its BuildScene) reduced to its prefabs: a clean engine keeps only the assets,
// and the Manager prefab is what SceneManager clones for a round.
static class Arena
{
	public static GameObject ManagerPrefab()
	{
		TestWorld.Reset();
		typeof(Program).GetMethod("BuildScene", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		GameObject prefab = GameObject.Find("GameStart").GetComponent<SceneManager>().CurManger;
		TestWorld.Reset();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return prefab;
	}

	// A zone set up the way ZoneManager.SpawnPlayer does it.
	public static Zone NewZone(int owner, Vector2 offset)
	{
		Zone zone = Object.Instantiate(ZoneManager.instance.zonePrefab);
		zone.OwnerID = owner;
		zone.Radius = 3f;
		zone.Offset = offset;
		return zone;
	}

	public static float Area(MeshFilter f) { return MeshUtils.GetMeshArea(f.mesh); }
}

public class ZoneTests
{
	[Fact]
	public void TrailLoop_GrowsZoneAndRivalIsCut()
	{
		GameObject prefab = Arena.ManagerPrefab();
		prefab.GetComponent<GameManager>().IACount = 0;
		Object.Instantiate(prefab);
		Zone mine = Arena.NewZone(1, Vector2.zero);
		Zone rival = Arena.NewZone(2, new Vector2(6, 4));
		Engine.Step();
		float circle = mine.GetMeshArea();
		Assert.InRange(circle, 27.5f, 28.3f);

		// Out at (3, 0), round the corner (5, 5), back in at (0, 3): the quarter disc becomes a square.
		List<Vector2> trail = new List<Vector2> { new Vector2(2.9f, 0) };
		for (int i = 1; i <= 10; i++) trail.Add(new Vector2(3 + i * 0.2f, 0));
		for (int i = 1; i <= 10; i++) trail.Add(new Vector2(5, i * 0.5f));
		for (int i = 1; i <= 10; i++) trail.Add(new Vector2(5 - i * 0.5f, 5));
		for (int i = 1; i <= 5; i++) trail.Add(new Vector2(0, 5 - i * 0.42f));
		mine.SetPlayerExitPosition(new Vector3(2.9f, 0, 0));
		mine.DrawZone(trail);
		float grown = mine.GetMeshArea();
		Assert.InRange(grown, circle + 17.5f, circle + 18.5f);
		Assert.True(mine.IsPointInside(new Vector3(4.5f, 4.5f, 0)));
		Assert.False(mine.IsPointInside(new Vector3(-2.5f, -2.5f, 0)));
		// The claimed piece shows for half a second.
		Assert.True(mine.CreatedMesh.gameObject.activeSelf);
		Assert.InRange(Arena.Area(mine.CreatedMesh), 17.4f, 18.4f);
		Engine.Run(0.6f);
		Assert.False(mine.CreatedMesh.gameObject.activeSelf);

		// The rival loses what the new outline covers and keeps the rest.
		float overlap = 0, before = rival.GetMeshArea();
		for (float x = 3; x < 9; x += 0.05f)
			for (float y = 1; y < 7; y += 0.05f)
				if (mine.IsPointInside(new Vector3(x, y, 0)) && rival.IsPointInside(new Vector3(x, y, 0)))
					overlap += 0.05f * 0.05f;
		Assert.True(overlap > 3);
		rival.CutZone(mine);
		Assert.InRange(rival.GetMeshArea(), before - overlap - 0.4f, before - overlap + 0.4f);
		Assert.False(rival.IsPointInside(new Vector3(4.5f, 3, 0)));
		Assert.True(rival.IsPointInside(new Vector3(7, 5, 0)));
	}

	[Fact]
	public void MeshUtils_InsideAreaAndReversedNormals()
	{
		// An L of three unit squares, either winding: the notch is outside, z is ignored.
		List<Vector2> l = new List<Vector2> { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 2), new Vector2(0, 2) };
		Assert.True(MeshUtils.IsPointInside(new Vector3(0.5f, 1.5f, 7), l));
		Assert.False(MeshUtils.IsPointInside(new Vector3(1.5f, 1.5f, 0), l));
		Assert.False(MeshUtils.IsPointInside(Vector3.zero, new List<Vector2>()));
		for (int pass = 0; pass < 2; pass++)
		{
			Mesh mesh = new Mesh();
			mesh.vertices = l.ConvertAll(p => (Vector3)p).ToArray();
			mesh.triangles = new Triangulator(l.ToArray()).Triangulate();
			mesh.RecalculateNormals();
			Assert.Equal(3f, MeshUtils.GetMeshArea(mesh), 4);
			Assert.All(mesh.normals, n => Assert.Equal(-1f, n.z, 4));
			MeshUtils.ReverseNormals(mesh);
			Assert.All(mesh.normals, n => Assert.Equal(1f, n.z, 4));
			mesh.RecalculateNormals();
			Assert.All(mesh.normals, n => Assert.Equal(1f, n.z, 4));
			l.Reverse();
		}
	}
}
