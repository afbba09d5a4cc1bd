/*
 * Draws predicted ball paths on the LineRenderer components found under this object. Awake
 * collects them, tints each with the matching entry of Colors and publishes the component as the
 * static Instance. Every Render call clears all lines before drawing, so only the latest
 * prediction is shown.
 */
using Ru.Mirefen.PingPongVR.Ball;
using Ru.Mirefen.ProjectileMotionPlugin.Structs;
using Ru.Mirefen.ProjectileMotionPlugin.Utility;
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ru.Mirefen.PingPongVR.Ball
{
    public class PredictorLineRenderer : MonoBehaviour {
        public static PredictorLineRenderer Instance {get; private set;}
        public Color[] Colors;
        private LineRenderer[] lines;

        public void Clear() {
            foreach(LineRenderer line in lines) {
                LineRendererUtility.ClearWay(line);
            }
        }

        public void Render(Vector3[] wayPoint) {
            Clear();
            LineRendererUtility.RenderWay(lines[0], wayPoint);
        }

        /// <summary>
        /// Path i goes to line i, so wayPoints must not hold more entries than there are lines;
        /// lines past the path count stay cleared.
        /// </summary>
        public void Render(List<Vector3[]> wayPoints) {
            Clear();
            for (int i = 0; i < wayPoints.Count(); ++i) {
                LineRendererUtility.RenderWay(lines[i], wayPoints[i]);
            }
        }

        private void Awake() {
            InitLines();
            Instance = this;
        }

        private void Start() {
            Clear();
        }

        private void InitLines() {
            // GetComponentsInChildren also includes a LineRenderer on this object itself, and
            // Colors needs at least as many entries as the returned array, or indexing throws.
            lines = GetComponentsInChildren<LineRenderer>();
            for (int i = 0; i < lines.Length; i++) {
                lines[i].SetColors(Colors[i], Colors[i]);
            }
        }
    }
}
