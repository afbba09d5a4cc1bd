/*
 * Turns ball contacts into queue events, using the name of the object that was hit. Solid
 * collisions and trigger contacts both go through Handle. Handle pushes a BallEvent into
 * BallEventsQueue when the name equals an enum member name.
 */
using System;
using System.Linq;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Ball.History.EventSource
{
  /// <summary>
  /// Добавляет событие удара о разные объекты в очередь с целью сохранить поздний удар
  /// </summary>
  public class BallCollisionEventSource : MonoBehaviour
  {
    BallEventsQueue queue;
    string[] bounceObjectNames;

    // Start is called before the first frame update
    void Start()
    {
      queue = BallEventsQueue.Instance;
      // Cached once, since the names change only when the enum changes.
      bounceObjectNames = Enum.GetNames( typeof( BallEvent ) );
    }

    private void OnCollisionEnter( Collision collision )
    {
      Handle( collision.gameObject );
    }

    private void OnTriggerEnter( Collider other )
    {
      Handle( other.gameObject, true );
    }

    private void Handle( GameObject target, bool isTrigger = false )
    {
      var name = target.name;
      // The match is exact and case-sensitive, so a renamed object, or one carrying Unity's
      // "(Clone)" suffix, raises no event.
      if ( bounceObjectNames.Contains( name ) )
      {
        var ballEvent = Ru.Mirefen.AirhockeyVR.Tools.ParseEnum<BallEvent>( name );
        queue.ProvokeEvent( ballEvent );

      }
      else
      {
        Debug.Log( "BounceObject doesn't contains" );
      }
    }
  }
}
