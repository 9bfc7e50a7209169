using UnityEngine;

/// <summary>
/// Holds each helmet animation state for about 20 physics steps and then returns to idle state 0.
/// At Unity's default 0.02 s step that is about 0.4 s.
/// </summary>
public class HelmetController : MonoBehaviour {

    private	const int animation_delay_time = 20;
    private int delayTimeCount = 0;
    private	Animator animator;
    enum AnimationType {
        FrontSpin = 1, BackSpin, LeftSpin, RightSpin,
        Shovelt360, HeelFlip, Shovelt, KickFlip,
        JumpOllie, FallForward, FallBackward, CrouchedPos,
        NormalToGrab, GrabToNormal
    }

    void Start () {
        animator = GetComponent<Animator>();
        animator.SetInteger("animateState", 0);
    }

    void FixedUpdate () {
        // The reset runs before the decrement, so a state set with count 20 is cleared on the 21st
        // step.
        if (animator.GetInteger("animateState") != 0 && delayTimeCount == 0) {
            animator.SetInteger("animateState", 0);
        }
        if (delayTimeCount > 0) {
            delayTimeCount--;    
        }
    }

    /// <summary>
    /// A new call restarts the countdown, so back-to-back animations are not cut short.
    /// </summary>
    public void setAnimationType(int animationType) {
        animator.SetInteger("animateState", animationType);
        delayTimeCount = HelmetController.animation_delay_time;
    }


	public void frontFlipAnimate()
	{
		setAnimationType(1);
	}

	public void backSideSpinAnimate()
	{
		setAnimationType(4);
	}

	public void backFlipAnimate()
	{
		setAnimationType(2);
	}

	public void frontSideSpinAnimate()
	{
		setAnimationType(3);
	}

	public void shovelt360Animate()
	{
		setAnimationType(5);
	}

	public void heelFlipAnimate()
	{
		setAnimationType(6);
	}

	public void shoveltAnimate()
	{
		setAnimationType(7);
	}

	public void kickFlipAnimate()
	{
		setAnimationType(8);
	}

	public void jumpOllieAnimate()
	{
		setAnimationType(9);
	}

	public void fallForwardAnimate()
	{
		setAnimationType(10);
	}

	public void fallBackwardAnimate()
	{
		setAnimationType(11);
	}

	public void CrouchedPosAnimate()
	{
		setAnimationType(12);
	}

	public void NormalToGrabAnimate()
	{
		setAnimationType(13);
	}

	public void GrabToNormalAnimate()
	{
		setAnimationType(14);
	}
}
