// Stand-in for A* Pathfinding's Seeker, Path and OnPathDelegate: with no graph a path is the straight segment from start to end.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public List<Vector3> vectorPath;
		public bool error;
		OnPathDelegate callback;
		internal int frame = Time.frameCount;

		internal Path(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			vectorPath = new List<Vector3> { start, end };
			this.callback = callback;
		}

		public void BlockUntilCalculated()
		{
			Deliver();
		}

		// The callback is called once: at the Seeker's next update, or at once when blocking.
		internal void Deliver()
		{
			OnPathDelegate c = callback;
			callback = null;
			if (c != null) c(this);
		}
	}

	public class Seeker : MonoBehaviour
	{
		readonly List<Path> pending = new List<Path>();

		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			Path p = new Path(start, end, callback);
			pending.Add(p);
			return p;
		}

		// A path asked for during a step is ready at the next step.
		void Update()
		{
			List<Path> ready = pending.FindAll(p => p.frame < Time.frameCount);
			pending.RemoveAll(p => p.frame < Time.frameCount);
			foreach (Path p in ready) p.Deliver();
		}
	}
}
