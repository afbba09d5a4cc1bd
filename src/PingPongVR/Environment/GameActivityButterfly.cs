/*
 * Keeps a butterfly parked at its spawn point between games and lets it fly during play. When a
 * local or networked game starts, it rises TakeOffDistance straight up and then hands control to
 * the Butterfly component. When a game finishes or is interrupted, it returns to the spawn point,
 * and Butterfly is disabled on arrival.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.Utility;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Environment
{
  /// <summary>
  /// Настройка бабочек в окружении
  /// </summary>
  public class GameActivityButterfly : MonoBehaviour
  {
    Butterfly butterfly;
    TransformMover transformMover;
    Vector3 startPoint, takeOffPoint;
    public float TakeoffSpeed = 1f, TakeOffDistance = 1;

    /// <summary>
    /// Butterfly is disabled first so it stays still until the first game start. Both points are
    /// fixed here from the scene position.
    /// </summary>
    private void Awake()
    {
      butterfly = GetComponent<Butterfly>();
      StopButterflyMoving();
      transformMover = GetComponent<TransformMover>();
      startPoint = transform.position;
      takeOffPoint = startPoint + Vector3.up * TakeOffDistance;
    }

    // Start is called before the first frame update
    void Start()
    {
      GameControllerTool.SubscribeToGameController(
        onGameStart: OnGameStart,
        onGameFinish: OnGameFinish,
        onGameInterrupt: OnGameInterrupt
      );

      GameControllerTool.SubscribeToNetworkGameController(
        onGameStart: OnGameStart,
        onGameFinish: OnGameFinish,
        onGameInterrupt: OnGameInterrupt
      );
    }

    void OnGameInterrupt()
    {
      Landing();
    }

    private void OnGameFinish(PlayerType arg0)
    {
      Landing();
    }

    private void OnGameStart()
    {
      TakeOff();
    }

    /// <summary>
    /// The delay equals the travel time reported by TransformMover, so Butterfly takes over only
    /// after the rise ends. Invoke calls methods by name, so renaming StartButterflyMoving or
    /// StopButterflyMoving silently stops these calls.
    /// </summary>
    private void TakeOff()
    {
      float time = transformMover.TimeToReach(takeOffPoint, TakeoffSpeed);
      transformMover.MoveTo(takeOffPoint, TakeoffSpeed);
      Invoke("StartButterflyMoving", time);
    }

    /// <summary>
    /// Returns at the take-off speed and disables Butterfly only once the travel time has passed.
    /// </summary>
    private void Landing()
    {
      float time = transformMover.TimeToReach(startPoint, TakeoffSpeed);
      transformMover.MoveTo(startPoint, TakeoffSpeed);
      CancelInvoke("StartButterflyMoving");
      Invoke("StopButterflyMoving", time);
    }

    private void StartButterflyMoving()
    {
      butterfly.enabled = true;
    }

    private void StopButterflyMoving()
    {
      butterfly.enabled = false;
    }
  }

}
