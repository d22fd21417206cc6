using System;
using UnityEngine;


namespace PathCreation.Examples
{
	// Abstract base class for creating tools that live in the scene and require a reference to a path.
	[ExecuteInEditMode]
	public abstract class PathSceneTool : MonoBehaviour
	{
		public PathCreator pathCreator;
		public bool autoUpdate = true;
		public event Action onDestroyed;

		/// <summary>
		/// Dereferences pathCreator without a check, so it must be assigned first.
		/// </summary>
		protected VertexPath path
		{
			get
			{
				return pathCreator.path;
			}
		}

		/// <summary>
		/// Lets other scripts force the subclass to regenerate.
		/// </summary>
		public void TriggerUpdate()
		{
			PathUpdated();
		}

		protected virtual void OnDestroy()
		{
			// Listeners are notified when this tool is destroyed.
			if (onDestroyed != null)
			{
				onDestroyed();
			}
		}

		protected abstract void PathUpdated();
	}
}
