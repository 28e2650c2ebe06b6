/*
 * Plays built scenes in fixed 0.02-second frames through Play and checks how components behave
 * over time. The checks cover level bar fades, the score bar, the load mask and its scene change,
 * the camera zoom, the arrow pulses and the wheel spin. Each test calls Play.Scene first, which
 * resets the captured output and loads the scene. Most tests run one frame before they read
 * component or material state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests
{
	[Fact]
	public void AfterOneBarTheLevelBarsBelowTheSceneFade ()
	{
		Play.Scene (1);
		Engine.RunFrame (Play.DeltaTime);
		Color32 firstBar = Play.Find<MeshRenderer> ("L1").material.color;
		// 3.2 seconds is 160 frames. By then L2 and L3 have reached their end colour, while L1
		// keeps its first colour.
		Play.Seconds (2.4f + 0.6f + 0.2f);
		foreach (string name in new string[] { "L2", "L3" })
			Assert.Equal (Play.Find<FadeBar> (name).endColour, (Color32)Play.Find<MeshRenderer> (name).material.color);
		Assert.Equal (firstBar, (Color32)Play.Find<MeshRenderer> ("L1").material.color);
	}

	[Fact]
	public void TheScoreBarFollowsTheScore ()
	{
		Play.Scene (1);
		LoseBarController bar = Play.Find<LoseBarController> ("ScoreBar");
		Engine.RunFrame (Play.DeltaTime);
		foreach (int score in new int[] { 0, 100 }) {
			GlobalVariables.SCORE = score;
			Engine.RunFrame (Play.DeltaTime);
			// The x scale is the score divided by 50: a score of 0 gives 0 and a score of 100
			// gives 2. The colour is badColour at 0 and goodColour at 100.
			Assert.Equal (score / 50f, bar.transform.localScale.x);
			Assert.Equal (score == 0 ? bar.badColour : bar.goodColour, (Color32)bar.GetComponent<MeshRenderer> ().material.color);
		}
	}

	[Fact]
	public void TheLoadMaskOpensThenClosesIntoTheSceneItLoads ()
	{
		Play.Scene (1);
		Engine.RunFrame (Play.DeltaTime);
		Transform mask = GameObject.Find ("Mask").transform;
		Play.Seconds (1.2f);
		// After 1.2 seconds the mask is fully open at scale 0. CloseMask grows it back to 1 before
		// scene 2 becomes active. Until fails after 3000 frames.
		Assert.Equal (0f, mask.localScale.x);
		Play.Find<LoadMaskController> ("LoadMask").CloseMask (2);
		Play.Until (() => SceneManager.GetActiveScene ().buildIndex == 2);
		Assert.Equal (1f, mask.localScale.x);

		// A mask that starts closed sets the cutoff on its own copy of the material.
		Play.Find<LoadMaskController> ("LoadMask").isOpening = false;
		// With isOpening false, the next frame sets _Cutoff to 1 on the renderer's material.
		Engine.RunFrame (Play.DeltaTime);
		Assert.Equal (1f, Play.Find<MeshRenderer> ("Mask").material.GetFloat ("_Cutoff"));
	}

	[Fact]
	public void TheCameraZoomsOutToItsTargetAfterItsDelay ()
	{
		Play.Scene (1);
		CameraZoomOut zoom = Play.Find<CameraZoomOut> ("Main Camera");
		// The zoom sound must not print before cameraDelay - 0.1 seconds. Three seconds later it
		// has printed, and the size equals cameraTarget exactly.
		Play.Seconds (zoom.cameraDelay - 0.1f);
		Assert.DoesNotContain ("Sound: zoom", Play.Output.ToString ());
		Play.Seconds (3f);
		Assert.Contains ("Sound: zoom (Main Camera)", Play.Output.ToString ());
		Assert.Equal (zoom.cameraTarget, Camera.main.orthographicSize);
	}

	[Fact]
	public void TheArrowPulsesToThePieceColourAfterItsDelay ()
	{
		Play.Scene (0);
		ArrowController arrow = Play.Find<ArrowController> ("ArrowObject");
		Engine.RunFrame (Play.DeltaTime);
		Material material = Play.Find<MeshRenderer> ("Arrow").material;
		int pulses = 0;
		bool atPiece = false, backAgain = false;
		// Before delayTime - 0.1 seconds the arrow stays at the background colour. A pulse counts
		// each frame the colour turns to the piece colour from some other colour.
		for (float time = 0; time < arrow.delayTime + 3.5f; time += Play.DeltaTime) {
			Engine.RunFrame (Play.DeltaTime);
			Color32 colour = material.color;
			if (time < arrow.delayTime - 0.1f)
				Assert.Equal (GlobalVariables.BACKGROUND_COLOUR, colour);
			bool nowAtPiece = colour.Equals (GlobalVariables.pieceColours [arrow.pieceColour]);
			if (nowAtPiece && !atPiece)
				pulses++;
			atPiece = nowAtPiece;
			backAgain |= pulses > 0 && colour.Equals (GlobalVariables.BACKGROUND_COLOUR);
		}
		Assert.Equal (2, pulses);
		Assert.True (backAgain);
	}

	[Fact]
	public void UpSpinsTheWheelAndDownTurnsItBack ()
	{
		Play.Scene (Scenes.Wheel);
		Material motion = Play.Find<MeshRenderer> ("Wheel").material;
		// Holding Up for 5 seconds takes _MotionAmount to 0.25 without leaving the range -0.25 to
		// 0.25, and angular velocity x to -400 × 0.25 = -100. Holding Down then gives -0.25 and
		// 100.
		foreach ((KeyCode key, float amount) in new (KeyCode, float)[] { (KeyCode.UpArrow, 0.25f), (KeyCode.DownArrow, -0.25f) }) {
			for (float time = 0; time < 5; time += Play.DeltaTime) {
				Engine.HoldKey (key);
				Engine.RunFrame (Play.DeltaTime);
				Assert.InRange (motion.GetFloat ("_MotionAmount"), -0.25f, 0.25f);
			}
			Assert.Equal (amount, motion.GetFloat ("_MotionAmount"));
			Assert.Equal (-400 * amount, Play.Find<Rigidbody> ("Wheel").angularVelocity.x, 3);
		}
	}
}
