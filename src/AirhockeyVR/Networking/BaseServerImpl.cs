/*
 * Server subclass whose helpers set CurrentGameState.WasherOwner to a given player, the owner or
 * the guest, then call ProvokeOnGameStateSyncEvent and SyncCurrentGameState in that order.
 * StartGame is an empty virtual hook for subclasses.
 */
using UnityEngine;


namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class BaseServerImpl : Server
    {

        public virtual void StartGame()
        {
        }

        public void SwitchWasherOwner(Player newWasherOwner)
        {
            CurrentGameState.WasherOwner = newWasherOwner;
            ProvokeOnGameStateSyncEvent();
            SyncCurrentGameState();
        }

        public void SetOwnerAsWasherOwner()
        {
            CurrentGameState.WasherOwner = Player.Owner;
            ProvokeOnGameStateSyncEvent();
            SyncCurrentGameState();
        }

        public void SetGuestAsWasherOwner()
        {
            CurrentGameState.WasherOwner = Player.Guest;
            ProvokeOnGameStateSyncEvent();
            SyncCurrentGameState();
        }

    }
}
