/*
 * Moves the object forever back and forth along the waypoints with DOTween. When the object is
 * selected, it draws the waypoints as fading red spheres.
 */
using DG.Tweening;
using UnityEngine;

public class Duck : MonoBehaviour
{
    public Vector3[] WayPoint;
    public float Speed = 10;

    // Use this for initialization
    private void Start()
    {
        // SetSpeedBased makes Speed a rate in units per second rather than a tween duration. A
        // loop count of -1 repeats endlessly, and Yoyo reverses direction at each end.
        transform.DOPath(WayPoint, Speed, pathType: PathType.CatmullRom, pathMode: PathMode.Full3D, gizmoColor: Color.red)
            .SetSpeedBased()
            .SetLookAt(0.01f)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.Linear);
    }

    private void OnDrawGizmosSelected()
    {
        // Nothing is drawn for zero or one waypoint.
        if (WayPoint.Length > 1)
        {
            Gizmos.color = Color.red;
            for (int i = 0; i < WayPoint.Length; i++)
            {
                Vector3 p = WayPoint[i];
                var c = Color.red;
                // Alpha falls with the index, so four points get 1, 0.75, 0.5 and 0.25.
                c.a = 1 - i * 1f / WayPoint.Length;
                Gizmos.color = c;
                Gizmos.DrawSphere(p, 0.025f);
            }
        }
    }
}
