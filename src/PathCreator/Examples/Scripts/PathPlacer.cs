/*
 * Rebuilds a row of prefab copies along the path each time the path reports an update, first
 * clearing holder's children and then spawning copies at fixed distance steps.
 */
using UnityEngine;

namespace PathCreation.Examples
{
	// Places copies of a prefab along the path at even spacing.
	[ExecuteInEditMode]
	public class PathPlacer : PathSceneTool
	{

		public GameObject prefab;
		public GameObject holder;
		public float spacing = 3;

		const float minSpacing = .1f;


		void Generate()
		{
			if (pathCreator != null && prefab != null && holder != null)
			{
				DestroyObjects();

				VertexPath path = pathCreator.path;

				// Clamping to 0.1 keeps the loop advancing; with length 10 and spacing 3, copies
				// land at 0, 3, 6 and 9.
				spacing = Mathf.Max(minSpacing, spacing);
				float dst = 0;

				while (dst < path.length)
				{
					Vector3 point = path.GetPointAtDistance(dst);
					Quaternion rot = path.GetRotationAtDistance(dst);
					Instantiate(prefab, point, rot, holder.transform);
					dst += spacing;
				}
			}
		}

		void DestroyObjects()
		{ 
			int numChildren = holder.transform.childCount;
			// Walks children from last to first because each immediate destroy shifts the later
			// indices.
			for (int i = numChildren - 1; i >= 0; i--)
			{
				DestroyImmediate(holder.transform.GetChild(i).gameObject, false);
			}
		}

		protected override void PathUpdated()
		{
			if (pathCreator != null)
			{
				Generate();
			}
		}
	}
}
