/*
 * Names the game's states: menu, starting, in play, paused and ending.
 */
namespace Ru.Mirefen.AirhockeyVR.Game
{
    public enum GameStatus
    {
        Menu, GameStarting, Game, Pause, GameEnding
    }
}
