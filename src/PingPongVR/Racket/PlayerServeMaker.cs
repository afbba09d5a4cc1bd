/*
 * Runs the player's gaze-driven serve as a stage machine. MakeServe enters BallPlacement, where
 * the ball follows the gaze over the placement quad; when a calm-gaze tracker completes, the stage
 * moves to PositionTarget, where the gaze picks a target on the player's half and the resulting
 * serve path is previewed. Completing the second tracker enters MakeHit, which launches the ball
 * and raises the PlayerServe event. InterruptServe returns to NoServing from any stage, and each
 * stage setter switches indicators, raycaster visuals, prompt UI and the racket offset together.
 */
using Ru.Mirefen.PingPongVR.Ball;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;
using Ru.Mirefen.ProjectileMotionPlugin;
using Ru.Mirefen.ProjectileMotionPlugin.Structs;
using Ru.Mirefen.ProjectileMotionPlugin.Utility;
using Ru.Mirefen.Utility;
using Ru.Mirefen.Utility.Math.Raycast;
using Ru.Mirefen.Utility.UI;
using UnityEngine;
using System.Linq;

namespace Ru.Mirefen.PingPongVR.Racket
{

    public class PlayerServeMaker : MonoBehaviour
    {

        private const string SelectServicePositionMessage = "select_service_position";
        private const string SelectServiceDirectionMessage = "select_service_direction";

        private GazeAnalyzer gazeAnalyzer;
        private PingPongBall ball;
        private LineRenderer pathLineRenderer;
        private PlayerMover playerMover;
        /// <summary>
        /// Built from RaycastersForUserServe, so the player wall is left out of both the velocity
        /// calculation and the bounce preview.
        /// </summary>
        private IRaycastable[] raycasters;

        private BallPlacementIndicator ballPlacementIndicator;

        private CalmGazeEventTracker ballPlacementGazeEventTracker;
        private CalmGazeEventTracker positionTargetGazeEventTracker;

        private VisualizedPingPongQuadRaycaster playerHalfRaycaster;
        private VisualizedPingPongQuadRaycaster playerBallPlacementRaycaster;

        private UserServeTarget userServeTarget;

        /// <summary>
        /// The velocity is recomputed every PositionTarget frame, and the value from the last frame
        /// before the tracker fires is the one launched.
        /// </summary>
        private Vector3 calculatedVelocity;
        /// <summary>
        /// Set during BallPlacement, then reused as the held ball position in PositionTarget and as
        /// the launch point in MakeHit.
        /// </summary>
        private Vector3 calculatedBallPosition;

        private GameObject selectServicePositionUI;
        private GameObject selectServiceDirectionUI;

        public enum Stage
        {
            NoServing,
            BallPlacement,
            PositionTarget,
            MakeHit
        }

        /// <summary>
        /// Starts at NoServing, the enum's default, so Update does nothing until MakeServe is
        /// called.
        /// </summary>
        public Stage CurrentStage { get; private set; }

        public bool IsServing
        {
            get
            {
                return (CurrentStage != Stage.NoServing);
            }
        }

        public void MakeServe()
        {
            SetBallPlacementMode();
        }

        public void InterruptServe()
        {
            SetNoServingMode();
        }

        #region Regular Methods

        private void Start()
        {
            playerMover = GetComponent<PlayerMover>();
            gazeAnalyzer = GazeAnalyzer.Instance;
            ball = PingPongBall.Instance;

            ballPlacementIndicator = BallPlacementIndicator.Instance;
            userServeTarget = UserServeTarget.Instance;

            pathLineRenderer = ball.PathLineRenderer;

            // Cast converts the stored raycaster type to IRaycastable, the element type the
            // prediction utilities take here.
            raycasters = QuadRaycasterStorage.Instance.RaycastersForUserServe.Cast<IRaycastable>().ToArray();
            playerHalfRaycaster = QuadRaycasterStorage.Instance.PlayerHalfServeRaycaster;
            playerBallPlacementRaycaster = QuadRaycasterStorage.Instance.PlayerBallPlacementRaycaster;

            selectServicePositionUI = GameObject.Find("SelectServicePositionUI");
            selectServiceDirectionUI = GameObject.Find("SelectServiceDirectionUI");

            // Both prompts must be active in the scene at Start for GameObject.Find to locate
            // them; only the stage setters show them again.
            selectServicePositionUI.SetActive(false);
            selectServiceDirectionUI.SetActive(false);
        }

