/*
 * Swings the tail every frame from a curve sampled over a one-second cycle. Also draws the swim
 * zone and the waypoints as gizmos.
 */
using Ru.Mirefen.Utility;
using UnityEngine;
using UnityEngine.Events;

namespace Ru.Mirefen.PingPongVR
{
  public class Fish : MonoBehaviour
  {
    public Transform BodyTransform;
    public Transform TailTransform;
    public AnimationCurve TailRotation;
    public AnimationCurve LeapAmplitude;
    public Bounds Zone;
    public Vector3[] WayPoints;
    float moveSpeed = 3f;

    private void Update()
    {
      // The fractional part of the time is used as the phase: at Time.time 12.25 the curve is
      // sampled at 0.25, so only the 0..1 span of TailRotation's time axis is ever read.
      var time = Time.time % 1;
      UpdateBody( time );
      UpdateTail( time );
    }

    private void UpdateTail( float time )
    {
      // The curve value is applied as a local yaw angle in degrees.
      var rotation = TailRotation.Evaluate( time );
      TailTransform.localRotation = Quaternion.Euler( 0, rotation, 0 );
    }

    private void UpdateBody( float time )
    {
    }

    private void OnDrawGizmos()
    {
      BoundsTool.DebugBounds( Zone, Color.red );
      foreach ( var wayPoint in WayPoints )
      {
        Gizmos.DrawCube( wayPoint, Vector3.one * 0.3f );
      }
    }
  }
}
