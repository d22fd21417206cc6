using UnityEngine;

namespace PathCreation.Examples
{
	// Use this component to create a path from an array of transforms (waypoints)
	[RequireComponent(typeof(PathCreator))]
	public class GeneratePathExample : MonoBehaviour {
		public Transform[] waypoints;
		public bool closedLoop = true;

		void Start () {
			// An empty waypoint array leaves the PathCreator's current path unchanged.
			if (waypoints.Length > 0) {
				// Create a new bezier path from the waypoints.
				BezierPath bezierPath = new BezierPath(waypoints, closedLoop, PathSpace.xyz);
				// Replaces the creator's bezier path with one through the waypoints in array
				// order.
				GetComponent<PathCreator>().bezierPath = bezierPath;
			}
		}
	}
}