        private void Update()
        {
            if (CurrentStage == Stage.BallPlacement)
            {
                HandleBallPlacementMode();
            }
            else if (CurrentStage == Stage.PositionTarget)
            {
                HandlePositionTargetMode();
            }
        }

        #endregion

        #region Stage Handler

        private void HandleBallPlacementMode()
        {
            // select service position
            RaycastResult raycastResult = playerBallPlacementRaycaster.Raycast(playerMover.GazeRay);
            // Reads the ray PlayerMover stored in its latest Update, so the serve follows the gaze
            // only while that mover is active.
            Vector3 targetPosition;
            if (raycastResult.IsIntersected)
            {
                targetPosition = playerMover.GazeRay.origin + playerMover.GazeRay.direction * raycastResult.Enter;
            }
            else
            {
                // On a miss, the probe is placed along the gaze at the ball's current distance
                // from the eye, then snapped to the nearest point of the quad; e.g. a ball 1.2
                // units away gives a probe 1.2 units down the ray.
                float distanceToCurrentCalculateBallPosition = Vector3.Distance(calculatedBallPosition, playerMover.GazeRay.origin);
                targetPosition = playerMover.GazeRay.origin + playerMover.GazeRay.direction * distanceToCurrentCalculateBallPosition;
                targetPosition = playerBallPlacementRaycaster.ClosestPoint(targetPosition);
            }

            // Stored so the next frame's miss fallback and later stages start from this point.
            calculatedBallPosition = targetPosition;
            ball.Position = calculatedBallPosition;
            ballPlacementIndicator.Position = calculatedBallPosition;

            // The tracker is updated after the point moves; on completion it calls
            // OnBallPlacementAction, which switches the stage.
            ballPlacementGazeEventTracker.Update();
        }

        private void HandlePositionTargetMode()
        {
            RaycastResult raycastResult = playerHalfRaycaster.Raycast(playerMover.GazeRay);
            Vector3 targetPosition;
            if (raycastResult.IsIntersected)
            {
                targetPosition = playerMover.GazeRay.origin + playerMover.GazeRay.direction * raycastResult.Enter;
            }
            else
            {
                // Same miss fallback as placement, using the target marker's distance from the
                // eye.
                float distanceToCurrentMark = Vector3.Distance(userServeTarget.Position, playerMover.GazeRay.origin);
                targetPosition = playerMover.GazeRay.origin + playerMover.GazeRay.direction * distanceToCurrentMark;
                targetPosition = playerHalfRaycaster.ClosestPoint(targetPosition);
            }

            userServeTarget.Position = targetPosition;

            // select service direction
            ball.Position = calculatedBallPosition;

            calculatedVelocity = ServiceCalculationUtility.UserServeVelocity(ball.Position, targetPosition, raycasters);

            // Predicting with the same raycasters as the velocity calculation makes the drawn path
            // match the serve that would be launched.
            PredictResult predictResult = ProjectilePredictor.PredictWithBounce(ball.Position, calculatedVelocity, raycasters);
            LineRendererUtility.RenderWay(pathLineRenderer, predictResult.WayPoints);

            positionTargetGazeEventTracker.Update();
        }

        #endregion

        #region Change Stages

