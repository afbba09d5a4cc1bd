/*
 * Marks the guest as started, raises the local sync event and, if both players have started, the
 * start event, then pushes the new state through the client.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class RemoteServer : BaseServerImpl
    {
        public override void StartGame()
        {
            Debug.Log("RemoteServer StartGame");

            CurrentGameState.IsGuestStartedGame = true;
            ProvokeOnGameStateSyncEvent();
            SyncCurrentGameState();
        }
    }
}
