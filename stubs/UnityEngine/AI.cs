// Stand-in for the Unity engine's navigation: a walkable triangulation the host adds, sampling, paths and agents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        /// <summary>
        /// Only vertices are filled; Unity's triangulation also gives indices and areas.
        /// </summary>
        public Vector3 position;
    }

    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
    }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        static List<Vector3> vertices = new List<Vector3>();
        static List<int> indices = new List<int>();
        static List<int> island = new List<int>();

        /// The host adds walkable triangles (area 0); triangles sharing a vertex are connected.
        public static void AddTriangles(Vector3[] triangleVertices, int[] triangleIndices)
        {
            int first = vertices.Count;
            vertices.AddRange(triangleVertices);
            indices.AddRange(triangleIndices.Select(i => i + first));
            island = Enumerable.Range(0, indices.Count / 3).ToList();
            for (bool merged = true; merged;)
            {
                merged = false;
                for (int a = 0; a < island.Count; a++)
                    for (int b = 0; b < island.Count; b++)
                        if (island[a] < island[b] && Touch(a, b))
                        {
                            island[b] = island[a];
                            merged = true;
                        }
            }
        }
        static bool Touch(int a, int b)
        {
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    if (vertices[indices[a * 3 + i]] == vertices[indices[b * 3 + j]])
                        return true;
            return false;
        }
        internal static void Clear()
        {
            vertices.Clear();
            indices.Clear();
            island.Clear();
        }

        public static NavMeshTriangulation CalculateTriangulation()
        {
            return new NavMeshTriangulation { vertices = vertices.ToArray() };
        }

        /// The nearest point on the mesh within maxDistance; the mesh is all area 0, so the mask must hold 1.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            int triangle;
            hit = new NavMeshHit();
            if ((areaMask & 1) == 0 || !Nearest(sourcePosition, maxDistance, out hit.position, out triangle))
                return false;
            return true;
        }
        internal static bool Nearest(Vector3 p, float maxDistance, out Vector3 best, out int triangle)
        {
            best = Vector3.zero;
            triangle = -1;
            float bestDistance = maxDistance;
            for (int t = 0; t < indices.Count / 3; t++)
            {
                Vector3 q = Closest(p, vertices[indices[t * 3]], vertices[indices[t * 3 + 1]], vertices[indices[t * 3 + 2]]);
                float d = Vector3.Distance(p, q);
                if (d <= bestDistance)
                {
                    bestDistance = d;
                    best = q;
                    triangle = t;
                }
            }
            return triangle >= 0;
        }
        internal static int Island(Vector3 p)
        {
            Vector3 q;
            int t;
            return Nearest(p, 0.5f, out q, out t) ? island[t] : -1;
        }
        static Vector3 Closest(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 ab = b - a, ac = c - a, ap = p - a;
            float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
            if (d1 <= 0 && d2 <= 0) return a;
            Vector3 bp = p - b;
            float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
            if (d3 >= 0 && d4 <= d3) return b;
            float vc = d1 * d4 - d3 * d2;
            if (vc <= 0 && d1 >= 0 && d3 <= 0) return a + ab * (d1 / (d1 - d3));
            Vector3 cp = p - c;
            float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
            if (d6 >= 0 && d5 <= d6) return c;
            float vb = d5 * d2 - d1 * d6;
            if (vb <= 0 && d2 >= 0 && d6 <= 0) return a + ac * (d2 / (d2 - d6));
            float va = d3 * d6 - d5 * d4;
            if (va <= 0 && d4 - d3 >= 0 && d5 - d6 >= 0) return b + (c - b) * ((d4 - d3) / (d4 - d3 + d5 - d6));
            float denom = 1 / (va + vb + vc);
            return a + ab * (vb * denom) + ac * (vc * denom);
        }
    }

    /// An enabled agent walks straight toward its destination at its speed each frame.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 velocity { get; private set; }
        public Vector3 destination { get; private set; }
        bool hasDestination;

        /// <summary>
        /// Always returns true, unlike Unity, which returns false when the request fails, as when
        /// the agent is not on a NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }
        /// Complete when both ends lie on the same connected part of the mesh.
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            // No corners and never PathPartial: a target on another part of the mesh gives
            // PathInvalid, where Unity gives a partial path toward the nearest reachable point.
            int from = NavMesh.Island(transform.position), to = NavMesh.Island(targetPosition);
            path.status = from >= 0 && from == to ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid;
            return path.status == NavMeshPathStatus.PathComplete;
        }
        internal override void Advance(float deltaTime)
        {
            velocity = Vector3.zero;
            if (!enabled || isStopped || !hasDestination || deltaTime <= 0)
                return;
            Vector3 from = transform.position;
            // Goes in a straight line that may leave the mesh, at full speed at once and without
            // turning, where Unity's agent follows the mesh, accelerates and rotates toward its
            // heading.
            transform.position = Vector3.MoveTowards(from, destination, speed * deltaTime);
            velocity = (transform.position - from) / deltaTime;
        }
    }
}
