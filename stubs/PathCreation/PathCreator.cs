// Stand-in for the PathCreation library (Sebastian Lague's Bezier Path Creator): the component holding a path.
using System;
using UnityEngine;

namespace PathCreation
{
    public class PathCreator : MonoBehaviour
    {
        // Raised when bezierPath is set.
        public event Action pathUpdated;

        // Serialized so that Instantiate's copy keeps the path.
        [SerializeField] private BezierPath currentBezierPath;

        // Built for this component's own transform; a copy builds its own.
        [NonSerialized] private VertexPath vertexPath;

        public BezierPath bezierPath
        {
            get
            {
                return currentBezierPath;
            }
            set
            {
                currentBezierPath = value;
                vertexPath = new VertexPath(value, transform);
                if (pathUpdated != null)
                {
                    pathUpdated();
                }
            }
        }

        // The path through bezierPath in this transform (no points at all while bezierPath is unset:
        // every point asked for is then this transform's position).
        public VertexPath path
        {
            get
            {
                if (vertexPath == null || vertexPath.bezierPath != currentBezierPath || vertexPath.transform != transform)
                {
                    vertexPath = new VertexPath(currentBezierPath, transform);
                }
                return vertexPath;
            }
        }
    }
}
