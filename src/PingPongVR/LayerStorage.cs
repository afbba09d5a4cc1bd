/*
 * Looks up the Ball and Racket layer numbers by name once, in Start, and exposes them through a
 * static Instance. NameToLayer returns -1 for a name not defined in the project.
 */
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
  public class LayerStorage : MonoBehaviour
  {
    public int BallLayer { get; private set; }
    public int RacketLayer { get; private set; }
    public static LayerStorage Instance { get; private set; }
    
    private void Awake()
    {
      Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
      BallLayer = LayerMask.NameToLayer( "Ball" );
      RacketLayer = LayerMask.NameToLayer( "Racket" );
    }

  }
}
