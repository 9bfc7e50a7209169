/*
 * Drives the helmet's Animator through one integer state. Each public trick method sets a state
 * number and arms a countdown, and FixedUpdate returns the state to 0 once the countdown has run
 * out.
 */
using UnityEngine;

public class HelmetController : MonoBehaviour {

    private	const int animation_delay_time = 20;
    private int delayTimeCount = 0;
    private	Animator animator;
    /// <summary>
    /// Numbered from 1 so that 0 stays the resting state used by Start and FixedUpdate.
    /// </summary>
    enum AnimationType {
        FrontSpin = 1, BackSpin, LeftSpin, RightSpin,
        ShoveIt360, HeelFlip, ShoveIt, KickFlip,
        JumpOllie, FallForward, FallBackward, CrouchedPos,
        NormalToGrab, GrabToNormal
    }

    void Start () {
        animator = GetComponent<Animator>();
        animator.SetInteger("animateState", 0);
    }

    void FixedUpdate () {
        // The check comes before the decrement. After setAnimationType sets 20, twenty fixed steps
        // bring the count to 0 and the twenty-first resets the state, about 0.42 s at Unity's
        // default 0.02 s step.
        if (animator.GetInteger("animateState") != 0 && delayTimeCount == 0) {
            animator.SetInteger("animateState", 0);
        }
        if (delayTimeCount > 0) {
            delayTimeCount--;    
        }
    }

    /// <summary>
    /// Calling again mid-trick replaces the state and restarts the full 20-step countdown.
    /// </summary>
    public void setAnimationType(int animationType) {
        animator.SetInteger("animateState", animationType);
        delayTimeCount = animation_delay_time;
    }


	/// <summary>
	/// Method names differ from the states they set: a front flip plays FrontSpin, a back flip
	/// BackSpin, a backside spin RightSpin and a frontside spin LeftSpin.
	/// </summary>
	public void frontFlipAnimate()
	{
		setAnimationType((int)AnimationType.FrontSpin);
	}

	public void backSideSpinAnimate()
	{
		setAnimationType((int)AnimationType.RightSpin);
	}

	public void backFlipAnimate()
	{
		setAnimationType((int)AnimationType.BackSpin);
	}

	public void frontSideSpinAnimate()
	{
		setAnimationType((int)AnimationType.LeftSpin);
	}

	public void shoveIt360Animate()
	{
		setAnimationType((int)AnimationType.ShoveIt360);
	}

	public void heelFlipAnimate()
	{
		setAnimationType((int)AnimationType.HeelFlip);
	}

	public void shoveItAnimate()
	{
		setAnimationType((int)AnimationType.ShoveIt);
	}

	public void kickFlipAnimate()
	{
		setAnimationType((int)AnimationType.KickFlip);
	}

	public void jumpOllieAnimate()
	{
		setAnimationType((int)AnimationType.JumpOllie);
	}

	public void fallForwardAnimate()
	{
		setAnimationType((int)AnimationType.FallForward);
	}

	public void fallBackwardAnimate()
	{
		setAnimationType((int)AnimationType.FallBackward);
	}

	public void CrouchedPosAnimate()
	{
		setAnimationType((int)AnimationType.CrouchedPos);
	}

	public void NormalToGrabAnimate()
	{
		setAnimationType((int)AnimationType.NormalToGrab);
	}

	public void GrabToNormalAnimate()
	{
		setAnimationType((int)AnimationType.GrabToNormal);
	}
}
