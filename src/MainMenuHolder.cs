/*
 * Reads the first mouse button or first touch each frame and drives grounded tricks from the right
 * control ball. While a touch is over the ball and the stickman isn't airborne, the ball follows
 * it within a small circle around its rest position, and the trick button under it is remembered.
 * On release the ball returns, speed status turns off, and the remembered zone fires one stickman
 * trick animation before being cleared. Hit tests use enlarged widget rectangles.
 */
using UnityEngine;

public class MainMenuHolder : MonoBehaviour {

	/// <summary>
	/// Trick zones of the right ball: None means no trick is pending, and Center fires an ollie.
	/// </summary>
	private enum LastTouchedPos {
		None,
		Center,
		Top,
		Right,
		Bottom,
		Left
	}

	private enum AnimationType {
		None,
		FrontSpin,
		BackSpin,
		LeftSpin,
		RightSpin,
		ShoveIt360,
		HeelFlip,
		ShoveIt,

		KickFlip,
		JumpOllie,
		FallForward,
		FallBackward
	}

	public StickmanController stickmanController;
	public HelmetController helmetController;

	public Transform leftControlBall;
	public Transform rightControlBall;

	public Transform shoveIt360Button;
	public Transform heelFlipButton;
	public Transform shoveItButton;
	public Transform kickFlipButton;

	/// <summary>
	/// Hit boxes are enlarged 1.5×: a 100×60 widget counts as 150×90 around its centre.
	/// </summary>
	float mScaleFactor = 1.5f;

	RectTransform leftControlBallRectTransform;
   	RectTransform rightControlBallRectTransform;

	Vector2 rightControlBallOrigPos;

	float rightPanelWidth;

	LastTouchedPos rightControlLastTouchPos = LastTouchedPos.None;

	// Use this for initialization
	void Start () {
		stickmanController = StickmanController.instance;
		leftControlBallRectTransform = leftControlBall.GetComponent<RectTransform> ();
		rightControlBallRectTransform = rightControlBall.GetComponent<RectTransform> ();

		// The ball's travel radius is 0.31 × 0.2 of screen height, about 67 px at 1080.
		rightPanelWidth = Screen.height * 0.31f;
        rightControlBallOrigPos = rightControlBallRectTransform.position;
	}

	// Update is called once per frame
	void Update () {
		bool isTouching = false;
        Vector2 touchPosition;

        if (Application.platform != RuntimePlatform.Android)
        {
            isTouching = Input.GetMouseButton(0);
            touchPosition = Input.mousePosition;
        }
        else
        {
            isTouching = Input.touchCount > 0;
            touchPosition = isTouching ? Input.touches[0].position : Vector2.zero;
            // On Android, a touch in the Ended or Canceled phase counts as a release, so the trick
            // fires on that frame.
            if (isTouching && (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled))
                isTouching = false;
        }
		
        if (isTouching)
        {
            stickmanController.updateSpeedStatus(true);

            // The test uses the ball's current position, which follows the finger, so the drag
            // stays captured while the finger stays inside its enlarged box.
            if(checkContainsPosition(rightControlBall, touchPosition) == true && StickmanController.bIsAir == false)
            {
                Vector2 availablePos = getAvailablePosition(touchPosition, rightControlBallOrigPos,  rightPanelWidth * 0.2f);
                rightControlBallRectTransform.position = availablePos;
                
                // When boxes overlap, the first match in this order wins.
                if(checkContainsPosition(shoveIt360Button, availablePos) == true)
                {
                    rightControlLastTouchPos = LastTouchedPos.Top;
				}
				else if (checkContainsPosition (heelFlipButton, availablePos) == true) {
					rightControlLastTouchPos = LastTouchedPos.Right;
				}
				else if (checkContainsPosition (shoveItButton, availablePos) == true) {
					rightControlLastTouchPos = LastTouchedPos.Bottom;
				}
				else if (checkContainsPosition (kickFlipButton, availablePos) == true) {
					rightControlLastTouchPos = LastTouchedPos.Left;
				}
				else {
					rightControlLastTouchPos = LastTouchedPos.Center;
				}
            }
        }
		else
        {
			rightControlBallRectTransform.position =  rightControlBallOrigPos;
            stickmanController.updateSpeedStatus(false);

            // The zone resets to None afterwards, so each release fires at most one trick.
            if(rightControlLastTouchPos == LastTouchedPos.Center)
            {
                stickmanController.jumpOllieAnimate();
            }
            else if(rightControlLastTouchPos == LastTouchedPos.Top)
            {
                stickmanController.shoveIt360Animate();
            }
			else if(rightControlLastTouchPos == LastTouchedPos.Right)
			{
				stickmanController.heelFlipAnimate();
			}
			else if(rightControlLastTouchPos == LastTouchedPos.Bottom)
			{
				stickmanController.shoveItAnimate();
			}
			else if(rightControlLastTouchPos == LastTouchedPos.Left)
			{
				stickmanController.kickFlipAnimate();
			}
			rightControlLastTouchPos = LastTouchedPos.None;
        }
	}
    
    // check touched position is contained by target position
    public bool checkContainsPosition(Transform targetTransform, Vector2 position)
    {
        RectTransform rectTrans = targetTransform.GetComponent<RectTransform>();
        // Treats position as the box centre and sizeDelta as its full size, then scales the
        // half-extents by mScaleFactor.
        float beginX = rectTrans.position.x - (rectTrans.sizeDelta.x * 0.5f) * mScaleFactor ;
        float endX = rectTrans.position.x + (rectTrans.sizeDelta.x * 0.5f) * mScaleFactor ;

        float beginY = rectTrans.position.y - (rectTrans.sizeDelta.y * 0.5f) * mScaleFactor;
        float endY = rectTrans.position.y + (rectTrans.sizeDelta.y * 0.5f) * mScaleFactor ;

        if (position.x <= endX && position.x >= beginX && position.y <= endY && position.y >= beginY)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same clamp as the stick: with centre (0,0), touch (30,40) and radius 25, the result
    /// is (15,20).
    /// </summary>
    public Vector2 getAvailablePosition(Vector2 touchPos, Vector2 centerPos, float radius)
    {
        Vector2 availablePos = Vector2.zero;

        float dist = Mathf.Sqrt(Mathf.Pow(touchPos.x - centerPos.x, 2) + Mathf.Pow(touchPos.y - centerPos.y, 2));

        if (dist < radius)
        	availablePos = touchPos;
        else
        {
        	float alpha = radius / dist;

        	availablePos.x = alpha * (touchPos.x - centerPos.x) + centerPos.x;
        	availablePos.y = alpha * (touchPos.y - centerPos.y) + centerPos.y;
        }

        return availablePos;
    }
}
