/*
 * Plays rides frame by frame and checks jumps, tricks, landings, run length, camera and music
 * against the statics that StickmanController, Desk and LeftControlStick expose. RideTests reach
 * the ride through the menus with Ride. RideRuleTests load GamePlay directly and set the in-air
 * statics themselves, so each theory row checks one rule in a single frame or a short run.
 * FramesUntilGameOver then advances frames to the GameOver scene and reports how many it took.
 */
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Result = StickmanController.GamePlayResult;

public class RideTests : GameTest {
	/// <summary>
	/// A press at x 900 of the 1024-wide screen, at the centre y that RideRuleTests map to trick 9.
	/// </summary>
	static readonly string[] Ollie = { "down 900 150", "up" };
	static readonly string[] SpinRight = { "down 900 150", "up", "wait 60", "down 150 150 LeftControlStick", "drag 250 150 LeftControlStick" };

	/// <summary>From the main menu to the ride on a level, then the given commands.</summary>
	string Ride (int level, params string[] commands) {
		// These prefs skip the tutorial and open every level, so the two PlayButton clicks always
		// land in the ride on the chosen level.
		PlayerPrefs.SetInt(LevelSelectController.kShowedGameTutorial, 1);
		PlayerPrefs.SetInt(LevelSelectController.kCurrentGameLevel, level);
		PlayerPrefs.SetInt(LevelSelectController.kUnlockedLevel2, 1);
		PlayerPrefs.SetInt(LevelSelectController.kUnlockedLevel3, 1);
		string[] lines = new string[commands.Length + 2];
		lines[0] = lines[1] = "click PlayButton";
		commands.CopyTo(lines, 2);
		return Play(lines);
	}

	/// <summary>
	/// Stops at 1000 frames so a run that never ends makes the count assertions fail rather than
	/// hang.
	/// </summary>
	static int FramesUntilGameOver () {
		int frames = 0;
		while (SceneManager.GetActiveScene().name != "GameOver" && frames < 1000) {
			Engine.Frame();
			frames++;
		}
		// One more, uncounted frame lets the GameOver scene run before callers read its texts.
		Engine.Frame();
		return frames;
	}

	static Vector3 Rider { get { return StickmanController.instance.transform.position; } }

	[Fact]
	public void ATrickJumpsAtTheTriggerAndNoTrickOnlyDropsOff () {
		// A press at y 200 is the zone RideRuleTests map to trick 5, which the game-over screen
		// names 360 SHOVIT. The desk must be rising above 0.3 after 65 frames.
		string jump = LastScreen(Ride(0, "down 900 200", "up", "wait 65"));
		Assert.True(StickmanController.bDidJump);
		Assert.True(Desk.instance.transform.position.y > 0.3f);
		Assert.DoesNotContain("AIR TIME: 0.00", jump);
		Assert.Contains("360 SHOVIT", LastScreen(Ride(0, "down 900 200", "up", "wait 600")));

		// With no input there is no jump: the desk falls below -0.5, yet some air time is still
		// counted.
		string drop = LastScreen(Ride(0, "wait 90"));
		Assert.False(StickmanController.bDidJump);
		Assert.True(Desk.instance.transform.position.y < -0.5f);
		Assert.DoesNotContain("AIR TIME: 0.00", drop);
	}

	[Fact]
	public void SpinsAndFlipsWhileTheStickIsHeldCountForTheScore () {
		// A drag of +100 in x held for 50 frames must set animation state 14 on both the rider and
		// the helmet.
		Ride(0, "down 900 150", "up", "wait 60", "down 150 150 LeftControlStick", "drag 250 150 LeftControlStick", "wait 50", "up LeftControlStick");
		Assert.Equal(14, StickmanController.instance.GetComponent<Animator>().GetInteger("animateState"));
		Assert.Equal(14, StickmanController.instance.helmetController.GetComponent<Animator>().GetInteger("animateState"));
		FramesUntilGameOver();
		// The two leading spaces stand for an empty trick name; an ollie has none, as in
		// ScoreTests.
		Assert.Equal("  BACKSIDE 360", TextOf("Flip"));
		Ride(0, "down 900 150", "up", "wait 60", "down 150 150 LeftControlStick", "drag 150 250 LeftControlStick", "wait 60", "up LeftControlStick", "wait 500");
		Assert.Equal("  FRONTFLIP", TextOf("Flip"));
	}

