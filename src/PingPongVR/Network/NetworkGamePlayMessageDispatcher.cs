/*
 * Exchanges serve-related gameplay messages with the other player through NetworkMotionController.
 * The Notify methods send a message to the peer, and each received message raises the matching
 * local event. Start must run before any Notify call, because that is where the controller is
 * taken.
 */
using System;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.AirhockeyVR.Networking.Lobby;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Network
{
  public class NetworkGamePlayMessageDispatcher : MonoBehaviour
  {
    /// <summary>
    /// Starting from empty lambdas lets the events be raised with no subscriber and no null check.
    /// Because these are public fields, assigning with = replaces existing subscribers.
    /// </summary>
    public System.Action OnOpponentStartServe = () => { };
    public System.Action OnOpponentStopServe = () => { };
    public System.Action OnINeedServe = () => { };

    private NetworkMotionController motionController;

    public static NetworkGamePlayMessageDispatcher Instance { get; set; }

    public void NotifyIStartServe()
    {
      motionController.SendGamePlayMessage( GamePlayMessage.OpponentStartServe );
    }

    public void NotifyIStopServe()
    {
      motionController.SendGamePlayMessage( GamePlayMessage.OpponentStopServe );
    }

    public void NotifyOpponentNeedServe()
    {
      motionController.SendGamePlayMessage( GamePlayMessage.OpponentNeedServe );
    }

    private void Awake()
    {
      Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
      motionController = NetworkMotionController.Instance;
      motionController.OnReceiveGamePlayMessage += OnReceiveGamePlayMessage;
    }

    void OnReceiveGamePlayMessage( GamePlayMessage gamePlayMessage )
    {
      // Values not listed here fall through and are ignored.
      switch ( gamePlayMessage )
      {
        // The peer sends OpponentNeedServe through NotifyOpponentNeedServe, so on this side it
        // means this player must serve.
        case GamePlayMessage.OpponentNeedServe:
          OnINeedServe();
          break;
        case GamePlayMessage.OpponentStartServe:
          OnOpponentStartServe();
          break;
        case GamePlayMessage.OpponentStopServe:
          OnOpponentStopServe();
          break;
      }
    }
  }

}
