/*
 * Each frame sets the racket's z roll from its x offset to the ball, keeping the x and y angles.
 * While the ball has the greater x the roll is zero; otherwise it is 180 degrees per unit of
 * difference, e.g. 0.5 units gives 90 degrees.
 */
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket {
    public class LookAtBall : MonoBehaviour {
        Transform pingPongBallTransform;

        void Update()
        {
			if ( transform.position.x < pingPongBallTransform.position.x ) {
				var eulerAngles = this.transform.rotation.eulerAngles;
				eulerAngles.z = 0f;
				transform.rotation = Quaternion.Euler( eulerAngles );
			} else {
				var eulerAngles = this.transform.rotation.eulerAngles;
				eulerAngles.z = (transform.position.x - pingPongBallTransform.position.x) * 180f;
				transform.rotation = Quaternion.Euler( eulerAngles );
			}
        }

        void Start()
        {
			this.pingPongBallTransform = Ball.PingPongBall.Instance.transform;
        }
    }
}
