/*
 * Tracks the bot racket's energy. It refills to the level's MaxValue at game start and after each
 * goal, drains by each distance the TransformMover reports, and in single player recovers at
 * RestoreSpeed per second on each 30 fps tick. The resulting percentage drives the indicator and
 * sets a random offset on the bot's predicted hit position, with lower energy giving a larger
 * offset.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.PingPongVR.Racket;
using Ru.Mirefen.Utility;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket.Bot {
    public class RacketBotEnergy : MonoBehaviour {
        public RacketBotLevelApply LevelApply;
        public BotEnergyIndicator Indicator;
		public RacketBotController RacketBotController;
        
        private TransformMover mover;
        private float currentValue;

		/// <summary>
		/// This property hides the global Settings class inside this type, which is why OnTick
		/// names that class in full.
		/// </summary>
		private BotLevelStorage.EnergySettings Settings {
			get {
				return LevelApply.CurrentLevel.Energy;
			}
		}

        void Start() {
            ThirtyFPSTween.Instance.OnTickWithDeltaTime += OnTick;
			this.mover = GetComponent<TransformMover>();
			this.mover.OnApplyPosition += OnApplyPosition;
			// OnGameStart goes in the same argument slot that RacketBotController fills with its
			// pre-game-start handler, and OnGoalAction triggers the same refill.
			GameControllerTool.SubscribeToGameController( null, OnGameStart, null, null, null, null, null );
			GameController.Instance.OnGoalAction += OnGameStart;
        }

        void OnGameStart() {
			currentValue = Settings.MaxValue;
            UpdateIndicator();
            UpdateMover();
        }

        void OnApplyPosition(float distance) {
			UpdateCurrentValue( -distance );
			UpdateIndicator();
		}

        void OnTick(float deltaTime) {
            if (Ru.Mirefen.AirhockeyVR.Settings.IsMultiPlayer) { return; }
			UpdateCurrentValue( Settings.RestoreSpeed * deltaTime );
			UpdateIndicator();
			UpdateMover();
		}

        void UpdateCurrentValue(float delta) {
			currentValue += delta;
			// Clamping to 0..MaxValue makes draining below empty or restoring past full have no
			// further effect.
			currentValue = Mathf.Clamp( currentValue, 0f, Settings.MaxValue );
		}

        void UpdateIndicator() {
            float percentage = CalculatePercentage();
			Indicator.SetValue( percentage );
		}

        void UpdateMover() {
            // With percentage p the offset radius is 0.5 * (1 - p), e.g. p = 0.6 gives a random
            // point within 0.2. The Vector2 is widened to a Vector3 with z = 0.
            Vector2 randomOffset = Random.insideUnitCircle * 0.5f * (1f - CalculatePercentage());
            this.RacketBotController.PredictPositionOffset = randomOffset;
        }

        float CalculatePercentage() {
            // Clamping first makes any energy above FullTrashold give the same percentage as
            // exactly FullTrashold.
            float linearValue = Mathf.Clamp(currentValue, 0f, Settings.FullTrashold);
			return linearValue.RemapSimple( 0f, Settings.FullTrashold );
		}
	}
}
