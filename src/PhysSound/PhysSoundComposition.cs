/*
 * Keeps a running sum and count of float values for one key so an average can be taken. Also maps
 * an index to one of three sound type names, with range checks.
 */
namespace PhysSound
{
    public class PhysSoundComposition
    {
        public int KeyIndex;

        public float Value;
        public int Count; // Used to average composition

        public PhysSoundComposition(int key)
        {
            KeyIndex = key;
        }

        public void Reset()
        {
            Value = 0;
            Count = 0;
        }

        public void Add(float val)
        {
            Value += val;
            Count++;
        }

        /// <summary>
        /// Divides the sum by the number of Add calls since the last Reset, so adding 1 and 3 gives
        /// 2. If nothing was added, 0f/0 gives NaN instead of throwing.
        /// </summary>
        public float GetAverage()
        {
            return Value/Count;
        }
    }

    public class PhysSoundTypeList
    {
        public PhysSoundTypeList()
        {

        }

        public static string[] PhysSoundTypes = {"Hard", "Soft", "Other"};

        /// <summary>
        /// Any index outside 0..2 returns string.Empty instead of throwing; index 1 returns "Soft".
        /// </summary>
        public static string GetKey(int index)
        {
            if (index >= PhysSoundTypes.Length || index < 0)
                return string.Empty;

            return PhysSoundTypes[index];
        }

        /// <summary>
        /// Uses the same bounds test as GetKey, so a true result means GetKey returns a real name.
        /// </summary>
        public static bool HasKey(int index)
        {
            if( index >= PhysSoundTypes.Length || index < 0 )
                return false;

            return true;
        }
    }
}
