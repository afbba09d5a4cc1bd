/*
 * Byte-backed message codes about the opponent's serve: started, stopped or needed.
 */
namespace Ru.Mirefen.AirhockeyVR.Networking.Lobby
{
    public enum GamePlayMessage : byte
    {
        OpponentStartServe,
        OpponentStopServe,
        OpponentNeedServe
    }
}
