/*
 * Names the two player slots, Player1 and Player2, in the root game namespace.
 */
namespace Ru.Mirefen.AirhockeyVR
{
    public enum PlayerType
    {
        Player1,
        Player2
    }
}
