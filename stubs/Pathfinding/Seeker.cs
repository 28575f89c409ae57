// Stand-in for the A* Pathfinding Project's Seeker: answers each StartPath on a later frame with a straight ABPath from start to end.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Seeker : MonoBehaviour
	{
		public OnPathDelegate pathCallback;

		Path path;
		int answerFrame = -1;

		// A request still pending is dropped, as the original cancels it.
		public Path StartPath(Vector3 start, Vector3 end)
		{
			path = new ABPath { vectorPath = new List<Vector3> { start, end } };
			answerFrame = Time.frameCount + 1;
			return path;
		}

		public bool IsDone()
		{
			return answerFrame < 0;
		}

		public Path GetCurrentPath()
		{
			return path;
		}

		void Update()
		{
			if (answerFrame < 0 || Time.frameCount < answerFrame) return;
			answerFrame = -1;
			if (pathCallback != null) pathCallback(path);
		}
	}
}