	[Fact]
	public void LandingsAreJudgedAndABailEndsTheRunSoon () {
		// An ollie with no stick input lands perfect and plays the landing sound only.
		string perfect = Ride(0, "down 900 150", "up", "wait 600");
		Assert.Contains("PERFECT LANDING!", perfect);
		Assert.Contains("[sound] landing", perfect);
		Assert.DoesNotContain("[sound] bail", perfect);
		Assert.Contains("SKETCHY LANDING", Ride(0, "down 900 150", "up", "wait 60", "down 150 150 LeftControlStick", "drag 250 150 LeftControlStick", "wait 50", "up LeftControlStick", "wait 500"));
		// This bail differs from the sketchy ride above only in holding the stick 40 frames
		// instead of 50.
		string bail = Ride(0, "down 900 150", "up", "wait 60", "down 150 150 LeftControlStick", "drag 250 150 LeftControlStick", "wait 40", "up LeftControlStick", "wait 500");
		Assert.Contains("Landing: BAIL", bail);
		Assert.Contains("[sound] bail", bail);
		Assert.DoesNotContain("[sound] landing", bail);

		// The stick is never released, so it is still held at touchdown, as in the held row of
		// TheLandingJudge.
		Ride(0, "down 900 150", "up", "wait 60", "down 150 150 LeftControlStick", "drag 250 150 LeftControlStick");
		int frames = 0;
		while (StickmanController.bIsAir) {
			Engine.Frame();
			frames++;
		}
		Assert.Equal(Result.FailLanding, StickmanController.gamePlayResult);
		Assert.True(Desk.instance.GetComponent<Rigidbody2D>().velocity.x < 2);
		// After a bail the game-over screen follows 100 to 102 frames after touchdown, and the
		// desk has slowed below 2 in x.
		Assert.InRange(FramesUntilGameOver(), 100, 102);
		Assert.Equal("BAIL", TextOf("Landing"));
	}

	[Fact]
	public void TheRunEndsOnTimeOrPastTheEndWithTheCameraAndMusicFollowing () {
		Ride(0, Ollie);
		// 3 is the same start count as played in EachLevelHasItsSceneryJumpTimeAndEnd, so both
		// read a 501-frame run on level 0.
		Assert.Equal(501 - 3, FramesUntilGameOver());

		Ride(0, "wait 100");
		// 100 frames into a ride without a jump, the music is silent and the camera sits on the
		// rider, one unit below.
		Assert.Equal(0f, AudioPlayer.Instance.GetComponent<AudioSource>().volume);
		Vector3 camera = Camera.main.transform.position;
		Assert.Equal(Rider.x, camera.x, 3);
		Assert.Equal(Rider.y - 1, camera.y, 3);
		Assert.True(FramesUntilGameOver() < 200);
		// 47 is level 0's end in the theory below. Sixty frames into GameOver the music must be
		// back at full volume.
		Assert.True(Rider.x >= 47);
		Engine.RunFrames(60);
		Assert.Equal(1f, AudioPlayer.Instance.GetComponent<AudioSource>().volume);
	}

	[Theory]
	[InlineData(0, 4f, 501, 47f)]
	[InlineData(1, 6f, 501, 47f)]
	[InlineData(2, 8.8f, 601, 55f)]
	public void EachLevelHasItsSceneryJumpTimeAndEnd (int level, float jumpSpeed, int frames, float end) {
		string screen = LastScreen(Ride(level, Ollie));
		Assert.Contains("Level" + (level + 1) + "Background", screen);
		Assert.Contains("Level" + (level + 1) + "Foreground", screen);
		// (level + 1) % 3 + 1 names another level: level 0 gives 2, level 1 gives 3, level 2 gives
		// 1.
		Assert.DoesNotContain("Level" + ((level + 1) % 3 + 1) + "Background", screen);
		// played counts frames from the ride's start until the jump flag is first set, so adding
		// FramesUntilGameOver gives the whole run.
		int played = 3;
		for (; !StickmanController.bDidJump; played++) {
			Engine.Frame();
		}
		// The desk's upward speed in the frame the jump is first seen.
		Assert.Equal(jumpSpeed, Desk.instance.GetComponent<Rigidbody2D>().velocity.y, 3);
		Assert.Equal(frames, played + FramesUntilGameOver());
		// No commands, so no jump: the rider runs to the level's end, and must stop within 0.3
		// past it.
		Ride(level);
		FramesUntilGameOver();
		Assert.InRange(Rider.x, end, end + 0.3f);
	}
}

