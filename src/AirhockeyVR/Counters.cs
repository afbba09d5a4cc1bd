/*
 * Shows the counters' canvas group at full alpha while a game runs and restores its scene-set
 * alpha otherwise. Start records that alpha, then registers the same callback set with both
 * SubscribeToGameController and SubscribeToNetworkGameController.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class Counters : MonoBehaviour
    {
        public CanvasGroup TargetCanvasGroup;
        private float startAlpha;

        public void OnGameStart()
        {
            TargetCanvasGroup.alpha = 1;
        }

        public void OnGamePause()
        {
            TargetCanvasGroup.alpha = startAlpha;
        }

        /// <summary>
        /// This overload takes a PlayerType, so OnGamePause fits callback slots that pass one. The
        /// argument is ignored.
        /// </summary>
        public void OnGamePause(PlayerType winner)
        {
            OnGamePause();
        }

        private void Start()
        {
            startAlpha = TargetCanvasGroup.alpha;
            GameControllerTool.SubscribeToGameController(
                OnGameStart, null, OnGamePause, OnGameStart, OnGamePause, OnGamePause, null
            );
            GameControllerTool.SubscribeToNetworkGameController(
                OnGameStart, null, OnGamePause, OnGameStart, OnGamePause, OnGamePause, null
            );
        }
    }
}
