// Stand-in for the A* Pathfinding Project's Path and ABPath: a computed path with its points, error flag and claims.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public List<Vector3> vectorPath;
		public bool error;
		internal int claims;

		public void Error()
		{
			error = true;
		}

		public void Claim(object o)
		{
			claims++;
		}

		public void Release(object o)
		{
			if (claims == 0) throw new ArgumentException("You are releasing a path which is not claimed at all");
			claims--;
		}
	}

	public class ABPath : Path
	{
	}
}
