// Stand-in for UnityEngine.LayerMask (Unity engine): a 32-bit layer bit mask plus the layer name table.
// Stand-in only: LayerMask.SetLayerName lets the host name the user layers 8..31 (there is no tag manager).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        private static readonly string[] layerNames = CreateBuiltInNames();

        private static string[] CreateBuiltInNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.m_Mask = intVal;
            return m;
        }

        // Stand-in only: names user layer 'layer' (8..31); null or "" clears it.
        public static void SetLayerName(int layer, string name)
        {
            if (layer < 8 || layer > 31)
                throw new ArgumentOutOfRangeException("layer", "Only user layers 8..31 can be named.");
            layerNames[layer] = string.IsNullOrEmpty(name) ? null : name;
        }

        // Index of the named layer, or -1.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++)
                if (layerNames[i] == layerName) return i;
            return -1;
        }

        // Bit mask of the named layers; unknown names are skipped.
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException("layerNames");
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }

        public override string ToString() { return m_Mask.ToString(); }
    }
}
