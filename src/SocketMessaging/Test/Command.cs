/*
 * Byte-backed test commands: StartGame, StopGame and ControlWasher.
 */
namespace Ru.Mirefen.SocketMessaging.Test
{
    public enum Command : byte
    {
        StartGame,
        StopGame,
        ControlWasher
    }
}
