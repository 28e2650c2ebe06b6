/*
 * Holds the shared static game state: board size and geometry, colours, score, the block grid
 * indexed [side, ring] and the set of falling blocks. Lookups wrap side indices by one lap.
 * Out-of-range rings count as filled for IS_POS_FILLED but as empty for GET_BLOCK_AT.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalVariables
{
	public static int NUM_SIDES = 12;
	public static int NUM_RINGS = 12;
	public static float CENTRE_SIZE = 6;
	public static float SEGMENT_WIDTH = 2;
	public static float SPAWN_SPEED = 2.5f;
	public static float DROP_SPEED = 0.25f;
	public static Color32[] pieceColours;
	public static float HALF_LINE = 0.04f;
	public static int SCORE = 100;
	public static Color32 BACKGROUND_COLOUR;
	//start off with non-instantiated array.
	public static BlockController[,] BLOCK_ARRAY;

	//This is 2D array - hold null if there is no element there.
	//[radial position, distance position]

	public static void CREATE_NEW_ARRAYS ()
	{
		// BLOCK_ARRAY stays null until this method runs.
		BLOCK_ARRAY = new BlockController[NUM_SIDES, NUM_RINGS];
		CURRENTLY_FALLING = new HashSet<BlockController> ();
	}

	//Set of currently falling blocks.
	public static HashSet<BlockController> CURRENTLY_FALLING = new HashSet<BlockController> ();

	public static bool ANY_BLOCKS_DROPPING ()
	{
		return CURRENTLY_FALLING.Count > 0;
	}

	public static void ALTER_SCORE (int value)
	{
		// Clamps the score to 0..100: 95 + 10 gives 100, and 5 - 10 gives 0.
		SCORE += value;
		if (SCORE > 100)
			SCORE = 100;
		if (SCORE < 0)
			SCORE = 0;
	}

	public static void DROP_ALL_BLOCKS ()
	{
		for (int y = 0; y < NUM_RINGS; y++) {
			for (int x = 0; x < NUM_SIDES; x++) {
				BlockController block = GET_BLOCK_AT (x, y);
				if (block != null)
					block.dropBlockOneRing ();
			}
		}
	}

	public static bool IS_POS_FILLED (int pos, int ring)
	{
		//Check for radial position overflow
		if (pos >= NUM_SIDES) {
			pos -= NUM_SIDES;
		}
		if (pos < 0) {
			pos += NUM_SIDES;
		}
		// Treating rings outside the board as filled makes ring 0 the floor and the top ring a
		// ceiling.
		if (ring < 0 || ring >= NUM_RINGS)
			return true;
		return (BLOCK_ARRAY [pos % NUM_SIDES, ring] != null);
	}

	public static BlockController GET_BLOCK_AT (int pos, int ring)
	{
		//Check for radial position overflow
		if (pos >= NUM_SIDES) {
			pos -= NUM_SIDES;
		} else if (pos < 0) {
			pos += NUM_SIDES;
		}
		if (ring >= NUM_RINGS || ring < 0)
			return null;
		if (IS_POS_FILLED (pos, ring))
			return BLOCK_ARRAY [pos, ring];
		return null;
	}

	public static void SET_BLOCK_AT (BlockController block, int pos, int ring)
	{
		// An occupied cell is never overwritten, and neither this method nor DELETE_BLOCK_AT wraps
		// the side.
		if (!IS_POS_FILLED (pos, ring)) {
			BLOCK_ARRAY [pos, ring] = block;
		}
	}

	public static void DELETE_BLOCK_AT (int pos, int ring)
	{
		BLOCK_ARRAY [pos, ring] = null;
	}

	public static bool CHECK_FOR_FULL_RINGS (int numRings)
	{
		// Returns true when rings 0 to numRings - 1 are filled on every side; numRings 0 returns
		// true.
		for (int curRing = 0; curRing < numRings; curRing++) {
			if (!CHECK_FOR_RING_AT (curRing))
				return false;
		}
		return true;
	}

	public static bool CHECK_FOR_RING_AT (int ring)
	{
		for (int i = 0; i < NUM_SIDES; i++) {
		
			if (!IS_POS_FILLED (i, ring))
				return false;
		}
		return true;
	}	
}
