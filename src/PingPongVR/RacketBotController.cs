/*
 * Drives the bot racket in single player. When the ball predictor publishes an array of predicted
 * flights, it picks out bot-wall hits that follow a bot-half bounce and has the RacketWaver wave
 * at that point. When anything touches the racket, it gives the ball a new velocity toward a
 * random spot in the player's target zone and moves back to BasePosition. Local and networked
 * game-controller events toggle inGame and the idle or ready pose.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.ProjectileMotionPlugin.Structs;
using Ru.Mirefen.Utility;
using UnityEngine;
using Ru.Mirefen.PingPongVR.Ball;
using Ru.Mirefen.PingPongVR.Racket;

namespace Ru.Mirefen.PingPongVR
{
    public class RacketBotController : MonoBehaviour
    {
        /// <summary>
        /// Passed unchanged, with a fixed 0.25, to the service velocity calculation in
        /// HandleCollision.
        /// </summary>
        public Vector2 ForceRange = new Vector2(6, 8);
        public Vector2 MaxHeightRange = new Vector2();
        public TargetZone ZoneOnPlayerHalf;
        /// <summary>
        /// Written by RacketBotEnergy on its ticks and scaled by distance before it is added to a
        /// wave target.
        /// </summary>
        public Vector3 PredictPositionOffset = Vector3.zero;
		public Vector3 BasePosition;

		private TransformMover transformMover;
		private RacketServeMaker serveMaker;
		private PingPongBall ball;
		private RacketWaver waver;
		private RacketIdle racketIdle;
		private RacketBotSettings settings;
		private bool inGame;

        private void Start()
        {
			this.transformMover = GetComponent<TransformMover>();
			this.serveMaker = GetComponent<RacketServeMaker>();
			this.waver = GetComponent<RacketWaver>();

			this.ball = PingPongBall.Instance;
			this.ball.Predictor.OnPredictArrayMade.AddListener( OnPredictArrayMade );
			this.ball.History.OnPlayerReturnFail += OnBallOut;

			this.racketIdle = GetComponent<RacketIdle>();
			this.settings = GetComponent<RacketBotSettings>();

			GameControllerTool.SubscribeToGameController( OnGameStart, OnPreGameStart, OnGamePause, OnGameResume, OnGameFinish, OnGameInterrupt, OnMenuOpen );
			// The same handlers are registered for the networked controller, so both game modes
			// update inGame and the pose.
			GameControllerTool.SubscribeToNetworkGameController( OnGameStart, OnPreGameStart, OnGamePause, OnGameResume, OnGameFinish, OnGameInterrupt, OnMenuOpen );
		}

        void OnMenuOpen() {
			this.inGame = false;
		}

        void OnGameInterrupt() {
			this.inGame = false;
			this.racketIdle.ToIdle();
		}

        void OnGameFinish(PlayerType arg0) {
			this.inGame = false;
			this.racketIdle.ToIdle();
		}

        void OnGameResume() {
        }

        void OnGamePause() {
        }

        void OnPreGameStart() {
			// MakeReady puts the racket in its ready pose before play is marked as running.
			this.racketIdle.MakeReady();
			this.inGame = true;
        }

        void OnGameStart() {
			this.inGame = true;
        }

        void OnBallOut()
		{
			if ( inGame )
            {
				if ( !Settings.IsMultiPlayer ) {
				}
            }
			else {
			}
		}

		void OnPredictMade(PredictResult predictResult)
		{
			if ( Settings.IsMultiPlayer ) { return; }
			if ( predictResult.EndWithCollision ) {
				PingPongQuadRaycaster quad = (PingPongQuadRaycaster) predictResult.Collisions[ predictResult.BounceCount - 1 ];
				if ( quad.Code == PingPongQuadRaycaster.RaycasterCode.BotWall ) {
					waver.MakeWaveInPosition( predictResult.EndPosition + PredictPositionOffset, settings.MoveSpeed );
				}
			}
			else {
				MoveToBase();
			}
		}


        void OnPredictArrayMade(PredictResult[] predictArray) {
            if (Settings.IsMultiPlayer) { return; }
            for (int i = 0; i < predictArray.Length; ++i) {
                PredictResult predict = predictArray[i];
                // Each prediction must have at least one collision, or this index throws.
                var firstCollisionRaycaster = predict.Collisions[0];

                // A wave is made only when prediction i first hits the bot wall and prediction i-1
                // first hits the bot half; the loop does not stop, so with several matches each
                // call is made and the last one is issued last.
                if (firstCollisionRaycaster.IsBotWall() && i > 0) {
                    PredictResult prevPredict = predictArray[i-1];
                    var prevCollisionRaycaster = prevPredict.Collisions[0];
                    if (prevCollisionRaycaster.IsBotHalf()) {
                        float distance = Vector3.Distance(transform.position, predict.EndPosition);
                        Debug.Log(distance);
                        // The offset is scaled by distance / 1.2: a target 1.2 units away gets the
                        // full offset, 0.6 units gets half and 2.4 units gets double.
                        waver.MakeWaveInPosition(predict.EndPosition + PredictPositionOffset * (distance / 1.2f), settings.MoveSpeed);
                    }
                }
            }
        }

		private void MoveToBase() {
			waver.Stop();
			transformMover.MoveTo( BasePosition, settings.MoveSpeed );
		}

		private void OnCollisionEnter( Collision collision ) {
			HandleCollision();
		}

        private void OnTriggerEnter( Collider other ) {
			HandleCollision();
		}

        /// <summary>
        /// Any collision or trigger entry counts as a hit, and the new velocity goes from the
        /// ball's current position toward GetTargetPosition.
        /// </summary>
        private void HandleCollision() {
			if (Settings.IsMultiPlayer) { return; }
			Rotation rotation = ServiceCalculationUtility.CalculateServiceVelocity( ball.Position, GetTargetPosition(), ForceRange, MaxHeightRange, 0.25f );
			ball.SetVelocity( rotation.Velocity );
            MoveToBase();
		}

		private Vector3 GetTargetPosition() {
            // The mirrored x is clamped to -1..1. E.g. a racket at x = 0.4 passes -0.4 and 1.01 -
            // 0.4 = 0.61; at |x| of 1 or more the second value is 0.01.
            var horizontalOffset = -transform.position.x * 1f;
            horizontalOffset = Mathf.Clamp(horizontalOffset, -1f, 1f);
            ZoneOnPlayerHalf.ApplyRandomPositionWithSideOffset(horizontalOffset, Mathf.Clamp(1.01f - Mathf.Abs(horizontalOffset), 0f, 1f));
            // TargetPosition is read after the zone call above has updated it.
            return ZoneOnPlayerHalf.TargetPosition;
		}
	}
}
