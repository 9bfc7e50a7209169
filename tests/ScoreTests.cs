/*
 * Checks the game-over screen's score, trick name and landing label. The test sets the statics a
 * finished run leaves behind and loads GameOver by itself, with no ride played.
 */
using Xunit;
using Trick = StickmanController.AnimationType;
using Result = StickmanController.GamePlayResult;

public class ScoreTests : GameTest {
	/// <summary>
	/// Rows give the boundaries: spin 89 adds no label, 269 gives BACKSIDE 180 and -270 gives
	/// FRONTSIDE 360. Flip 720 and -400 give DOUBLE, -360 a plain BACKFLIP. Once a trick is named,
	/// the flip is left out of the label, and a bail always scores 0.
	/// </summary>
	[Theory]
	[InlineData((Trick)0, true, 0, 0, 1.5f, Result.SketchyLanding, 75, "", "SKETCHY LANDING")]
	[InlineData((Trick)0, false, 0, 0, 1.5f, Result.PerfectLanding, 0, "", "PERFECT LANDING!")]
	[InlineData(Trick.KickFlip, false, 89, 0, 1f, Result.SketchyLanding, 100, "KICKFLIP", "SKETCHY LANDING")]
	[InlineData(Trick.HeelFlip, false, 269, 0, 1f, Result.SketchyLanding, 150, "HEELFLIP  BACKSIDE 180", "SKETCHY LANDING")]
	[InlineData(Trick.ShoveIt, false, -270, 0, 1f, Result.SketchyLanding, 200, "SHOVIT  FRONTSIDE 360", "SKETCHY LANDING")]
	[InlineData((Trick)0, true, 0, 360, 1f, Result.SketchyLanding, 150, "  FRONTFLIP", "SKETCHY LANDING")]
	[InlineData((Trick)0, true, 0, 720, 1f, Result.SketchyLanding, 250, "  DOUBLE FRONTFLIP", "SKETCHY LANDING")]
	[InlineData((Trick)0, true, 0, -400, 1f, Result.SketchyLanding, 150, "  DOUBLE BACKFLIP", "SKETCHY LANDING")]
	[InlineData((Trick)0, true, 0, -360, 1f, Result.SketchyLanding, 150, "  BACKFLIP", "SKETCHY LANDING")]
	[InlineData(Trick.ShoveIt360, false, 180, 360, 1f, Result.PerfectLanding, 500, "360 SHOVIT  BACKSIDE 180", "PERFECT LANDING!")]
	[InlineData(Trick.KickFlip, false, 360, 0, 2f, Result.FailLanding, 0, "KICKFLIP  BACKSIDE 360", "BAIL")]
	public void GameOverScoresTheRunAndNamesIt (Trick trick, bool ollie, int spin, int flip, float airTime, Result landing, int score, string flipLabel, string landingLabel) {
		// These statics are only read by GameOver, so they must be set before LoadScene.
		StickmanController.jumpFlipType = trick;
		StickmanController.bIsJumpOllie = ollie;
		StickmanController.totalAirTime = airTime;
		StickmanController.gamePlayResult = landing;
		LeftControlStick.playSpinAngle = spin;
		LeftControlStick.playFlipAngle = flip;
		LoadScene("GameOver");
		Assert.Equal("SCORE: " + score, TextOf("Score"));
		Assert.Equal(flipLabel, TextOf("Flip"));
		Assert.Equal(landingLabel, TextOf("Landing"));
		// The coins added are the score divided by 10 in integers: 75 gives 7, 150 gives 15.
		Assert.Equal((score / 10).ToString(), TextOf("TotalScore"));
	}
}
