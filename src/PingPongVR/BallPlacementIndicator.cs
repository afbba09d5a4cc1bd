/*
 * A TargetIndicator reachable through a static Instance set in Awake; if several exist, the last
 * one to awake wins.
 */
using Ru.Mirefen.Tools;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
  public class BallPlacementIndicator : TargetIndicator
  {
    public static BallPlacementIndicator Instance { get; private set; }

    private void Awake()
    {
      Instance = this;
    }
  }
}
