/*
 * Shows the fields of the first Server found in the scene in a UI Text and refreshes the text on
 * each state sync.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class ServerDebugger : MonoBehaviour
    {
        public Text DebugText;

        void Start()
        {
            // The one-second delay lets Server.Start create CurrentGameState before Init reads it.
            Invoke("Init", 1f);
        }

        void Init()
        {
            Server localServer = FindObjectOfType<Server>();
            localServer.OnGameStateSync.AddListener(Apply);

            Apply(localServer.CurrentGameState);
        }

        void Apply(Server.GameState gameState)
        {
            // Booleans and the WasherOwner enum print through ToString, as True/False and
            // Owner/Guest.
            string text = string.Format("Owner Count = {0}\n", gameState.OwnerCount);
            text += string.Format("Guest Count = {0}\n", gameState.GuestCount);
            text += string.Format("WasherOwner {0}\n", gameState.WasherOwner);
            text += string.Format("IsOwnerStartedGame {0}\n", gameState.IsOwnerStartedGame);
            text += string.Format("IsGuestStartedGame {0}\n", gameState.IsGuestStartedGame);

            DebugText.text = text;
        }
    }
}
