using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Unity3D.SimplyAStar
{
    /// <summary>
    /// A* search over a map of hexagonal cells lying on the ground (the XZ plane). The path runs through the centres
    /// of the cells between the start and the end cell, and ends at the end point itself.
    /// </summary>
    public class Pathfinding : IPathFinder
    {
        /// <summary>
        /// The distance between the centres of neighbouring cells.
        /// </summary>
        private const float CELL_SIZE = 0.5f;
        private const int MAX_SEARCHED_CELLS = 20000;

        /// <summary>
        /// The grid is shifted so that no cell centre lies on the world origin, which the run behaviours take for
        /// "no destination".
        /// </summary>
        private static readonly Vector3 GridOrigin = new Vector3(CELL_SIZE / 2f, 0f, CELL_SIZE / 2f);

        private static readonly int[,] Neighbours = { { 1, 0 }, { 1, -1 }, { 0, -1 }, { -1, 0 }, { -1, 1 }, { 0, 1 } };

        public Pathfinding(PathfinderType type)
        {
            Path = new List<Vector3>();
        }

        public List<Vector3> Path { get; private set; }

        public void FindPath(Vector3 start, Vector3 end, Action<bool> pathSet)
        {
            Path.Clear();
            var startCell = ToCell(start);
            var endCell = ToCell(end);

            var cameFrom = new Dictionary<Tuple<int, int>, Tuple<int, int>>();
            var cost = new Dictionary<Tuple<int, int>, int> { { startCell, 0 } };
            var open = new PriorityQueue<Tuple<int, int>, int>();
            open.Enqueue(startCell, Distance(startCell, endCell));
            bool found = false;
            while (open.Count > 0 && cost.Count < MAX_SEARCHED_CELLS)
            {
                var cell = open.Dequeue();
                if (cell.Equals(endCell))
                {
                    found = true;
                    break;
                }
                for (int i = 0; i < 6; i++)
                {
                    var next = Tuple.Create(cell.Item1 + Neighbours[i, 0], cell.Item2 + Neighbours[i, 1]);
                    int nextCost = cost[cell] + 1;
                    if (!cost.ContainsKey(next) || nextCost < cost[next])
                    {
                        cost[next] = nextCost;
                        cameFrom[next] = cell;
                        open.Enqueue(next, nextCost + Distance(next, endCell));
                    }
                }
            }

            if (found)
            {
                Path.Add(end);
                for (var cell = endCell; cameFrom.ContainsKey(cell) && !cameFrom[cell].Equals(startCell); )
                {
                    cell = cameFrom[cell];
                    Path.Insert(0, ToPosition(cell, end.y));
                }
            }
            pathSet(found);
        }

        /// <summary>
        /// The axial coordinates of the cell (pointy-topped) holding the point.
        /// </summary>
        private static Tuple<int, int> ToCell(Vector3 point)
        {
            point -= GridOrigin;
            float q = (Mathf.Sqrt(3f) / 3f * point.x - point.z / 3f) / (CELL_SIZE / Mathf.Sqrt(3f));
            float r = (2f / 3f * point.z) / (CELL_SIZE / Mathf.Sqrt(3f));
            // Rounds the cube coordinates (q, r, -q-r) to the nearest cell.
            float s = -q - r;
            int rq = Mathf.RoundToInt(q), rr = Mathf.RoundToInt(r), rs = Mathf.RoundToInt(s);
            float dq = Mathf.Abs(rq - q), dr = Mathf.Abs(rr - r), ds = Mathf.Abs(rs - s);
            if (dq > dr && dq > ds)
            {
                rq = -rr - rs;
            }
            else if (dr > ds)
            {
                rr = -rq - rs;
            }
            return Tuple.Create(rq, rr);
        }

        private static Vector3 ToPosition(Tuple<int, int> cell, float y)
        {
            float size = CELL_SIZE / Mathf.Sqrt(3f);
            return GridOrigin + new Vector3(size * Mathf.Sqrt(3f) * (cell.Item1 + cell.Item2 / 2f), y, size * 1.5f * cell.Item2);
        }

        private static int Distance(Tuple<int, int> a, Tuple<int, int> b)
        {
            int dq = a.Item1 - b.Item1, dr = a.Item2 - b.Item2;
            return (Math.Abs(dq) + Math.Abs(dr) + Math.Abs(dq + dr)) / 2;
        }
    }
}
