using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket {
    public class LookAtBall : MonoBehaviour {
        Transform pingPongBallTransform;

        void Update()
        {
			if ( transform.position.x < pingPongBallTransform.position.x ) {
				var v0 = this.transform.rotation.eulerAngles;
				v0.z = 0f;
				transform.rotation = Quaternion.Euler( v0 );
			} else {
				var v1 = this.transform.rotation.eulerAngles;
				v1.z = (transform.position.x - pingPongBallTransform.position.x) * 180f;
				transform.rotation = Quaternion.Euler( v1 );
			}
        }

        void Start()
        {
			this.pingPongBallTransform = Ball.PingPongBall.Instance.transform;
        }
    }
}
