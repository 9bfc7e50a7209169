/*
 * Any 2D collider entering starts the rider's animated jump unless one already happened.
 */
using UnityEngine;

public class StartJumpDetector : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (StickmanController.bDidJump == false)
        {
            StickmanController.instance.jumpActionWithAnimation();
        }
    }
}
