/*
 * Extension methods that tell which table half or wall a raycast target is. They read the code of
 * the PingPongQuadRaycaster behind the interface.
 */
using Ru.Mirefen.Utility.Math.Raycast;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
  public static class IRaycastableExtension
  {
    public static PingPongQuadRaycaster.RaycasterCode Code( this IRaycastable raycastable )
    {
      // The explicit cast throws InvalidCastException for any implementation that is not a
      // PingPongQuadRaycaster.
      return ( (PingPongQuadRaycaster)raycastable ).Code;
    }

    public static bool IsBotHalf( this IRaycastable raycastable )
    { 
      return raycastable.Code() == PingPongQuadRaycaster.RaycasterCode.BotHalf;
    }

    public static bool IsPlayerHalf( this IRaycastable raycastable )
    {
      return raycastable.Code() == PingPongQuadRaycaster.RaycasterCode.PlayerHalf;
    }

    public static bool IsBotWall( this IRaycastable raycastable )
    {
      return raycastable.Code() == PingPongQuadRaycaster.RaycasterCode.BotWall;
    }
  }
}
