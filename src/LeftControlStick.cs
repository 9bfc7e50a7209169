/*
 * Turns drags on the left on-screen stick into spins and flips of the stickman while it is in the
 * air, and counts the full turns made. A press records the start point and clears the turn
 * tallies. Each drag picks the dominant axis, keeps the knob within a radius of the press point
 * and stores a unit direction. FixedUpdate rotates StickmanController.instance in that direction
 * while holding and StickmanController.bIsAir are both true, and adds or subtracts 360 from a
 * tally on each full turn. Release recentres the knob and publishes the tallies in playSpinAngle
 * and playFlipAngle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LeftControlStick : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {

	Vector2 startTouchPos;
	Vector3 startStickPos;
    Vector2 currentPadPosition;

	float controlBallRadius;

	float yRotatedAngle;
	float zRotatedAngle;

	public static LeftControlStick instance = null;

	public static int playSpinAngle = 0;
	public static int playFlipAngle = 0;

	public bool holding = false;
	public bool flipping = false;
	public bool spinning = false;

	public bool bIsControlled = false;

	float rotateSpeed = 10f;

	const int max_delay = 10;
	int frontRotateDelayCount = 0;
	int backRotateDelayCount = 0;
	int frontFlipDelayCount = 0;
	int backFlipDelayCount = 0;
	float flipSumAngle = 0f;
	float flipRotateAlpha = 1f;

	// Use this for initialization
	void Start () {
		startStickPos = this.transform.localPosition;
		// The clamp radius scales with screen height: at 1080 px it is about 73.4 px.
		controlBallRadius = Screen.height * 0.068f;

		bIsControlled = false;
		spinning = false;
		flipping = false;

		playSpinAngle = 0;
		playFlipAngle = 0;

		frontRotateDelayCount = 0;
		backRotateDelayCount = 0;
		frontFlipDelayCount = 0;
		backFlipDelayCount = 0;
		flipSumAngle = 0f;

		// flipRotateAlpha scales flip speed. Level index 2 gets 0.8 and every other index gets
		// 0.6.
		int currentGameLevel = PlayerPrefs.GetInt (LevelSelectController.kCurrentGameLevel);
		if (currentGameLevel == 2) {
			flipRotateAlpha = 0.8f;
		} else {
			flipRotateAlpha = 0.6f;
		}
	}
		
	public void OnPointerDown (PointerEventData eventData)
	{
		Vector2 touchPosition;
		if (Application.platform != RuntimePlatform.Android) {
			touchPosition = Input.mousePosition;
		}
		else
		{
			touchPosition = Input.touches [0].position;
		}

		yRotatedAngle = 0f;
		zRotatedAngle = 0f;
		currentPadPosition = Vector2.zero;

		startTouchPos = touchPosition;
		holding = true;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		holding = false;
		
		this.transform.localPosition = startStickPos;
		if (StickmanController.bIsFailedByLeftHolding == false)
			StickmanController.instance.GrabToNormalAnimate();

		
		// A positive spin tally is combined with the current yaw minus 180. For example, a tally
		// of 360 with a yaw of 200 gives 380.
		if (yRotatedAngle > 0) {
			yRotatedAngle = StickmanController.instance.transform.eulerAngles.y - 180 + yRotatedAngle;
		}
		
		// The tallies are truncated to int before they are published.
		playSpinAngle = (int)yRotatedAngle;
		playFlipAngle = (int)zRotatedAngle;
	}

	public void OnDrag (PointerEventData eventData)
	{
        Vector2 offset = (Vector2)Input.mousePosition - startTouchPos;

		// The dominant axis wins. Equal magnitudes, including a zero offset, change nothing, so
		// the previous direction keeps driving the rotation.
		if (Mathf.Abs (offset.x) > Mathf.Abs (offset.y)) {
			spinning = true;
			flipping = false;
			bIsControlled = true;
            StickmanController.bIsForcedSpin = true;
			if (offset.x > 0) {
				OnStickDrag (Vector2.right);
			} else if (offset.x < 0) {
				OnStickDrag(Vector2.left);
			}
		} 
		else if (Mathf.Abs (offset.x) < Mathf.Abs (offset.y)) {
			spinning = false;
			flipping = true;
			bIsControlled = true;
            StickmanController.bIsForcedSpin = true;
			if (offset.y > 0) {
				OnStickDrag(Vector2.up);
			} else if (offset.y < 0) {
				OnStickDrag(Vector2.down);
			}
		}

	}

	void Awake() {
		instance = this;
	}

   	void OnStickDrag(Vector2 dir)
    {        
        Vector2 touchPosition;
        if (Application.platform != RuntimePlatform.Android)
            touchPosition = Input.mousePosition;
        else
            touchPosition = Input.touches[0].position;

        // The knob goes to the touch point, clamped to controlBallRadius around the press point,
        // in screen pixels.
        this.transform.position = getAvailablePosition( touchPosition, startTouchPos, controlBallRadius);
        currentPadPosition = dir;
    }

	public void FixedUpdate () {
		if (holding && StickmanController.bIsAir == true) {
			// Each physics step turns yaw by 10 degrees per unit of x and roll by 10 ×
			// flipRotateAlpha per unit of y, for example 6 degrees at alpha 0.6.
			StickmanController.instance.transform.Rotate(0,currentPadPosition.x * rotateSpeed, currentPadPosition.y * rotateSpeed * flipRotateAlpha);
			float currentYRotateAngle = StickmanController.instance.transform.eulerAngles.y;

			if (Mathf.Abs (currentPadPosition.x) > 0) {
				if (currentPadPosition.x > 0) {
					// When a rightward spin is about to pass 360, a 10-step countdown is armed.
					// The next step adds 360 to the tally, and no further wrap is counted until
					// the countdown reaches zero.
					if (currentYRotateAngle + currentPadPosition.x * rotateSpeed >= 360 && backRotateDelayCount == 0) {
						backRotateDelayCount = max_delay;
					}
					else {
						if (backRotateDelayCount == max_delay) {
							yRotatedAngle = yRotatedAngle + 360;
						}
						if (backRotateDelayCount > 0) {
							backRotateDelayCount -- ;
						}
					}
					
				} else {
					// This mirrors the branch above for leftward spins passing 0, subtracting 360
					// instead.
					if (currentYRotateAngle + currentPadPosition.x * rotateSpeed <= 0 && frontRotateDelayCount == 0) {
						frontRotateDelayCount = max_delay;
					}
					else {
						if (frontRotateDelayCount == max_delay) {
							yRotatedAngle = yRotatedAngle - 360;
						}
						if (frontRotateDelayCount > 0) {
							frontRotateDelayCount -- ;
						}
					}
				}
			}
			else if (Mathf.Abs (currentPadPosition.y) > 0) {
				// The flip sum grows by 6 per step whatever flipRotateAlpha is, so it reaches 250
				// after 42 steps (252).
				flipSumAngle += currentPadPosition.y * rotateSpeed * 0.6f;
				if (currentPadPosition.y > 0) {
					// Reaching ±250 resets the sum and arms the countdown. The following step adds
					// or subtracts 360 on the flip tally.
					if (flipSumAngle >= 250 && backFlipDelayCount == 0) {
						backFlipDelayCount = max_delay;
						flipSumAngle = 0;
					}
					else {
						if (backFlipDelayCount == max_delay) {
							zRotatedAngle = zRotatedAngle + 360f;
						}
						if (backFlipDelayCount > 0) {
							backFlipDelayCount -- ;
						}
					}
					
				} else {
					if (flipSumAngle <= -250 && frontFlipDelayCount == 0) {
						frontFlipDelayCount = max_delay;
						flipSumAngle = 0;
					}
					else {
						if (frontFlipDelayCount == max_delay) {
							zRotatedAngle = zRotatedAngle - 360;
						}
						if (frontFlipDelayCount > 0) {
							frontFlipDelayCount -- ;
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Returns touchPos when it lies within radius of centerPos. Otherwise it returns the point at
    /// that radius in the same direction: with centre (0,0), touch (30,40) and radius 25, dist is
    /// 50, alpha is 0.5 and the result is (15,20).
    /// </summary>
    public Vector2 getAvailablePosition(Vector2 touchPos, Vector2 centerPos, float radius)
    {
        Vector2 availablePos = Vector2.zero;

        float dist = Mathf.Sqrt(Mathf.Pow(touchPos.x - centerPos.x, 2) + Mathf.Pow(touchPos.y - centerPos.y, 2));

        if (dist < radius)
        {
            availablePos = touchPos;
        }
        else
        {
            float alpha = radius / dist;

            availablePos.x = alpha * (touchPos.x - centerPos.x) + centerPos.x;
            availablePos.y = alpha * (touchPos.y - centerPos.y) + centerPos.y;
        }

        return availablePos;
    }
}
