/*
 * Reads or toggles, for the whole physics scene, whether the ball and racket layers collide. It
 * needs LayerStorage to have finished Start; before that, both layer numbers are 0.
 */
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
  public class LayerCollisionManager
  {
    public static bool BallRacketIgnore
    {
      get { return Physics.GetIgnoreLayerCollision( LayerStorage.Instance.BallLayer, LayerStorage.Instance.RacketLayer ); }
      set { Physics.IgnoreLayerCollision( LayerStorage.Instance.BallLayer, LayerStorage.Instance.RacketLayer, value ); }
    }
  }

}
