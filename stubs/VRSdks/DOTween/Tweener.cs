// Stand-in for DOTween's path tweener: moves a transform along a path of straight segments (or a
// Catmull-Rom curve through the waypoints) at an even pace, once or in loops, optionally facing a
// point a little ahead on the path. The path starts at the transform's position when the tween
// first runs, as DOTween's path tweens do.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        private const int CurveSubdivisions = 10;

        private readonly Transform target;
        private readonly Vector3[] wayPoints;
        private readonly float durationOrSpeed;
        private readonly PathType pathType;
        private bool isSpeedBased;
        private bool isLookAt;
        private float lookAhead;
        private int loops = 1;
        private LoopType loopType;
        private List<Vector3> points;
        private float[] distances;
        private float length;
        private float duration;
        private float elapsed;

        internal Tweener(Transform target, Vector3[] wayPoints, float durationOrSpeed, PathType pathType)
        {
            this.target = target;
            this.wayPoints = wayPoints;
            this.durationOrSpeed = durationOrSpeed;
            this.pathType = pathType;
        }

        /// <summary>The duration given to DOPath becomes a speed in units per second.</summary>
        public Tweener SetSpeedBased()
        {
            isSpeedBased = true;
            return this;
        }

        /// <summary>The transform faces the point lookAhead (a share of the whole path) ahead of it.</summary>
        public Tweener SetLookAt(float lookAhead)
        {
            isLookAt = true;
            this.lookAhead = lookAhead;
            return this;
        }

        /// <summary>Plays the path loops times (-1: forever); Yoyo runs every second loop backwards.</summary>
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        /// <summary>Linear is the only ease the scripts use, and the pace along the path here is always even.</summary>
        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        /// <summary>Moves the target on by deltaTime; false once the tween is over or its target is destroyed.</summary>
        internal bool Advance(float deltaTime)
        {
            if (target == null)
            {
                return false;
            }
            if (points == null)
            {
                BuildPath();
            }
            if (duration <= 0f)
            {
                Apply(1f, false);
                return false;
            }
            elapsed += deltaTime;
            var finished = loops >= 0 && elapsed >= duration * loops;
            var loop = finished ? loops - 1 : (int)(elapsed / duration);
            var share = finished ? 1f : (elapsed - loop * duration) / duration;
            var backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            Apply(backwards ? 1f - share : share, backwards);
            return !finished;
        }

        private void BuildPath()
        {
            var nodes = new List<Vector3> { target.position };
            nodes.AddRange(wayPoints);
            points = pathType == PathType.CatmullRom ? CatmullRom(nodes) : nodes;
            distances = new float[points.Count];
            for (var i = 1; i < points.Count; i++)
            {
                distances[i] = distances[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            }
            length = distances[points.Count - 1];
            duration = isSpeedBased ? length / durationOrSpeed : durationOrSpeed;
        }

        private static List<Vector3> CatmullRom(List<Vector3> nodes)
        {
            var result = new List<Vector3>();
            var last = nodes.Count - 1;
            for (var i = 0; i < last; i++)
            {
                var p0 = nodes[System.Math.Max(i - 1, 0)];
                var p1 = nodes[i];
                var p2 = nodes[i + 1];
                var p3 = nodes[System.Math.Min(i + 2, last)];
                for (var step = 0; step < CurveSubdivisions; step++)
                {
                    var t = (float)step / CurveSubdivisions;
                    result.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t)));
                }
            }
            result.Add(nodes[last]);
            return result;
        }

        private void Apply(float share, bool backwards)
        {
            var distance = share * length;
            var position = PointAt(distance);
            target.position = position;
            if (!isLookAt)
            {
                return;
            }
            var ahead = (backwards ? -lookAhead : lookAhead) * length;
            var direction = PointAt(distance + ahead) - position;
            if (direction.magnitude < 1e-5f)
            {
                // At the path's end there is nothing ahead: keep facing the way it came.
                direction = position - PointAt(distance - ahead);
            }
            if (direction.magnitude >= 1e-5f)
            {
                target.rotation = Quaternion.LookRotation(direction);
            }
        }

        private Vector3 PointAt(float distance)
        {
            distance = Mathf.Clamp(distance, 0f, length);
            for (var i = 1; i < points.Count; i++)
            {
                if (distance <= distances[i])
                {
                    var segment = distances[i] - distances[i - 1];
                    return segment > 0f ? Vector3.Lerp(points[i - 1], points[i], (distance - distances[i - 1]) / segment) : points[i];
                }
            }
            return points[points.Count - 1];
        }
    }
}
