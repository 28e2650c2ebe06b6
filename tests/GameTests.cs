/*
 * Plays the built scenes through the stub engine, using Play.Scene to load one and Play.Until and
 * Play.Seconds to run frames, then checks the game through GlobalVariables, found components and
 * the printed log. Land places blocks straight into chosen cells and drops them, WaitForBatch
 * waits until any block exists, and Hold presses a button for a number of frames. The tests follow
 * the board being built, a batch falling, moving and landing, clears and their score, the reload
 * at zero score, the move to the next level and the tutorial's targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
	/// <summary>Puts new blocks of the scene's prefab in the cells, lowest ring first, and lands them.</summary>
	static void Land (params (int side, int ring, int colour)[] cells)
	{
		GameController game = Play.Find<GameController> ("GameController");
		Array.Sort (cells, (a, b) => a.ring.CompareTo (b.ring));
		List<BlockController> blocks = new List<BlockController> ();
		foreach ((int side, int ring, int colour) in cells) {
			BlockController block = UnityEngine.Object.Instantiate (game.Block).GetComponent<BlockController> ();
			// A side below 0 wraps round: side - 1 with side 0 gives -1, and (-1 + 12) % 12 is 11.
			block.createIndividualBlock ((side + 12) % 12, ring, colour, true);
			block.startDrop (game);
			blocks.Add (block);
		}
		// Their Start marks them falling, as it does every new block.
		Engine.RunFrame (Play.DeltaTime);
		foreach (BlockController block in blocks)
			block.dropBlockOneRing ();
	}

	/// <summary>The beat has started since the last scene load.</summary>
	static bool Started ()
	{
		string output = Play.Output.ToString ();
		return output.IndexOf ("Sound: beat (BasicBeat)", output.LastIndexOf ("Loading scene")) >= 0;
	}

	static List<BlockController> WaitForBatch ()
	{
		Play.Until (() => Engine.FindAll<BlockController> ().Count > 0);
		return Engine.FindAll<BlockController> ();
	}

	/// <summary>Two frames by default: one of them is not a beat, and the second is too soon to move again.</summary>
	static void Hold (string button, int frames = 2)
	{
		for (int frame = 0; frame < frames; frame++) {
			Engine.HoldButton (button);
			Engine.RunFrame (Play.DeltaTime);
		}
	}

	[Fact]
	public void TheBoardIsBuiltRingByRingThenTheGameStarts ()
	{
		Play.Scene (1);
		Engine.RunFrame (Play.DeltaTime);
		Assert.Equal (8, GlobalVariables.NUM_RINGS);
		Assert.Null (GameObject.Find ("CentralBlock"));
		Play.Until (Started);
		Assert.NotNull (GameObject.Find ("CentralBlock"));
		for (int ring = 0; ring < 5; ring++) {
			Vector3 corner = Play.Find<MeshFilter> ("RingBorder" + ring).sharedMesh.vertices [1];
			// With the scene's centreSize 1 and ringSize 1, border ring r has its second vertex at
			// radius 1 + (r + 1), so 2 for ring 0 up to 6 for ring 4, checked to four decimals.
			Assert.Equal (1f + 1f * (ring + 1), MathF.Sqrt (corner.x * corner.x + corner.y * corner.y), 4);
		}
	}

	[Fact]
	public void ABatchFallsARingABeatMovesAndLands ()
	{
		Play.Scene (1);
		List<BlockController> batch = WaitForBatch ();
		Assert.InRange (batch.Count, 1, 3);
		foreach (BlockController block in batch) {
			Assert.Equal (7, Play.Ring (block));
			Assert.InRange (block.getColourNum (), 1, 3);
		}
		BlockController first = batch [0];
		Play.Seconds (2.3f);
		Assert.Equal (7, Play.Ring (first));
		Play.Until (() => Play.Ring (first) == 6);
		Play.Seconds (0.7f);
		Assert.Equal (5, Play.Ring (first));

		int side = Play.Side (first);
		Hold ("Right");
		Assert.Equal ((side + 1) % 12, Play.Side (first));
		// A filled side to the left stops the whole batch.
		BlockController wall = (BlockController)Engine.MakePrefab ("Wall").AddComponent (typeof(BlockController));
		// The wall's object stays outside the scene, so its BlockController gets no Awake. It only
		// occupies all eight rings of the batch's starting side, which is now one step to the
		// left.
		for (int ring = 0; ring < 8; ring++)
			GlobalVariables.SET_BLOCK_AT (wall, side, ring);
		Play.Seconds (0.3f);
		Hold ("Left");
		Assert.Equal ((side + 1) % 12, Play.Side (first));

		GlobalVariables.SCORE = 50;
		Play.Until (() => !GlobalVariables.ANY_BLOCKS_DROPPING ());
		Assert.Equal (0, Play.Ring (first));
		// Each landed block adds 2, so a batch of three turns 50 into 56.
		Assert.Equal (50 + 2 * batch.Count, GlobalVariables.SCORE);
	}

	[Fact]
	public void ThreeTouchingClearAndTheBlockAboveFalls ()
	{
		Play.Scene (1);
		BlockController falling = WaitForBatch () [0];
		int side = Play.Side (falling);
		// colour % 3 + 1 maps 1 to 2, 2 to 3 and 3 to 1, so the landed pair never matches the
		// falling block.
		int other = falling.getColourNum () % 3 + 1;
		Land ((side, 0, other), (side - 1, 0, other));
		Play.Until (() => GlobalVariables.GET_BLOCK_AT (side, 1) == falling);

		GlobalVariables.SCORE = 80;
		Land ((side - 2, 0, other));
		Engine.RunFrame (Play.DeltaTime);
		Assert.Equal (80 + 2 - 30, GlobalVariables.SCORE);
		Assert.Contains ("Sound: clear (GameController)", Play.Output.ToString ());
		Assert.Null (GlobalVariables.GET_BLOCK_AT (side, 0));
		Play.Until (() => Play.Ring (falling) == 0);

		// A block that lands above ring 4 is destroyed.
		int full = (side + 6) % 12;
		Land ((full, 0, 1), (full, 1, 2), (full, 2, 1), (full, 3, 2), (full, 4, 1));
		GlobalVariables.SCORE = 80;
		Land ((full, 5, 2));
		Engine.RunFrame (Play.DeltaTime);
		Assert.Equal (80 + 2 - 10, GlobalVariables.SCORE);
		Assert.False (GlobalVariables.IS_POS_FILLED (full, 5));
	}

	[Fact]
	public void ABatchBlockClearedAboveAnEmptiedCellNoLongerFalls ()
	{
		Play.Scene (1);
		BlockController falling = WaitForBatch () [0];
		int side = Play.Side (falling);
		Land ((side, 0, falling.getColourNum ()), (side, 1, falling.getColourNum ()));
		// The cleared block is destroyed, and a destroyed Object equals null.
		Play.Until (() => falling == null);
		Play.Seconds (0.7f);
		Assert.DoesNotContain (falling, GlobalVariables.CURRENTLY_FALLING);
	}

	static void FillTheBoard ()
	{
		List<(int, int, int)> cells = new List<(int, int, int)> ();
		for (int side = 0; side < 12; side++)
			for (int ring = 0; ring < 5; ring++)
				cells.Add ((side, ring, 1 + (side + ring) % 2));
		Land (cells.ToArray ());
	}

	[Fact]
	public void ZeroScoreReloadsTheLevelAndFullRingsLoadTheNext ()
	{
		Play.Scene (1);
		Play.Until (Started);
		GameController game = Play.Find<GameController> ("GameController");
		GlobalVariables.SCORE = 0;
		Play.Until (() => game == null);
		Engine.RunFrame (Play.DeltaTime);
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
		// After the reload the score is 100 again.
		Assert.Equal (100, GlobalVariables.SCORE);

		Play.Scene (2);
		Play.Until (Started);
		FillTheBoard ();
		Play.Until (() => SceneManager.GetActiveScene ().buildIndex == 3);
		Play.Until (Started);
		FillTheBoard ();
		// Filling level 3 ends with Application.Quit, which sets Engine.Quitting.
		Play.Until (() => Engine.Quitting);
	}

	[Fact]
	public void TheTutorialFillsTheBoardAndTakesThreeTargetsToSideZero ()
	{
		Play.Scene (0);
		ArrowController arrow = Play.Find<ArrowController> ("ArrowObject");
		BlockController target = null;
		for (int colour = 1; colour <= 3; colour++) {
			Play.Until (() => Engine.FindAll<BlockController> ().Exists (block => block.getColourNum () == colour));
			target = Engine.FindAll<BlockController> ().Find (block => block.getColourNum () == colour);
			Assert.Equal (colour, arrow.pieceColour);
			Assert.Equal (3, Play.Side (target));
			for (int frame = 0; Play.Side (target) != 0; frame++) {
				// Stops the test after 100 frames if a move never reaches side 0.
				Assert.True (frame < 100);
				Engine.HoldButton ("Left");
				Engine.RunFrame (Play.DeltaTime);
			}
			// The target of colour c lands on side 0 at ring 1 + c, which gives rings 2, 3 and 4.
			Play.Until (() => GlobalVariables.GET_BLOCK_AT (0, 1 + colour) == target);
		}
		// The last target is locked on side 0.
		Hold ("Left", 20);
		Assert.Equal (0, Play.Side (target));
		for (int side = 0; side < 12; side++) {
			int filler = 0;
			for (int ring = 0; ring < 5; ring++)
				if (GlobalVariables.GET_BLOCK_AT (side, ring).getColourNum () == 0)
					filler++;
			// Side 0 holds two filler blocks of colour 0 under the three targets, and every other
			// side is filler in all five rings.
			Assert.Equal (side == 0 ? 2 : 5, filler);
		}
		Play.Until (() => SceneManager.GetActiveScene ().buildIndex == 1);
	}
}
