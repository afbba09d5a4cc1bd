/*
 * Numbers the ball's contact and serve events from 1, so a default zero value names no event.
 */
namespace Ru.Mirefen.PingPongVR.Ball
{
    public enum BallEvent
    {
        BotHalfRaycaster = 1,
        PlayerHalfRaycaster = 2,
        PlayerRacket = 3,
        BotRacket = 4,
        TableWire = 5,
        EnvironmentCollider = 6,
        BotServe = 7,
        PlayerServe = 8
    }
}
