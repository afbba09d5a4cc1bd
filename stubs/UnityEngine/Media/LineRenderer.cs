// Stand-in for the engine's LineRenderer: nothing is drawn; it holds its points, colours and widths
// as the scripts set them, with GetPosition and the start/end values to read them back.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public Color startColor { get; private set; } = Color.white;

        public Color endColor { get; private set; } = Color.white;

        public float startWidth { get; private set; } = 1f;

        public float endWidth { get; private set; } = 1f;

        /// <summary>Growing keeps the points there are and adds points at the origin.</summary>
        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        /// <summary>Sets the first points from the array, as many as the line has.</summary>
        public void SetPositions(Vector3[] newPositions)
        {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }
}
