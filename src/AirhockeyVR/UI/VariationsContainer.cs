/*
 * Holds the inspector-defined variants and an index to the current one.
 */
using System.Linq;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class VariationsContainer : MonoBehaviour
    {
        [System.Serializable]
        public class Variant
        {
            public string Text;

            public Sprite Icon;

            public string MetaData;
        }

        public Variant[] Variants;
        int index;

        public Variant CurrentVariant
        {
            get
            {
                return Variants[index];
            }
        }

        public void Next()
        {
            index++;
            // The index wraps around: with three variants, index 2 steps to 3 and then to 0.
            index %= Variants.Length;
        }

        public void EstablishCurrentByMetaData(string metaData)
        {
            var indx = Variants.ToList().FindIndex(x => x.MetaData == metaData);
            // FindIndex returns -1 when no metadata matches exactly, and the clamp turns that into
            // the first variant.
            index = Mathf.Clamp(indx, 0, Variants.Length);

        }
    }
}
