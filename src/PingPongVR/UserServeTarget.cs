/*
 * The serve target marker: a TargetIndicator reachable through a static Instance set in Awake.
 */
using Ru.Mirefen.PingPongVR.Ball;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
  public class UserServeTarget : TargetIndicator
  {
    public static UserServeTarget Instance { get; private set; }

    private void Awake()
    {
      Instance = this;
    }
  }

}
