/*
 * Logs the world distance between two assigned transforms on every Update, in edit mode too, while
 * both are set.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    [ExecuteInEditMode]
    public class DistanceDebug : MonoBehaviour
    {
        public Transform Target1;
        public Transform Target2;

    	void Update () {
            if(Target1 != null && Target2 != null)
            {
                Debug.Log(Vector3.Distance(Target1.position, Target2.position));
            }
    	}
    }
}
