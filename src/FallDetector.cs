/*
 * Grades the stickman's landing when it touches this collider after being airborne. Awake stores
 * the angle meter rotation for the saved level. On the first contact after flight, the stickman's
 * rotation is compared with that rotation, and one result (fail, sketchy or perfect) is handed to
 * the stickman controller.
 */
using UnityEngine;

public class FallDetector : MonoBehaviour {
	private const float CENTER_CONFIDENCE_LEVEL = 10f;
	private const float HIGH_CONFIDENCE_LEVEL = 40f;
	private const float LOW_CONFIDENCE_LEVEL = 20f;

	public Transform angleMeter1;
	public Transform angleMeter2;
	public Transform angleMeter3;
	public	Vector3 angleMeterAngles;

	public static FallDetector instance;
	void Awake ()
	{
		instance = this;

        // Only levels 0 to 2 set the reference angles; any other index leaves angleMeterAngles at
        // its inspector value.
        int level = PlayerPrefs.GetInt(LevelSelectController.kCurrentGameLevel);
        if (level == 0) {
            angleMeterAngles = angleMeter1.eulerAngles;
        } else if (level == 1) {
            angleMeterAngles = angleMeter2.eulerAngles;
        } else if (level == 2) {
            angleMeterAngles = angleMeter3.eulerAngles;
        }
    }
	
	// Update is called once per frame
	void FixedUpdate () {
	}

	void OnCollisionEnter2D()
	{
        if (StickmanController.bIsAir)	{
			// Clearing the flag first means later contacts are ignored until something marks the
			// stickman airborne again.
			StickmanController.bIsAir = false;

			float deskZ = angleMeterAngles.z;

			int stickManLandAngleY = (int)(StickmanController.instance.transform.eulerAngles.y % 180);
			float stickManLandAngleZ = StickmanController.instance.transform.eulerAngles.z;
			float angleOffsetZ = Mathf.Abs(stickManLandAngleZ - deskZ);
			float deskDegreeZ = Desk.instance.transform.eulerAngles.z;

			// A positive landing offset from the controller replaces the measured tilt difference.
			if (StickmanController.instance.landingOffsetAngleZ > 0) {
				angleOffsetZ = StickmanController.instance.landingOffsetAngleZ;
			}

			Debug.Log("========== stickManLandAngleY  " + stickManLandAngleY);
            // Yaw folded into 0..179 fails anywhere from 30 through 150, so a board turned too far
            // sideways bails before its tilt is checked.
            if (stickManLandAngleY >= 30 && (180 - stickManLandAngleY) >= 30)
            {
                StickmanController.instance.setLandingResult(StickmanController.GamePlayResult.FailLanding);
                return;
            }

            if (LeftControlStick.instance.bIsControlled && LeftControlStick.instance.holding) {
                StickmanController.instance.setLandingResult(StickmanController.GamePlayResult.FailLanding);
                return;
            }

			if (angleOffsetZ >= (360 - CENTER_CONFIDENCE_LEVEL) || angleOffsetZ <= CENTER_CONFIDENCE_LEVEL) {
				if (stickManLandAngleY >= (180 - CENTER_CONFIDENCE_LEVEL) || stickManLandAngleY <= CENTER_CONFIDENCE_LEVEL) {
					StickmanController.instance.setLandingResult(StickmanController.GamePlayResult.PerfectLanding);
					return;
				}
			}

			// Example: yaw 15 with a tilt offset of 25 misses the perfect window, since the tilt
			// is over 10. It fits here (25 within 40, 15 within 20), so it gives a sketchy
			// landing.
			if (angleOffsetZ >= (360 - HIGH_CONFIDENCE_LEVEL) || angleOffsetZ <= HIGH_CONFIDENCE_LEVEL) {
				if (stickManLandAngleY >= (180 - LOW_CONFIDENCE_LEVEL) || stickManLandAngleY <= LOW_CONFIDENCE_LEVEL) {
					StickmanController.instance.setLandingResult(StickmanController.GamePlayResult.SketchyLanding);
					return;
				}
			}

			StickmanController.instance.setLandingResult(StickmanController.GamePlayResult.FailLanding);
		}
	}
}
