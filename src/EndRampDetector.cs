/*
 * When the Player enters this trigger while grounded, marks the stickman airborne and starts its
 * StraightUp coroutine.
 */
using UnityEngine;

public class EndRampDetector : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D coll) {
        
		if (!StickmanController.bIsAir) {
			if (coll.tag == "Player") {
                StickmanController.bIsAir = true;
                StickmanController.bPassedAir = true;

                StickmanController.instance.StartCoroutine ("StraightUp");
			}
		}
	}
}
