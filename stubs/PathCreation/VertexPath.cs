// Stand-in for the PathCreation library (Sebastian Lague's Bezier Path Creator): the path as a polyline of vertices,
// answering points, rotations and closest places by distance along it. Geometry is done in the path's local space;
// points in and out are world positions, through the PathCreator's transform.
using System;
using UnityEngine;

namespace PathCreation
{
    public class VertexPath
    {
        // The vertices in the path's local space (a closed path ends with its first point again).
        public readonly Vector3[] localPoints;

        // The length of the path (in local units: world units when the PathCreator is unscaled).
        public readonly float length;

        internal readonly BezierPath bezierPath;
        internal readonly Transform transform;

        // Distance along the path at each vertex.
        private readonly float[] distances;

        public VertexPath(BezierPath bezierPath, Transform transform)
        {
            this.bezierPath = bezierPath;
            this.transform = transform;
            localPoints = bezierPath != null ? bezierPath.GetPolyline() : new Vector3[0];
            distances = new float[localPoints.Length];
            for (int i = 1; i < localPoints.Length; i++)
            {
                distances[i] = distances[i - 1] + Vector3.Distance(localPoints[i - 1], localPoints[i]);
            }
            length = localPoints.Length > 0 ? distances[localPoints.Length - 1] : 0f;
        }

        public Vector3 GetPointAtDistance(float distance, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            if (localPoints.Length == 0)
            {
                return transform.position;
            }
            float onPath = DistanceOnPath(distance, endOfPathInstruction);
            int segment = SegmentAt(onPath);
            if (segment < 0)
            {
                return transform.TransformPoint(localPoints[0]);
            }
            Vector3 start = localPoints[segment];
            Vector3 end = localPoints[segment + 1];
            float fraction = (onPath - distances[segment]) / (distances[segment + 1] - distances[segment]);
            fraction = Math.Clamp(fraction, 0f, 1f);
            return transform.TransformPoint(start + (end - start) * fraction);
        }

        // Facing along the path there: a rotation whose up points along the path (about z for a path in the xy plane).
        public Quaternion GetRotationAtDistance(float distance, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            int segment = SegmentAt(DistanceOnPath(distance, endOfPathInstruction));
            if (segment < 0)
            {
                return Quaternion.identity;
            }
            Vector3 direction = transform.TransformPoint(localPoints[segment + 1]) - transform.TransformPoint(localPoints[segment]);
            return Quaternion.FromToRotation(Vector3.up, direction);
        }

        public float GetClosestDistanceAlongPath(Vector3 worldPoint)
        {
            float closestDistance;
            ClosestLocalPoint(worldPoint, out closestDistance);
            return closestDistance;
        }

        public Vector3 GetClosestPointOnPath(Vector3 worldPoint)
        {
            float closestDistance;
            if (localPoints.Length == 0)
            {
                return transform.position;
            }
            return transform.TransformPoint(ClosestLocalPoint(worldPoint, out closestDistance));
        }

        // The distance within [0, length] that a distance along the path comes to.
        private float DistanceOnPath(float distance, EndOfPathInstruction endOfPathInstruction)
        {
            if (length <= 0f)
            {
                return 0f;
            }
            switch (endOfPathInstruction)
            {
                case EndOfPathInstruction.Loop:
                    return Repeat(distance, length);
                case EndOfPathInstruction.Reverse:
                    float doubled = Repeat(distance, 2f * length);
                    return doubled <= length ? doubled : 2f * length - doubled;
                default:
                    return Math.Clamp(distance, 0f, length);
            }
        }

        private static float Repeat(float value, float period)
        {
            float result = value % period;
            if (result < 0f)
            {
                result += period;
            }
            return Math.Min(result, period);
        }

        // The segment (index of its first vertex) holding a distance in [0, length]; -1 when no segment has a length.
        private int SegmentAt(float onPath)
        {
            for (int i = 0; i < localPoints.Length - 1; i++)
            {
                if (onPath < distances[i + 1])
                {
                    return i;
                }
            }
            for (int i = localPoints.Length - 2; i >= 0; i--)
            {
                if (distances[i + 1] > distances[i])
                {
                    return i;
                }
            }
            return -1;
        }

        // The closest point of the path to a world point, in local space, and its distance along the path.
        private Vector3 ClosestLocalPoint(Vector3 worldPoint, out float closestDistance)
        {
            closestDistance = 0f;
            if (localPoints.Length == 0)
            {
                return Vector3.zero;
            }
            Vector3 point = transform.InverseTransformPoint(worldPoint);
            Vector3 closest = localPoints[0];
            float closestSquared = (point - closest).sqrMagnitude;
            for (int i = 0; i < localPoints.Length - 1; i++)
            {
                Vector3 start = localPoints[i];
                Vector3 segment = localPoints[i + 1] - start;
                float segmentSquared = segment.sqrMagnitude;
                if (segmentSquared <= 0f)
                {
                    continue;
                }
                float fraction = Math.Clamp(Vector3.Dot(point - start, segment) / segmentSquared, 0f, 1f);
                Vector3 candidate = start + segment * fraction;
                float candidateSquared = (point - candidate).sqrMagnitude;
                if (candidateSquared < closestSquared)
                {
                    closest = candidate;
                    closestSquared = candidateSquared;
                    closestDistance = distances[i] + (distances[i + 1] - distances[i]) * fraction;
                }
            }
            return closest;
        }
    }
}
