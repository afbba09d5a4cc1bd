// Stand-in for the engine's LayerMask: a bit mask of layers, plus the project's layer-name table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        static readonly Dictionary<int, string> layerNames = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" },
        };

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // The index of the named layer, or -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            foreach (var pair in layerNames)
                if (pair.Value == layerName) return pair.Key;
            return -1;
        }

        // Not an engine member: the host uses it to name the project's layers (index 0..31).
        public static void SetLayerName(int index, string name)
        {
            if (index < 0 || index > 31) throw new ArgumentOutOfRangeException(nameof(index));
            if (string.IsNullOrEmpty(name)) layerNames.Remove(index);
            else layerNames[index] = name;
        }
    }
}
