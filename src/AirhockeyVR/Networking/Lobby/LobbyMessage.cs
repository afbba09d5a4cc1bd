/*
 * Byte-backed lobby message codes: a notify, a game request and its cancellation.
 */
namespace Ru.Mirefen.AirhockeyVR.Networking.Lobby
{
    public enum LobbyMessage : byte
    {
        Notify,
        GameRequest,
        CancelGameRequest
    }
}
