/*
 * Count holds a player's score; the two subclasses add which player owns it, the multiplayer one
 * typed by the networking PlayerType.
 */
using Ru.Mirefen.AirhockeyVR.Networking;

namespace Ru.Mirefen.AirhockeyVR.Game
{
    public abstract class PlayerData
    {
        public int Count { get; set; }
    }

    public class SinglePlayerData : PlayerData
    {
        public PlayerType Player { get; set; }
    }

    public class MultiPlayerData : PlayerData
    {
        public Networking.PlayerType Player { get; set; }
    }
}
