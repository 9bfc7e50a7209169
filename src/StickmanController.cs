/*
 * Drives the skater rider on every physics step. It pins the rider to the board and rotates the
 * rider according to the phase: ground, landing or air. It also runs the level timers that end in
 * the GameOver scene. Spin and grab methods set an animator state at once, while jump tricks only
 * queue jumpAnimationType, which jumpActionWithAnimation plays when StartJumpDetector fires.
 * Static flags such as bDidJump and bIsLanding are shared with the detector scripts, and Start
 * resets them on each scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StickmanController : MonoBehaviour {

    /// <summary>
    /// Receives the jump, grab and fall animations alongside the rider.
    /// </summary>
    public HelmetController helmetController;
    public GameObject deskObject;
    public Transform frontWheel,backWheel, desk;
    /// <summary>
    /// FixedUpdate runs the landing fall check only while this is 0; storing the measured offset
    /// closes it, unless that offset is itself 0.
    /// </summary>
    public float landingOffsetAngleZ;
    /// <summary>
    /// The rider's position relative to the board, captured in Start and reapplied every
    /// FixedUpdate.
    /// </summary>
    private Vector3 startStickmanPosOffset;
    private Quaternion startStickmanRotateOffset;

    // Desk fall check
    public Transform fallCheckTransform;
    public LayerMask groundCheckLayerMask;

    // Air Time Display
    public Text airTimeText;

    // background backgrounds by level
    public GameObject level1Background;
    public GameObject level2Background;
    public GameObject level3Background;
    public GameObject level1Foreground;
    public GameObject level2Foreground;
    public GameObject level3Foreground;

    /// <summary>
    /// Set by a failed landing; FixedUpdate then skips trick handling and counts gameOverTimeCount
    /// down instead.
    /// </summary>
    private bool bIsFailed;
    private bool bIsDoneFallAnimate;
    private bool bIsDoneFallByLeftHolding;
    private bool bIsPlayedRampSound;
    /// <summary>
    /// Only 0, 1 and 2 select a background set and tuning values in Start.
    /// </summary>
    private int currentGameLevel;
    /// <summary>
    /// Run length in FixedUpdate steps; at a 0.02 s step, 500 is 10 seconds.
    /// </summary>
    private int game_play_time;
    private float maxCharacterPosX;

    private Transform currentStickmanHolder;

    /// <summary>
    /// Values are the integers written to the animator's animateState parameter. 5 to 9 are jump
    /// tricks that are queued and played at the jump; the rest are set directly.
    /// </summary>
    public enum AnimationType
    {
        FrontSpin = 1,
        BackSpin = 2,
        LeftSpin = 3,
        RightSpin = 4,
        ShoveIt360 = 5,
        HeelFlip = 6,
        ShoveIt = 7,
        KickFlip = 8,
        JumpOllie = 9,
        FallForward = 10,
        FallBackward = 11,
        CrouchedPos = 12,
        NormalToGrab = 13,
        GrabToNormal = 14,
    }

    /// <summary>
    /// Only FailLanding changes flow here; the other grades just choose the landing sound.
    /// </summary>
    public enum GamePlayResult
    {
        FailLanding = 0,
        SketchyLanding  = 1,
        PerfectLanding = 2,
    }

    /// <summary>
    /// Steps an animateState value is held before FixedUpdate records it and resets it to 0.
    /// </summary>
    private const int animation_delay_time = 20;
    /// <summary>
    /// Being static, it keeps its value after GameOver loads; Start resets it to 0.
    /// </summary>
    public static float totalAirTime;
    public static GamePlayResult gamePlayResult;
    /// <summary>
    /// Last flip (ShoveIt360 to KickFlip) that FixedUpdate saw in the animator.
    /// </summary>
    public static AnimationType jumpFlipType;

    /// <summary>
    /// Set once a queued trick is played, which stops StartJumpDetector from jumping again.
    /// </summary>
    public static bool bDidJump;
    public static bool bPassedAir;
    public static bool bIsFailedByLeftHolding;
    public static bool bIsJumpOllie;
    public static bool bIsAir;
    public static bool bIsLanding;
    /// <summary>
    /// Checked with bIsAir and stick holding to switch into the grab pose after the jump trick
    /// ends; cleared once that switch happens.
    /// </summary>
    public static bool bIsForcedSpin;

    public static StickmanController instance;
    public static Rigidbody2D rig;
    /// <summary>
    /// gameOverTimeCount delays the scene change after a failure, gamePlayCount counts toward
    /// game_play_time, and grabToFailCount sequences the forced fall.
    /// </summary>
    private int jumpAnimationType, gameOverTimeCount, actionDelayTimeCount, gamePlayCount, grabToFailCount;
    /// <summary>
    /// Picked once per run, so the same flight shows slightly different air times.
    /// </summary>
    private float airTimeRandomizer;
    /// <summary>
    /// Overwritten in Start per level: 2000, 3000 or 4400.
    /// </summary>
    public float jumpForce = 250f;
    public float forwardMovementSpeed = 3f;

    private const string TAG_JUMP = "jump";

    public AudioSource jumpSound, downRampSound, bailSound, landingSound;
    Animator animator;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Taken before any physics step, so it reflects the rider's placement above the board as
        // authored in the scene.
        startStickmanPosOffset = transform.position - desk.position;

        animator = GetComponent<Animator>();
        // 0 means no animation request is pending.
        animator.SetInteger("animateState", 0);
        airTimeRandomizer = Random.Range(0.9f, 1.2f);

        bIsFailed = false;
        bIsPlayedRampSound = false;
        bDidJump = false;
        bPassedAir = false;
        bIsAir = false;
        bIsJumpOllie = false;
        bIsLanding = false;
        bIsForcedSpin = false;
        bIsDoneFallAnimate = false;
        bIsDoneFallByLeftHolding = false;
        bIsFailedByLeftHolding = false;

        totalAirTime = 0;
        // default gives 0, which no member uses, so it means no flip has been recorded.
        jumpFlipType = default(AnimationType);

        // level
        currentGameLevel = PlayerPrefs.GetInt(LevelSelectController.kCurrentGameLevel);
        // Everything is turned off first, so only the chosen level's set remains active.
        level1Background.SetActive(false);
        level2Background.SetActive(false);
        level3Background.SetActive(false);

        level1Foreground.SetActive(false);
        level2Foreground.SetActive(false);
        level3Foreground.SetActive(false);

        if (currentGameLevel == 0)
        {
            level1Background.SetActive(true);
            level1Foreground.SetActive(true);
            game_play_time = 500;
            maxCharacterPosX = 47f;
            jumpForce = 2000f;
        }
        else if (currentGameLevel == 1)
        {
            level2Background.SetActive(true);
            level2Foreground.SetActive(true);
            game_play_time = 500;
            maxCharacterPosX = 47f;
            jumpForce = 3000f;
        }
        else if (currentGameLevel == 2)
        {
            level3Background.SetActive(true);
            level3Foreground.SetActive(true);
            game_play_time = 600;
            maxCharacterPosX = 55f;
            jumpForce = 4400f;
        }
    }

    void FixedUpdate()
    {
        // Not in the air. After a jump, the rider follows the angle meter only while the stick is
        // held. Before a jump, the rider copies the board's rotation, turned 180° about Y.
        if (bIsAir == false)
        {
            if (bDidJump == true)
            {
                if (LeftControlStick.instance.bIsControlled == true)
                {
                    float angleZ = FallDetector.instance.angleMeterAngles.z;
                    // Example: with rider yaw 0 and a meter z of 15, the rider's z becomes -15;
                    // with yaw 180 it stays 15.
                    if (transform.rotation.eulerAngles.y < 90 || transform.rotation.eulerAngles.y > 270)
                    {
                        angleZ = -angleZ;
                    }

                    transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, angleZ);        
                }
            }
            else
            {
                transform.rotation = desk.rotation;
                // With board yaw 0, the rider's yaw becomes 180.
                transform.rotation *= Quaternion.Euler(0, -180, 0);
            }

            if(bPassedAir == true)
            {
                checkLeftControlHolding();       
            }
        }
        else if (bIsLanding == true)
        {
            if (LeftControlStick.instance.bIsControlled == true)
            {
                // Measures the rider-to-meter difference once. Example: rider z 350 against meter
                // z 10 gives 340, which is outside 40–320, so no fall; a difference of 90 makes
                // the rider fall unless the stick is held.
                if (LeftControlStick.instance.flipping == true && landingOffsetAngleZ == 0)
                {
                    float offsetAngle = transform.rotation.eulerAngles.z - FallDetector.instance.angleMeterAngles.z;
                    landingOffsetAngleZ = Mathf.Abs(offsetAngle);

                    if (LeftControlStick.instance.holding == false && landingOffsetAngleZ > 40 && landingOffsetAngleZ < 320 && bIsDoneFallAnimate == false)
                    {
                        bIsDoneFallAnimate = true;

                        fallForwardAnimate();
                        helmetController.fallForwardAnimate();
                    }
                }

                transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, FallDetector.instance.angleMeterAngles.z);
            }

            // Mirrors the rider's tilt: rider z 20 gives board z 340, which is -20°.
            desk.transform.rotation = Quaternion.Euler(0, 0, 360 - transform.rotation.eulerAngles.z);
        }
        else
        {
            // In the air before landing, the board is held level.
            desk.transform.rotation = Quaternion.identity;
        }

        // Runs in every phase, so the rider tracks the board's physics body.
        transform.position = desk.position + startStickmanPosOffset;

        // The flag plays the ramp sound only once per run.
        if (transform.position.y < 0 && bIsPlayedRampSound == false)
        {
            bIsPlayedRampSound = true;
            downRampSound.Play();
        }

        // gamePlayCount starts at 0, so with 500 steps the run ends on the 501st step whatever the
        // state.
        if (gamePlayCount < game_play_time) gamePlayCount++;
        else goToGameOver();

        if (bIsAir == true)
        {
            // In FixedUpdate, deltaTime is the fixed step, e.g. 0.02 × 1.1 = 0.022 s added per
            // step.
            totalAirTime += Time.deltaTime * airTimeRandomizer;
            airTimeText.text = "AIR TIME: " + totalAirTime.ToString("F2");
        }

        if (bIsFailed == false)
        {
            // A state set by setAnimationType waits out its 20-step hold; it is then recorded and
            // cleared.
            if (animator.GetInteger("animateState") != 0 && actionDelayTimeCount == 0)
            {
                AnimationType curAnimationType = (AnimationType)animator.GetInteger("animateState");

                // ShoveIt360 (5) through KickFlip (8) are stored as the flip; JumpOllie (9) only
                // sets its flag.
                if (curAnimationType >= AnimationType.ShoveIt360 && curAnimationType < AnimationType.JumpOllie)
                {
                    jumpFlipType = curAnimationType;
                }
                else if (curAnimationType == AnimationType.JumpOllie)
                {
                    bIsJumpOllie = true;
                }

                animator.SetInteger("animateState", 0);
            }

            if (actionDelayTimeCount > 0) actionDelayTimeCount--;

            // Switches to the grab pose only once checkIfCompletedJumpAnimation reports that the
            // queued trick's state has ended.
            if (bIsForcedSpin == true && bIsAir == true && LeftControlStick.instance.holding == true && actionDelayTimeCount == 0)
            {
                if (checkIfCompletedJumpAnimation() == true)
                {
                    bIsForcedSpin = false;
                    NormalToGrabAnimate();
                }
            }

            // crash with bollard
            if (transform.position.x >= maxCharacterPosX)
            {
                // Reaching maxCharacterPosX (47 on levels 0 and 1) ends the run at once.
                goToGameOver();
            }
        }
        else
        {
            // After a failure, GameOver loads when the 100-step countdown from setLandingResult
            // reaches zero.
            if (gameOverTimeCount > 0)
            {
                gameOverTimeCount--;

                if (gameOverTimeCount == 0)
                {
                    goToGameOver();
                }
            }
        }
    }

    /// <summary>
    /// Removes the rider on touching an object named BottomEdge.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "BottomEdge")
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Over 30 fixed steps, turns the rider up to 6° per step toward yaw 180 with no tilt, for at
    /// most 180° in total. Steps where the stick is flipping are skipped.
    /// </summary>
    public IEnumerator StraightUp()
    {
        for (int i = 0; i < 30; i++)
        {
            if (LeftControlStick.instance.flipping == false)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, -180, 0), 6f);
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Over 10 fixed steps, up to 6° each (60° in total), eases the rider toward the meter's z,
    /// only while in the air and not flipping.
    /// </summary>
    public IEnumerator StraightDown()
    {
        for (int i = 0; i < 10; i++)
        {
            if (LeftControlStick.instance.flipping == false && bIsAir == true)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, FallDetector.instance.angleMeterAngles.z), 6f);
            }
            yield return new WaitForFixedUpdate();
        }
    }

    public void goToGameOver()
    {
        // Rounds up to hundredths: 1.234 becomes 1.24.
        totalAirTime = Mathf.Ceil(totalAirTime * 100) / 100f;
        SceneManager.LoadScene("GameOver");
    }

    /// <summary>
    /// Records the landing grade. A first failure marks the run failed, plays the forward fall once
    /// and starts a 100-step countdown. After a jump, the board is also pushed back along x by a
    /// level-dependent force, then the bail or landing sound plays.
    /// </summary>
    public void setLandingResult(GamePlayResult result)
    {
        gamePlayResult = result;

        // The bIsFailed guard stops a repeated failure report from restarting the countdown.
        if (gamePlayResult == GamePlayResult.FailLanding && bIsFailed == false)
        {
            bIsFailed = true;
            if (bIsDoneFallAnimate == false)
            {
                bIsDoneFallAnimate = true;

                fallForwardAnimate();
                helmetController.fallForwardAnimate();
            }

            gameOverTimeCount = 100;
        }

        if (bDidJump == true)
        {
            float bump = 0;

            switch (currentGameLevel)
            {
                case 0:
                    bump = -4000;
                    break;
                case 1:
                    bump = -4000;
                    break;
                case 2:
                    bump = -6000;
                    break;
                default:
                    bump = -4000;
                    break;
            }
            // A negative x force, applied in the default Force mode, pushes against the forward
            // run toward maxCharacterPosX.
            desk.GetComponent<Rigidbody2D>().AddForce(new Vector2(bump, 0));
        }

        if (gamePlayResult == GamePlayResult.FailLanding)
        {
            bailSound.Play();
        }
        else
        {
            landingSound.Play();

        }
    }

    /// <summary>
    /// Holds the new state for animation_delay_time steps. CrouchedPos gets no hold, so FixedUpdate
    /// clears it on its next step.
    /// </summary>
    void setAnimationType(int animationType)
    {
        animator.SetInteger("animateState", animationType);
        actionDelayTimeCount = animation_delay_time;

        if (animator.GetInteger("animateState") == (int)AnimationType.CrouchedPos)
        {
            actionDelayTimeCount = 0;
        }
    }

    public void frontFlipAnimate()
    {
        setAnimationType((int)AnimationType.FrontSpin);
    }

    /// <summary>
    /// backSideSpinAnimate maps to RightSpin (4) and frontSideSpinAnimate to LeftSpin (3).
    /// </summary>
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

    /// <summary>
    /// Jump tricks only queue; the last one called is the one that plays when
    /// jumpActionWithAnimation runs.
    /// </summary>
    public void shoveIt360Animate()
    {
        jumpAnimationType = (int)AnimationType.ShoveIt360;
    }

    public void heelFlipAnimate()
    {
        jumpAnimationType = (int)AnimationType.HeelFlip;
    }

    public void shoveItAnimate()
    {
        jumpAnimationType = (int)AnimationType.ShoveIt;
    }

    public void kickFlipAnimate()
    {
        jumpAnimationType = (int)AnimationType.KickFlip;
    }

    public void jumpOllieAnimate()
    {
        jumpAnimationType = (int)AnimationType.JumpOllie;
    }

    public void CrouchedPosAnimate()
    {
        setAnimationType((int)AnimationType.CrouchedPos);
    }

    /// <summary>
    /// Grab transitions go to both the rider and the helmet animators.
    /// </summary>
    public void NormalToGrabAnimate()
    {
        setAnimationType((int)AnimationType.NormalToGrab);
        helmetController.NormalToGrabAnimate();
    }

    public void GrabToNormalAnimate()
    {
        setAnimationType((int)AnimationType.GrabToNormal);
        helmetController.GrabToNormalAnimate();
    }

    /// <summary>
    /// Once the stick is both flipping and holding, the latch stays set and
    /// GrabToNormalAndFailAnimate runs on every later ground step.
    /// </summary>
    public void checkLeftControlHolding()
    {
        if (LeftControlStick.instance.flipping == true && LeftControlStick.instance.holding == true)
        {
            bIsFailedByLeftHolding = true;
        }

        if (bIsFailedByLeftHolding == true)
        {
            GrabToNormalAndFailAnimate();
        }
    }

    /// <summary>
    /// The first call plays GrabToNormal. Calls 2 to 11 only count. The 12th call (count 11) sets
    /// FailLanding and plays the forward fall once, and the count keeps rising after that.
    /// </summary>
    void GrabToNormalAndFailAnimate()
    {
        if (grabToFailCount == 0)
        {
            setAnimationType((int)AnimationType.GrabToNormal);
            helmetController.GrabToNormalAnimate();
        }
        else if (grabToFailCount > 10 && bIsDoneFallByLeftHolding == false)
        {
            Debug.Log("----------------------FALL---------------------");
            bIsDoneFallByLeftHolding = true;
            gamePlayResult = GamePlayResult.FailLanding;
            fallForwardAnimate();
            helmetController.fallForwardAnimate();
        }

        grabToFailCount++;
    }

    /// <summary>
    /// Returns false only while layer 0 is still in the queued trick's state; it returns true with
    /// no trick queued or in any other state.
    /// </summary>
    bool checkIfCompletedJumpAnimation()
    {
        AnimationType curAnimationType = (AnimationType)jumpAnimationType;

        string animationName = null;

        if (curAnimationType == AnimationType.JumpOllie) animationName = "JumpOllie";
        else if (curAnimationType == AnimationType.HeelFlip) animationName = "HeelFlip";
        else if (curAnimationType == AnimationType.KickFlip) animationName = "KickFlip";
        else if (curAnimationType == AnimationType.ShoveIt) animationName = "ShoveIt";
        else if (curAnimationType == AnimationType.ShoveIt360) animationName = "ShoveIt360";

        if (animationName != null && animator.GetCurrentAnimatorStateInfo(0).IsName(animationName) == true)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Jumps only when not in the air. Levels 0 and 2 also push backward: 2000 × 0.16 = 320 on
    /// level 0, and 4400 × 0.05 = 220 on level 2; level 1 gets no backward push.
    /// </summary>
    void jumpAction()
    {
        if (bIsAir == false)
        {
            if (downRampSound.isPlaying == true)
            {
                downRampSound.Stop();
            }

            jumpSound.Play();

            float tiltForce = 0;

            if (currentGameLevel == 0)
            {
                tiltForce = -jumpForce * 0.16f;
            }
            else if(currentGameLevel == 2) 
            {
                tiltForce = -jumpForce * 0.05f;
            }

            desk.GetComponent<Rigidbody2D>().AddForce(new Vector2(tiltForce, jumpForce));
        }
    }

    /// <summary>
    /// With nothing queued (0) it does nothing and bDidJump stays false, so a later trigger can
    /// still jump.
    /// </summary>
    public void jumpActionWithAnimation()
    {
        if (jumpAnimationType > 0)
        {
            bDidJump = true;

            setAnimationType(jumpAnimationType);
            helmetController.setAnimationType(jumpAnimationType);

            jumpAction();
        }
    }

    public void fallForwardAnimate()
    {
        setAnimationType((int)AnimationType.FallForward);
    }

    public void fallBackwardAnimate()
    {
        setAnimationType((int)AnimationType.FallBackward);
    }

    public void updateSpeedStatus(bool bAccelerated)
    {
    }
}
