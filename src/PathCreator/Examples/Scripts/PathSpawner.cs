/*
 * For each spawn point, clones the path prefab at that point's pose, clones a follower bound to
 * it, and parents the path under the point.
 */
using UnityEngine;

namespace PathCreation.Examples
{
	public class PathSpawner : MonoBehaviour
	{
		public PathCreator pathPrefab;
		public PathFollower followerPrefab;
		public Transform[] spawnPoints;

		void Start()
		{
			foreach (Transform point in spawnPoints)
			{
				PathCreator path = Instantiate(pathPrefab, point.position, point.rotation);
				PathFollower follower = Instantiate(followerPrefab);

				follower.pathCreator = path;

				path.transform.parent = point;
			}
		}
	}
}
