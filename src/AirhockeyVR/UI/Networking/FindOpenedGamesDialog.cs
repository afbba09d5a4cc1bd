/*
 * A visibility-controlled dialog that holds a LocaleMatchMaking reference, with empty virtual
 * enable and disable hooks for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;
using Ru.Mirefen.AirhockeyVR.Networking.Lobby;
using Ru.Mirefen.AirhockeyVR.Networking;

namespace Ru.Mirefen.AirhockeyVR.UI.Networking
{
    public class FindOpenedGamesDialog : VisibilityBehaviour
    {
        public LocaleMatchMaking LocaleMatchMaking;

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
            
        }
    }
}
