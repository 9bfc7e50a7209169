/*
 * When the Player-tagged collider enters, sets the landing flag once. If the left stick is not
 * held, it starts StraightDown by name.
 */
using UnityEngine;

public class StartLandDetector : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (StickmanController.bIsLanding == false && coll.tag == "Player")
        {
            Debug.Log("LANDED");

            StickmanController.bIsLanding = true;
            if (LeftControlStick.instance.bIsControlled == false)
            {
                StickmanController.instance.StartCoroutine("StraightDown");
            }
        }
    }
}
