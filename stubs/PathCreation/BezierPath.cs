// Stand-in for the PathCreation library (Sebastian Lague's Bezier Path Creator): the path's control points.
// Straight segments between the points (no curves); the points are taken when the path is constructed and never
// change, so Instantiate's copies can share one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathCreation
{
    [Serializable]
    public class BezierPath
    {
        [SerializeField] private Vector3[] points;
        [SerializeField] private bool isClosed;

        // The path through the points' positions (in PathSpace.xy z becomes 0, in PathSpace.xz y becomes 0).
        // A closed path also joins the last point to the first.
        public BezierPath(IEnumerable<Transform> points, bool isClosed, PathSpace space)
        {
            if (points == null)
            {
                throw new ArgumentNullException(nameof(points));
            }
            List<Vector3> positions = new List<Vector3>();
            foreach (Transform point in points)
            {
                Vector3 position = point.position;
                if (space == PathSpace.xy)
                {
                    position = new Vector3(position.x, position.y, 0f);
                }
                else if (space == PathSpace.xz)
                {
                    position = new Vector3(position.x, 0f, position.z);
                }
                positions.Add(position);
            }
            this.points = positions.ToArray();
            this.isClosed = isClosed;
        }

        // The polyline in the path's local space: the points, then the first again when the path is closed.
        internal Vector3[] GetPolyline()
        {
            Vector3[] source = points ?? new Vector3[0];
            bool addFirst = isClosed && source.Length > 1;
            Vector3[] polyline = new Vector3[source.Length + (addFirst ? 1 : 0)];
            Array.Copy(source, polyline, source.Length);
            if (addFirst)
            {
                polyline[source.Length] = source[0];
            }
            return polyline;
        }
    }
}
