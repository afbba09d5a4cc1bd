/*
 * Gives callers one entry point to the game controllers: CurrentStatus reads the status from the
 * networked controller when Settings.IsMultiPlayer is set, and from the local GameController
 * otherwise. The subscribe and unsubscribe pairs attach or detach optional callbacks on either
 * controller's events. Each public method reads the controller singleton once and passes each
 * event and callback to a private helper that skips null callbacks, so a caller names only the
 * events it needs. The helpers take the events by ref, which the language allows only for fields,
 * so the controllers' events must stay fields.
 */
using Ru.Mirefen.AirhockeyVR.Game;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class GameControllerTool
    {
        /// <summary>
        /// Checks if it is online game or not and returns corresponding are appopriate
        /// </summary>
        public static GameStatus CurrentStatus
        {
            get
            {
                // The branch is chosen on every read, so a change of Settings.IsMultiPlayer takes
                // effect at the next read; the chosen singleton must already exist or the read
                // throws.
                if (Settings.IsMultiPlayer)
                {
                    return NetworkGameControllerBehaviour.Instance.GameController.CurrentStatus;
                }
                return GameController.Instance.CurrentStatus;
            }
        }

        /// <summary>
        /// Unlike CurrentStatus, this ignores Settings.IsMultiPlayer and always goes through the
        /// network behaviour's singleton.
        /// </summary>
        public static NetworkGameController NetworkGameController { get { return NetworkGameControllerBehaviour.Instance.GameController; } }

        public static void SubscribeToGameController
            (UnityAction onGameStart = null,
            UnityAction onPreGameStart = null,
            UnityAction onGamePause = null,
            UnityAction onGameResume = null,
            UnityAction<PlayerType> onGameFinish = null,
            UnityAction onGameInterrupt = null,
            UnityAction onMenuOpen = null
            )
        {
            // GameController.Instance must be non-null here, since every helper call dereferences
            // one of its events.
            var gameController = GameController.Instance;

            CheckAndAddListener(ref gameController.OnGameStart, ref onGameStart);
            CheckAndAddListener(ref gameController.OnPreGameStart, ref onPreGameStart);
            CheckAndAddListener(ref gameController.OnGamePause, ref onGamePause);
            CheckAndAddListener(ref gameController.OnGameResume, ref onGameResume);
            CheckAndAddListener(ref gameController.OnGameInterrupt, ref onGameInterrupt);
            CheckAndAddListener(ref gameController.OnGameFinish, ref onGameFinish);
            CheckAndAddListener(ref gameController.OnMenuOpen, ref onMenuOpen);
        }

        /// <summary>
        /// Pass the same delegate instances that were given to SubscribeToGameController; a new
        /// lambda with the same body is a different delegate, so RemoveListener finds nothing to
        /// remove.
        /// </summary>
        public static void UnSubscribeFromGameController
            (UnityAction onGameStart = null,
            UnityAction onPreGameStart = null,
            UnityAction onGamePause = null,
            UnityAction onGameResume = null,
            UnityAction<PlayerType> onGameFinish = null,
            UnityAction onGameInterrupt = null,
            UnityAction onMenuOpen = null
            )
        {
            var gameController = GameController.Instance;
            CheckAndRemoveListener(ref gameController.OnGameStart, ref onGameStart);
            CheckAndRemoveListener(ref gameController.OnPreGameStart, ref onPreGameStart);
            CheckAndRemoveListener(ref gameController.OnGamePause, ref onGamePause);
            CheckAndRemoveListener(ref gameController.OnGameResume, ref onGameResume);
            CheckAndRemoveListener(ref gameController.OnGameInterrupt, ref onGameInterrupt);
            CheckAndRemoveListener(ref gameController.OnGameFinish, ref onGameFinish);
            CheckAndRemoveListener(ref gameController.OnMenuOpen, ref onMenuOpen);
        }

        /// <summary>
        /// Mirrors SubscribeToGameController but attaches to the events on
        /// NetworkGameControllerBehaviour.Instance itself rather than on its GameController
        /// property, so that behaviour's singleton must exist.
        /// </summary>
        public static void SubscribeToNetworkGameController
            (
            UnityAction onGameStart = null,
            UnityAction onPreGameStart = null,
            UnityAction onGamePause = null,
            UnityAction onGameResume = null,
            UnityAction<PlayerType> onGameFinish = null,
            UnityAction onGameInterrupt = null,
            UnityAction onMenuOpen = null
            )
        {
            var gameController = NetworkGameControllerBehaviour.Instance;

            CheckAndAddListener(ref gameController.OnGameStart, ref onGameStart);
            CheckAndAddListener(ref gameController.OnPreGameStart, ref onPreGameStart);
            CheckAndAddListener(ref gameController.OnGamePause, ref onGamePause);
            CheckAndAddListener(ref gameController.OnGameResume, ref onGameResume);
            CheckAndAddListener(ref gameController.OnGameInterrupt, ref onGameInterrupt);
            CheckAndAddListener(ref gameController.OnGameFinish, ref onGameFinish);
            CheckAndAddListener(ref gameController.OnMenuOpen, ref onMenuOpen);
        }

        public static void UnSubscribeFromNetworkGameController
            (UnityAction onGameStart = null,
            UnityAction onPreGameStart = null,
            UnityAction onGamePause = null,
            UnityAction onGameResume = null,
            UnityAction<PlayerType> onGameFinish = null,
            UnityAction onGameInterrupt = null,
            UnityAction onMenuOpen = null
            )
        {
            var gameController = NetworkGameControllerBehaviour.Instance;
            CheckAndRemoveListener(ref gameController.OnGameStart, ref onGameStart);
            CheckAndRemoveListener(ref gameController.OnPreGameStart, ref onPreGameStart);
            CheckAndRemoveListener(ref gameController.OnGamePause, ref onGamePause);
            CheckAndRemoveListener(ref gameController.OnGameResume, ref onGameResume);
            CheckAndRemoveListener(ref gameController.OnGameInterrupt, ref onGameInterrupt);
            CheckAndRemoveListener(ref gameController.OnGameFinish, ref onGameFinish);
            CheckAndRemoveListener(ref gameController.OnMenuOpen, ref onMenuOpen);
        }

        /// <summary>
        /// A null action is ignored rather than passed on, which is what lets every parameter of
        /// the public methods default to null.
        /// </summary>
        private static void CheckAndRemoveListener(ref UnityEvent targetEvent, ref UnityAction targetAction)
        {
            if (targetAction != null)
            {
                targetEvent.RemoveListener(targetAction);
            }
        }

        /// <summary>
        /// Generic overload for events typed as a subclass of UnityEvent&lt;T&gt;, such as
        /// OnGameFinish with PlayerType; ref needs the exact field type, so P carries that subclass
        /// while T is inferred from the action.
        /// </summary>
        private static void CheckAndRemoveListener<T, P>(ref P targetEvent, ref UnityAction<T> targetAction)
            where P : UnityEvent<T>
        {
            if (targetAction != null)
            {
                targetEvent.RemoveListener(targetAction);
            }
        }

        private static void CheckAndAddListener(ref UnityEvent targetEvent, ref UnityAction targetAction)
        {
            if (targetAction != null)
            {
                targetEvent.AddListener(targetAction);
            }
        }

        /// <summary>
        /// Like the other adders, this does no duplicate check of its own, so subscribing the same
        /// action twice hands it to AddListener twice.
        /// </summary>
        private static void CheckAndAddListener<T, P>(ref P targetEvent, ref UnityAction<T> targetAction)
            where P : UnityEvent<T>
        {
            if (targetAction != null)
            {
                targetEvent.AddListener(targetAction);
            }
        }
    }
}
