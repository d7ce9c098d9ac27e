// Stand-in for the Unity engine: LayerMask and the project's layer table.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        /// <summary>Layer names by index: Unity's built-in layers plus the project's Ground and IgnoreCollision.</summary>
        private static readonly string[] LayerNames = CreateLayerNames();

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            for (int layer = 0; layer < LayerNames.Length; layer++)
            {
                if (LayerNames[layer] == layerName)
                {
                    return layer;
                }
            }
            return -1;
        }

        private static string[] CreateLayerNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Ground";
            names[16] = "IgnoreCollision";
            return names;
        }
    }
}