        private void SetBallPlacementMode()
        {
            CurrentStage = Stage.BallPlacement;

            // visual
            ballPlacementIndicator.Visibility = true;
            userServeTarget.Visibility = false;
            playerHalfRaycaster.Visible = false;
            playerBallPlacementRaycaster.Visible = true;
            playerMover.UseOffset = true;
            
            LineRendererUtility.ClearWay(pathLineRenderer);

            ball.OnStartServe();

            selectServicePositionUI.SetActive(true);
            selectServiceDirectionUI.SetActive(false);

            // A new tracker is created on each entry, so progress from an earlier serve does not
            // carry over.
            ballPlacementGazeEventTracker = new CalmGazeEventTracker(gazeAnalyzer,
                            OnBallPlacementAction,
                            OnBallPlacementTickAction,
                            2f,
                            10f,
                            0.075f,
                            1f
            );

        }

        private void SetPositionTargetMode()
        {
            CurrentStage = Stage.PositionTarget;

            LineRendererUtility.ClearWay(pathLineRenderer);

            // visual
            ballPlacementIndicator.Visibility = false;
            userServeTarget.Visibility = true;
            playerHalfRaycaster.Visible = true;
            playerBallPlacementRaycaster.Visible = false;
            playerMover.UseOffset = true;

            selectServicePositionUI.SetActive(false);
            selectServiceDirectionUI.SetActive(true);

            // gaze event tracker
            positionTargetGazeEventTracker = new CalmGazeEventTracker(gazeAnalyzer,
                            OnPositionTargetAction,
                            OnPositionTargetTickAction,
                            2f,
                            10f,
                            0.075f,
                            1f
            );
        }

        private void SetMakeHitMode()
        {
            // The order matters: OnPreStopServe, then the stage change and hiding, then the ball
            // is placed and launched, then OnStopServe, and the PlayerServe event is raised last.
            ball.OnPreStopServe();
            CurrentStage = Stage.MakeHit;

            LineRendererUtility.ClearWay(pathLineRenderer);

            // visual
            ballPlacementIndicator.Visibility = false;
            userServeTarget.Visibility = false;
            playerHalfRaycaster.Visible = false;
            playerBallPlacementRaycaster.Visible = false;
            playerMover.UseOffset = false;

            selectServicePositionUI.SetActive(false);
            selectServiceDirectionUI.SetActive(false);

            // Ball
            ball.Position = calculatedBallPosition;
            // Launches from the placed point with the velocity from the final PositionTarget
            // frame.
            ball.MakeReturn(calculatedBallPosition, calculatedVelocity);

            ball.OnStopServe();

			BallEventsQueue.Instance.ProvokeEvent(BallEvent.PlayerServe);
		}

        private void SetNoServingMode()
        {
            // The same stop calls as MakeHit are made but without launching, and they run even if
            // no serve was in progress.
            ball.OnPreStopServe();
            CurrentStage = Stage.NoServing;

            LineRendererUtility.ClearWay(pathLineRenderer);

            // visual
            ballPlacementIndicator.Visibility = false;
            userServeTarget.Visibility = false;
            playerHalfRaycaster.Visible = false;
            playerBallPlacementRaycaster.Visible = false;
            playerMover.UseOffset = false;

            ball.OnStopServe();

            selectServicePositionUI.SetActive(false);
            selectServiceDirectionUI.SetActive(false);

            // Each tracker stays null until its stage is first entered, hence the checks before
            // Interrupt.
            if (ballPlacementGazeEventTracker != null)
            {
                ballPlacementGazeEventTracker.Interrupt();
            }
            if (positionTargetGazeEventTracker != null)
            {
                positionTargetGazeEventTracker.Interrupt();
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The tick actions pass the tracker's progress to the placement indicator or target
        /// marker, while the completion actions below advance the stage.
        /// </summary>
        void OnBallPlacementTickAction(float value)
        {
            ballPlacementIndicator.SetValue(value);
        }

        void OnPositionTargetTickAction(float value)
        {
            userServeTarget.SetValue(value);
        }

        void OnBallPlacementAction()
        {
            SetPositionTargetMode();
        }

        void OnPositionTargetAction()
        {
            SetMakeHitMode();
        }
        #endregion
    }

}
