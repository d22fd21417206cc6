using UnityEngine;

namespace PathCreation.Examples
{
	public class PathFollower : MonoBehaviour
	{
		public PathCreator pathCreator;
		public EndOfPathInstruction endOfPathInstruction;
		public float speed = 5;
		public float distanceTravelled;

		protected virtual void Start()
		{
			// Only a pathCreator set before Start gets subscribed. One assigned later is still
			// followed, but path changes are not tracked.
			if (pathCreator != null)
			{
				// Subscribed to the pathUpdated event so that we're notified if the path changes during the game
				pathCreator.pathUpdated += OnPathChanged;
			}
		}

		protected virtual void Update()
		{
			if (pathCreator != null)
			{
				distanceTravelled += speed * Time.deltaTime;
				// endOfPathInstruction is passed along so the path decides what a distance past
				// its length means.
				transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, endOfPathInstruction);
				transform.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, endOfPathInstruction);
			}
		}

		protected virtual void OnDestroy()
		{
			if (pathCreator != null)
			{
				// Unsubscribe so a path that outlives this follower does not call back into it.
				pathCreator.pathUpdated -= OnPathChanged;
			}
		}

		// If the path changes during the game, update the distance travelled so that the follower's position on the new path
		// is as close as possible to its position on the old path
		protected void OnPathChanged()
		{
			distanceTravelled = pathCreator.path.GetClosestDistanceAlongPath(transform.position);
		}
	}
}
