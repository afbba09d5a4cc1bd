/*
 * Lets the ball event queue on the same object run during a network game only for the Owner
 * player. On game start, Check enables the queue for the Owner and disables it for everyone else.
 * On finish or interrupt it is enabled again for every player.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Network
{
  public class NetworkEventQueueController : MonoBehaviour
  {
    BallEventsQueue queue;

    NetworkGameController networkGameController;

    // Start is called before the first frame update
    void Start()
    {
      networkGameController = GameControllerTool.NetworkGameController;
      queue = GetComponent<BallEventsQueue>();
      GameControllerTool.SubscribeToNetworkGameController(
        onGameStart: OnGameStart,
        onGameFinish: OnGameFinish,
        onGameInterrupt: OnGameInterrupt
      );
    }

    private void OnGameFinish( PlayerType arg0 )
    {
      Check();
      // Overrides what Check just set, so after a game ends the queue is active whatever the
      // player type.
      queue.IsActivated = true;
    }

    private void OnGameInterrupt()
    {
      Check();
      queue.IsActivated = true;
    }

    private void OnGameStart()
    {
      Check();
    }

    void Check()
    {
      queue.IsActivated = networkGameController.CurrentPlayerType == Ru.Mirefen.AirhockeyVR.Networking.PlayerType.Owner;
    }
  }
}
