// Stand-in for the PhysSound plugin's PhysSoundObject, which plays an object's impact sounds while
// enabled. The scripts only turn it on and off.
using UnityEngine;

namespace PhysSound
{
    public class PhysSoundObject : MonoBehaviour
    {
    }
}