public class RideRuleTests : GameTest {
	/// <summary>
	/// Loads GamePlay on level 0 without the menus, so the statics each theory sets are the only
	/// state the ride has.
	/// </summary>
	static void StartRide () {
		PlayerPrefs.SetInt(LevelSelectController.kCurrentGameLevel, 0);
		LoadScene("GamePlay");
	}

	/// <summary>
	/// Yaw 180 with no tilt is a perfect landing; 355 counts as a 5-degree tilt. Tilt 30 or yaw 195
	/// is sketchy; tilt 60, yaw 270 or a held stick is a bail.
	/// </summary>
	[Theory]
	[InlineData(180f, 0f, false, Result.PerfectLanding)]
	[InlineData(180f, 355f, false, Result.PerfectLanding)]
	[InlineData(180f, 30f, false, Result.SketchyLanding)]
	[InlineData(195f, 0f, false, Result.SketchyLanding)]
	[InlineData(180f, 60f, false, Result.FailLanding)]
	[InlineData(270f, 0f, false, Result.FailLanding)]
	[InlineData(180f, 0f, true, Result.FailLanding)]
	public void TheLandingJudge (float yaw, float tilt, bool held, Result expected) {
		StartRide();
		StickmanController.bIsAir = true;
		StickmanController.bIsLanding = true;
		LeftControlStick.instance.bIsControlled = held;
		LeftControlStick.instance.holding = held;
		StickmanController.instance.transform.rotation = Quaternion.Euler(0, yaw, tilt);
		// Desk at y -7.7 falling at 5, with the landing flags set, so the next frame ends the air
		// time, as the first assert checks.
		Desk.instance.transform.position = new Vector3(20, -7.7f, 0);
		Desk.instance.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
		Engine.Frame();
		Assert.False(StickmanController.bIsAir);
		Assert.Equal(expected, StickmanController.gamePlayResult);
	}

	/// <summary>
	/// From a press at (150, 150): +100 in x for 20 frames gives spin 200, -100 in x gives -360,
	/// and 10 frames give nothing. +100 or -100 in y for 45 frames gives flip 360 or -360.
	/// </summary>
	[Theory]
	[InlineData(250, 150, 20, 200, 0)]
	[InlineData(50, 150, 20, -360, 0)]
	[InlineData(250, 150, 10, 0, 0)]
	[InlineData(150, 250, 45, 0, 360)]
	[InlineData(150, 50, 45, 0, -360)]
	public void TheLeftStickCountsFullSpinsAndFlips (float x, float y, int frames, int spin, int flip) {
		StartRide();
		StickmanController.bIsAir = true;
		GameObject stick = LeftControlStick.instance.gameObject;
		Engine.SetMouse(true, new Vector2(150, 150));
		Engine.PointerDown(stick);
		Engine.SetMouse(true, new Vector2(x, y));
		Engine.PointerDrag(stick);
		Engine.RunFrames(frames);
		Engine.PointerUp(stick);
		Assert.Equal(spin, LeftControlStick.playSpinAngle);
		Assert.Equal(flip, LeftControlStick.playFlipAngle);
	}

	/// <summary>
	/// Offsets from the centre (900, 150): +50 in y gives trick 5, +50 in x 6, -50 in y 7, -50 in x
	/// 8, none 9. The ball moves 47.616 that way; at y 300 it stays centred and no trick (0) is
	/// set.
	/// </summary>
	[Theory]
	[InlineData(900, 150, 900, 150, 9)]
	[InlineData(900, 200, 900, 197.616f, 5)]
	[InlineData(950, 150, 947.616f, 150, 6)]
	[InlineData(900, 100, 900, 102.384f, 7)]
	[InlineData(850, 150, 852.384f, 150, 8)]
	[InlineData(900, 300, 900, 150, 0)]
	public void TheRightControlsZonesChooseTheTrick (float x, float y, float ballX, float ballY, int trick) {
		StartRide();
		Engine.SetMouse(true, new Vector2(x, y));
		Engine.Frame();
		Vector3 ball = GameObject.Find("RightControlBall").transform.position;
		Assert.Equal(ballX, ball.x, 2);
		Assert.Equal(ballY, ball.y, 2);
		Engine.SetMouse(false, new Vector2(x, y));
		// The release starts the jump; 80 frames is the cap if it never does.
		for (int frames = 0; !StickmanController.bDidJump && frames < 80; frames++) {
			Engine.Frame();
		}
		Assert.Equal(trick, StickmanController.instance.GetComponent<Animator>().GetInteger("animateState"));
	}
}
