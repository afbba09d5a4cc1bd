/*
 * Declares byte-backed networking enums: the player's side, owner or guest, and the start-game
 * request and confirm commands.
 */
using Ru.Mirefen.SocketMessagingV2;
using Ru.Mirefen.AirhockeyVR.Networking.Lobby;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public enum PlayerType : byte
    {
        Owner,
        Guest
    }

    public enum NetworkCommand : byte
    {
        StartGameRequest,
        StartGameConfirm,
    }
}
